/*
 * Runs the built example once per GameRun, sending a player's commands and a starting preferences
 * file, then checks the printed scene dumps, the other printed messages and the preferences left
 * on disk. Each "show" command adds one dump, and the n in Show, Line, Text and Score counts these
 * shows from zero in command order. Preferences are written before the process starts and read
 * after it exits, so a test can set up saved progress and also check what the example stored.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>One test for each job in shared/JOBS.md, run through the example as a player would.</summary>
public class JobTests
{
	/// <summary>
	/// Prefix for preference strings. With it the tests expect Play to open GameScene, and without
	/// it the Tutorial scene. The trailing ';' lets further key=value pairs be appended directly,
	/// and GameRun turns each ';' into a newline of the prefs file.
	/// </summary>
	public const string Tutored = "PREF_SHOW_TUTORIAL=1;";

	[Fact]
	public void StartLoadsSavedProgressAndSignsIn()
	{
		// Three shows: Highscores (0), Shop (1) and the game (2). Each "press Back" returns to the
		// menu before the next button is pressed.
		GameRun run = new GameRun("press Highscores;show;press Back;press Shop;show;press Back;press Play;show",
			Tutored + "PREF_HIGHSCORE1=50;PREF_COIN_AMOUNT=70;PREF_POWERUP_ROCKET_AMOUNT=2");
		Assert.Contains("User Authenticated", run.Output);
		Assert.Equal("50", run.Text(0, "Highscore1"));
		Assert.Equal("70", run.Text(1, "Coins"));
		Assert.StartsWith("GameScene", run.Show(2));
		Assert.Equal("2", run.Text(2, "RocketCount"));
	}

	[Fact]
	public void TenthNewGameShowsAVideoOrThePromotionFirst()
	{
		// Both runs start at a count of 10 and differ only in their seed. The test expects seed 1
		// to lead to the video and seed 2 to the promotion.
		GameRun video = new GameRun("seed 1;press Play;show", "PREF_NEW_GAME_COUNT=10");
		Assert.Contains("Ad shown: video", video.Output);
		Assert.StartsWith("Tutorial", video.Show(0));

		GameRun promotion = new GameRun("seed 2;press Play;show;press AdStore;press AdClose;show", "PREF_NEW_GAME_COUNT=10");
		Assert.NotNull(promotion.Line(0, "ElsatorAd"));
		Assert.Contains("OpenURL market://", promotion.Output);
		Assert.StartsWith("Tutorial", promotion.Show(1));
		Assert.Contains("PREF_NEW_GAME_COUNT=0", promotion.Prefs);
	}

	[Fact]
	public void TutorialTeachesFlyingThenShootingThenStartsTheGame()
	{
		// Three taps at x -8 give FlyHint, but ShootHint is still absent 1.9 s after the third tap
		// and present 0.2 s later. Four taps at 0 0 do not bring up FinishTutorial, and a fifth
		// one does.
		GameRun run = new GameRun("press Play;tap -8 0;tap -8 0;show;tap -8 0;wait 1.9;show;wait 0.2;show;"
			+ "tap 0 0;tap 0 0;tap 0 0;tap 0 0;show;tap 0 0;show;press FinishTutorial;show");
		Assert.NotNull(run.Line(0, "FlyHint"));
		Assert.Null(run.Line(1, "ShootHint"));
		Assert.NotNull(run.Line(2, "ShootHint"));
		Assert.Null(run.Line(3, "FinishTutorial"));
		Assert.NotNull(run.Line(4, "FinishTutorial"));
		Assert.StartsWith("GameScene", run.Show(5));
		Assert.Contains("PREF_SHOW_TUTORIAL=1", run.Prefs);
	}

	[Fact]
	public void WorldScrollsChainsTilesSpawnsAndScoresEachSecond()
	{
		GameRun run = new GameRun("press Play;show;wait 5.1;show", Tutored);
		// The first tile may be Level1 or Level2, so the test reads which one is on screen and
		// names the other. Scores and tree counts are then checked per level.
		string level = run.Line(0, "Level1") != null ? "1" : "2", other = level == "1" ? "2" : "1";
		Assert.Equal(0, run.Score(0));
		// One point per whole second, so 5.1 s gives 5. By then the tile has moved left past x
		// -17.
		Assert.Equal(5, run.Score(1));
		Assert.True(run.X(1, "Level" + level) < -17);
		Assert.Equal(2, run.Count(1, "Trees" + level));
		Assert.Equal(0, run.Count(1, "Trees" + other));
		Assert.NotNull(run.Line(1, "Enemy"));
		Assert.NotNull(run.Line(1, "Coin"));
	}

	[Fact]
	public void HoldingLeftOrKeyAPushesUpAndTapsRightFireAimedRockets()
	{
		// A tap with "gui" must fire nothing, and a plain tap at 6 4 fires a rocket that rises
		// toward it. After 2 s that rocket is gone.
		GameRun run = new GameRun("press Play;tap 6 4 gui;show;tap 6 4;wait 0.2;show;wait 2;show;"
			+ "key A 0.2;show;wait 0.2;show;hold -8 0 0.2;show", Tutored);
		Assert.Null(run.Line(0, "Rocket"));
		Assert.True(run.X(1, "Rocket") > -3 && run.Y(1, "Rocket") > 0.5f);
		Assert.Null(run.Line(2, "Rocket"));
		// Drift is how far the player still rises in the 0.2 s after key A is released. Holding at
		// x -8 for 0.2 s must lift the player at least 0.1 more than that drift.
		float drift = run.Y(4, "Player") - run.Y(3, "Player");
		Assert.True(run.Y(3, "Player") > 0 && drift > 0);
		Assert.True(run.Y(5, "Player") - run.Y(4, "Player") > drift + 0.1f);
	}

	[Fact]
	public void EnemiesLoseLifesToRocketsAndEnemyProjectilesOutpaceTheScenery()
	{
		// Seed 1 and 4.5 s of play put an enemy in reach. The first rocket hit gives no
		// RewardText, and only the second does.
		GameRun run = new GameRun("seed 1;press Play;wait 4.5;tap 8 0;touch Rocket Enemy;show;tap 8 0;touch Rocket Enemy;wait 0.1;show;"
			+ "wait 0.5;show;touch EnemyProjectile;wait 0.1;show", Tutored);
		Assert.Null(run.Line(0, "RewardText"));
		Assert.Equal("10", run.Text(1, "RewardText"));
		Assert.Equal(run.Score(0) + 10, run.Score(1));
		Assert.NotNull(run.Line(1, "Enemy_PartTop"));
		// Between show 1 and show 2 the projectile must move left more than twice as far as the
		// ShootingEnemy.
		Assert.True(run.X(1, "EnemyProjectile") - run.X(2, "EnemyProjectile") > 2 * (run.X(1, "ShootingEnemy") - run.X(2, "ShootingEnemy")));
		Assert.NotNull(run.Line(3, "GameoverMenu"));
		// Touching a projectile ends the run and removes exactly that one projectile.
		Assert.Equal(run.Count(2, "EnemyProjectile") - 1, run.Count(3, "EnemyProjectile"));
	}

	[Fact]
	public void CoinsGiveThreePointsAndOneCoinThenPlayOut()
	{
		GameRun run = new GameRun("seed 1;press Play;wait 2.5;show;touch Coin;show;wait 0.5;show;touch Enemy;wait 2;show", Tutored);
		// Captures the coin's ", y)" suffix. A Coin(Clone) line at that y after 0.5 s would mean
		// the touched coin was not removed.
		string coin = Regex.Match(run.Line(1, "Coin"), @", -?[\d.]+\)").Value;
		Assert.Equal(run.Score(0) + 3, run.Score(1));
		Assert.Contains("trigger:PlayerTouched", run.Line(1, "Coin"));
		Assert.DoesNotContain(run.Show(2).Split('\n'), l => l.StartsWith("Coin(Clone)") && l.Contains(coin));
		// The enemy touch ends the run, and the game over screen shows the one collected coin,
		// which is also saved.
		Assert.Equal("+ 1", run.Text(3, "Coins"));
		Assert.Contains("PREF_COIN_AMOUNT=1", run.Prefs);
	}

	[Fact]
	public void PowerupPickupsCountOnTheGameScreen()
	{
		// No powerup amounts are stored beforehand, so a single touch of each must bring every
		// count to 1.
		GameRun run = new GameRun("seed 1;press Play;wait 3.2;touch PowerupRocket;touch PowerupShield;touch PowerupLife;show", Tutored);
		Assert.Equal("1", run.Text(0, "RocketCount"));
		Assert.Equal("1", run.Text(0, "ShieldCount"));
		Assert.Equal("1", run.Text(0, "LifeCount"));
	}

	[Fact]
	public void RocketPowerupMakesTenPowerRocketsThenStandardOnes()
	{
		// Starts with one stored rocket powerup. Activating it shows 10 in InfoText and drops
		// RocketCount to 0. Nine taps follow, then a tenth and an eleventh.
		GameRun run = new GameRun("press Play;press RocketPowerup;show;" + string.Concat(System.Linq.Enumerable.Repeat("tap 5 0;", 9))
			+ "show;tap 5 0;show;tap 5 0;show", Tutored + "PREF_POWERUP_ROCKET_AMOUNT=1");
		Assert.Equal("10", run.Text(0, "InfoText"));
		Assert.Equal("0", run.Text(0, "RocketCount"));
		Assert.Equal("1", run.Text(1, "InfoText"));
		// Counting by line prefix keeps these apart: "Rocket(Clone)" does not match the
		// "PowerRocket(Clone)" lines.
		Assert.Equal(9, run.Count(1, "PowerRocket"));
		Assert.Null(run.Line(2, "InfoBox"));
		// After the tenth tap the InfoBox is gone. Only the eleventh tap fires a standard rocket.
		Assert.Equal(10, run.Count(2, "PowerRocket"));
		Assert.Equal(0, run.Count(2, "Rocket(Clone)"));
		Assert.Equal(1, run.Count(3, "Rocket(Clone)"));
	}

	[Fact]
	public void ShieldMakesThePlayerImmuneForTenUnpausedSeconds()
	{
		// The shield is active from 2.5 s, with a 3 s pause in between and then 9 s of play, so 9
		// of its 10 unpaused seconds have passed when the hazards are touched.
		GameRun run = new GameRun("press Play;wait 2.5;press ShieldPowerup;press Pause;wait 3;press Pause;wait 9;"
			+ "touch Enemy;touch EnemyProjectile;touch LaserBeam;show;wait 1.2;show;touch Enemy;show", Tutored + "PREF_POWERUP_SHIELD_AMOUNT=1");
		Assert.Null(run.Line(0, "GameoverMenu"));
		Assert.Contains("sprite shield-active", run.Line(0, "ShieldPowerup"));
		// A fill of 0.8x or 0.9x matches 9 s of 10. Had the paused 3 s counted, the shield would
		// already have ended.
		Assert.Matches("fill 0\\.[89]", run.Line(0, "ShieldOverlay"));
		// 1.2 s later, 10.2 unpaused seconds in, the shield is over and the next enemy touch ends
		// the run.
		Assert.Contains("fill 0.00", run.Line(1, "ShieldOverlay"));
		Assert.Contains("sprite shield-none", run.Line(1, "ShieldPowerup"));
		Assert.NotNull(run.Line(2, "GameoverMenu"));
	}

	[Fact]
	public void PauseStopsSceneryScoreAndPlayerUntilResumed()
	{
		// Key A presses made while the game is paused, and the 2 s wait, must change nothing.
		// After resuming, 1 s adds one point and key A lifts the player.
		GameRun run = new GameRun("press Play;wait 1.5;key A;press Pause;show;key A;wait 2;show;press Pause;key A;wait 1;show", Tutored);
		Assert.Equal(run.Score(0), run.Score(1));
		Assert.Equal(run.Line(0, "Level1") ?? run.Line(0, "Level2"), run.Line(1, "Level1") ?? run.Line(1, "Level2"));
		Assert.Equal(run.Line(0, "Player"), run.Line(1, "Player"));
		Assert.Contains("sprite play", run.Line(1, "Pause"));
		Assert.Equal(run.Score(1) + 1, run.Score(2));
		Assert.True(run.Y(2, "Player") > run.Y(1, "Player"));
	}

	[Theory]
	[InlineData("Enemy")]
	[InlineData("EnemyProjectile")]
	[InlineData("LaserBeam")]
	public void HazardsKillThePlayerAndGameOverSavesTheHighscore(string hazard)
	{
		// The run uses seed 1 and stops at 3.5 s, so the score is 3. With no stored highscore it
		// becomes PREF_HIGHSCORE1. Pressing Pause after game over must leave the Pause button
		// without a sprite.
		GameRun run = new GameRun("seed 1;press Play;wait 3.5;touch " + hazard + ";wait 2;press Pause;show", Tutored);
		Assert.NotNull(run.Line(0, "GameoverMenu"));
		Assert.Contains("hidden", run.Line(0, "Player"));
		Assert.NotNull(run.Line(0, "Part_Boba_Torso"));
		Assert.DoesNotContain("sprite", run.Line(0, "Pause"));
		Assert.Contains("PREF_HIGHSCORE1=3", run.Prefs);
	}

	[Fact]
	public void GameoverMenuContinuesWithALifeStartsAgainOrLeaves()
	{
		// The first death at 2.5 s is followed by Life, and the score stays 2 with no lives left.
		// After the second death NewGame shows 0 one second later. Menu and GameoverShop then lead
		// to their scenes.
		GameRun run = new GameRun("press Play;wait 2.5;touch Enemy;wait 1;press Life;wait 1;show;touch Enemy;wait 10;touch Enemy;"
			+ "wait 1;press NewGame;wait 1;show;wait 2;touch Enemy;wait 1;press Menu;show;press Play;wait 2.5;touch Enemy;press GameoverShop;show",
			Tutored + "PREF_POWERUP_LIFE_AMOUNT=1");
		Assert.Null(run.Line(0, "GameoverMenu"));
		Assert.Equal(2, run.Score(0));
		Assert.Equal("0", run.Text(0, "LifeCount"));
		Assert.Null(run.Line(1, "GameoverMenu"));
		Assert.Equal(0, run.Score(1));
		Assert.StartsWith("MainMenu", run.Show(2));
		Assert.StartsWith("Shop", run.Show(3));
	}

	[Fact]
	public void PassingTheBestScorePlaysTheHighscoreBanner()
	{
		// Stored best is 2. At 2.5 s the score equals it and the banner stays still, and at 3.5 s
		// the score passes it and the banner is triggered.
		GameRun run = new GameRun("press Play;wait 2.5;show;wait 1;show", Tutored + "PREF_HIGHSCORE1=2");
		Assert.DoesNotContain("trigger:triggerHighscore", run.Line(0, "HighscoreBanner"));
		Assert.Contains("trigger:triggerHighscore", run.Line(1, "HighscoreBanner"));
	}

	[Fact]
	public void SpaceShuttleTravelSwitchesTheLevelAndResumes()
	{
		// Touching the shuttle hides the player and holds the score for 1 s. After 2.1 s the other
		// level is on screen with no sky of the old one, and scoring resumes.
		GameRun run = new GameRun("seed 1;press Play;wait 3.5;show;touch SpaceShuttle;wait 1;show;wait 1.1;show;wait 1;show", Tutored);
		string level = run.Line(0, "Level1") != null ? "1" : "2", other = level == "1" ? "2" : "1";
		Assert.Contains("hidden", run.Line(1, "Player"));
		Assert.Contains("trigger:travel", run.Line(1, "SpaceShuttle"));
		Assert.Equal(run.Score(0), run.Score(1));
		Assert.NotNull(run.Line(2, "Level" + other));
		Assert.Equal(0, run.Count(2, "Sky" + level));
		Assert.DoesNotContain("hidden", run.Line(2, "Player"));
		Assert.Equal(run.Score(2) + 1, run.Score(3));
	}

	[Fact]
	public void OneForFreeGivesAPowerupOnceADay()
	{
		// Pressed at 1.5 s, the free powerup screen still holds the score at 1 after 4 s. Exactly
		// one of the three counts becomes 1.
		GameRun run = new GameRun("press Play;wait 1.5;press OneForFreeButton;wait 4;show;press FreePowerupContinue;wait 1;show", Tutored);
		Assert.Contains("playing", run.Line(0, "Rays"));
		Assert.NotNull(run.Line(0, "FreePowerupContinue"));
		Assert.Equal(1, int.Parse(run.Text(0, "RocketCount")) + int.Parse(run.Text(0, "ShieldCount")) + int.Parse(run.Text(0, "LifeCount")));
		Assert.Equal(1, run.Score(0));
		// After Continue the button stays off for the day, and the timestamp that drives this is
		// saved.
		Assert.Null(run.Line(1, "FreePowerup"));
		Assert.Contains("not-interactable", run.Line(1, "OneForFreeButton"));
		Assert.Equal(2, run.Score(1));
		Assert.Matches("PREF_Get_ONE_FREE_TIMESTAMP=.+", run.Prefs);
	}

	[Fact]
	public void ShopQueuesWithinTheCoinsAndSubmitBuys()
	{
		// 400 coins: Life (300) is queued, and Shield stays off with 100 left. Pressing Life again
		// unqueues it, and Rocket (150) is queued, so Submit leaves 250.
		GameRun run = new GameRun("press Shop;show;press BuyLife;press BuyShield;show;press BuyLife;press BuyRocket;press Submit;show;"
			+ "press Back;press Play;show", Tutored + "PREF_COIN_AMOUNT=400");
		Assert.Equal("150", run.Text(0, "RocketCost"));
		Assert.Equal("300", run.Text(0, "LifeCost"));
		Assert.Equal("400", run.Text(0, "Coins"));
		Assert.Contains("not-interactable", run.Line(0, "Submit"));
		Assert.Contains("sprite buy-on", run.Line(1, "BuyLife"));
		Assert.Contains("sprite buy-off", run.Line(1, "BuyShield"));
		Assert.DoesNotContain("not-interactable", run.Line(1, "Submit"));
		Assert.Equal("250", run.Text(2, "Coins"));
		Assert.Equal("1", run.Text(3, "RocketCount"));
		Assert.Equal("0", run.Text(3, "LifeCount"));
	}

	[Fact]
	public void RewardedVideoGivesThirtyCoinsThenWaits()
	{
		// The second press must not show another ad. 5 + 30 gives 35, and the countdown starts at
		// about 15 minutes.
		GameRun run = new GameRun("press Shop;press AdButton;show;press AdButton;show", "PREF_COIN_AMOUNT=5");
		Assert.Single(Regex.Matches(run.Output, "Ad shown: rewardedVideo"));
		Assert.Equal("35", run.Text(1, "Coins"));
		Assert.Contains("not-interactable", run.Line(1, "AdButton"));
		Assert.Matches("^1[45]:[0-5][0-9]$", run.Text(1, "AdText"));
		Assert.Contains("PREF_COIN_AMOUNT=35", run.Prefs);

		// 420 coins minus Life (300) leaves 120, too little for Rocket (150) until the ad's 30
		// coins arrive. BuyRocket turning on shows the reward counts toward the queue.
		GameRun queued = new GameRun("press Shop;press BuyLife;press AdButton;press BuyRocket;press BuyShield;show", "PREF_COIN_AMOUNT=420");
		Assert.Contains("sprite buy-on", queued.Line(0, "BuyRocket"));
		Assert.Contains("sprite buy-off", queued.Line(0, "BuyShield"));
	}

	[Fact]
	public void HighscoresShowsTheTopThreeAndTheLeaderboard()
	{
		GameRun run = new GameRun("press Highscores;show;press Leaderboard;press Back;show", "PREF_HIGHSCORE1=50;PREF_HIGHSCORE2=30;PREF_HIGHSCORE3=10");
		Assert.Equal("50", run.Text(0, "Highscore1"));
		Assert.Equal("30", run.Text(0, "Highscore2"));
		Assert.Equal("10", run.Text(0, "Highscore3"));
		Assert.Contains("Leaderboard shown: YOUR_LEADERBOARD_ID", run.Output);
		Assert.StartsWith("MainMenu", run.Show(1));
	}

	[Fact]
	public void ExitOrEscapeQuitsAndProgressStaysSaved()
	{
		// Exit ends the process before "show", so no scene is printed. The saved prefs are turned
		// back into ';' form and fed to a new run to show the ad coins persisted.
		GameRun exit = new GameRun("press Shop;press AdButton;press Back;press Exit;show", "PREF_COIN_AMOUNT=5");
		Assert.DoesNotContain("scene", exit.Output);
		GameRun next = new GameRun("press Shop;show", exit.Prefs.Replace('\n', ';'));
		Assert.Equal("35", next.Text(0, "Coins"));

		// Escape during the game must also quit before the show.
		GameRun escape = new GameRun("press Play;wait 1;key Escape;show", Tutored);
		Assert.DoesNotContain("scene", escape.Output);
	}
}
