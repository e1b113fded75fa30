/*
 * Checks the finer rules behind the jobs through GameRun in the same way. Ago lets a test seed the
 * cooldown timestamps relative to the current time.
 */
using System;
using System.Globalization;
using Xunit;

/// <summary>The rules that the jobs rest on, through the example as well.</summary>
public class RuleTests
{
	const string Tutored = JobTests.Tutored;

	/// <summary>
	/// The time this span before now, formatted with the invariant culture.
	/// </summary>
	static string Ago(TimeSpan span)
	{
		return DateTime.Now.Subtract(span).ToString(CultureInfo.InvariantCulture);
	}

	[Fact]
	public void ScoreBetweenFirstAndSecondPushesTheSecondDown()
	{
		// 40.5 s gives a score of 40, which falls between 50 and 30. So 40 takes second place, 30
		// moves to third and 10 drops out.
		GameRun run = new GameRun("press Play;wait 40.5;touch Enemy;show", Tutored + "PREF_HIGHSCORE1=50;PREF_HIGHSCORE2=30;PREF_HIGHSCORE3=10");
		Assert.Equal(40, run.Score(0));
		Assert.Contains("PREF_HIGHSCORE1=50\nPREF_HIGHSCORE2=40\nPREF_HIGHSCORE3=30", run.Prefs);
	}

	[Fact]
	public void NewGameCountReachingTenShowsTheAdAtTheNextNewGame()
	{
		// Starting at a count of 9, the first Play must show no ad before GameScene. The NewGame
		// after game over must then bring the video or the promotion.
		GameRun run = new GameRun("seed 1;press Play;show;wait 2.5;touch Enemy;wait 1;press NewGame;show", Tutored + "PREF_NEW_GAME_COUNT=9");
		Assert.StartsWith("GameScene", run.Show(0));
		Assert.DoesNotContain("Ad shown", run.Output.Substring(0, run.Output.IndexOf("scene GameScene")));
		Assert.True(run.Output.Contains("Ad shown: video") || run.Line(1, "ElsatorAd") != null);
	}

	[Fact]
	public void FreePowerupWaitsADayAndRewardedVideoFifteenMinutes()
	{
		// 5 of 15 minutes have passed, so the countdown reads 9:xx or 10:xx. 20 hours is less than
		// the day the free powerup needs.
		string waiting = Tutored + "PREF_Get_ONE_FREE_TIMESTAMP=" + Ago(TimeSpan.FromHours(20)) + ";PREF_REWARD_AD_TIMESTAMP=" + Ago(TimeSpan.FromMinutes(5));
		GameRun early = new GameRun("press Shop;show;press Back;press Play;show", waiting);
		Assert.Contains("not-interactable", early.Line(0, "AdButton"));
		Assert.Matches("^(9|10):[0-5][0-9]$", early.Text(0, "AdText"));
		Assert.Contains("not-interactable", early.Line(1, "OneForFreeButton"));

		// 25 hours and 16 minutes are past both waits, so both buttons are available again.
		string due = Tutored + "PREF_Get_ONE_FREE_TIMESTAMP=" + Ago(TimeSpan.FromHours(25)) + ";PREF_REWARD_AD_TIMESTAMP=" + Ago(TimeSpan.FromMinutes(16));
		GameRun later = new GameRun("press Shop;show;press Back;press Play;show", due);
		Assert.Equal("WATCH AD", later.Text(0, "AdText"));
		Assert.DoesNotContain("not-interactable", later.Line(1, "OneForFreeButton"));
	}

	[Fact]
	public void LegacyScoreAndCoinsAreTakenOverOnce()
	{
		// The legacy Score (80) and ScoreCoins (20) replace the stored 10 and 5, and their keys
		// are removed. The ad then adds 30, giving 50.
		GameRun run = new GameRun("press Highscores;show;press Back;press Shop;show;press AdButton",
			"Score=80;ScoreCoins=20;PREF_HIGHSCORE1=10;PREF_COIN_AMOUNT=5");
		Assert.Equal("80", run.Text(0, "Highscore1"));
		Assert.Equal("20", run.Text(1, "Coins"));
		Assert.DoesNotMatch("(^|\n)Score", run.Prefs);
		Assert.Contains("PREF_HIGHSCORE1=80", run.Prefs);
		Assert.Contains("PREF_COIN_AMOUNT=50", run.Prefs);
	}

	[Fact]
	public void OnePowerRocketKillsAnEnemyWithTwoLifes()
	{
		// One power rocket hit must kill an enemy that took two standard rockets: 3 points from
		// 3.5 s plus 10 makes 13.
		GameRun run = new GameRun("seed 1;press Play;wait 3.5;press RocketPowerup;tap 8 0;touch PowerRocket Enemy;wait 0.1;show",
			Tutored + "PREF_POWERUP_ROCKET_AMOUNT=1");
		Assert.Equal("10", run.Text(0, "RewardText"));
		Assert.Equal(13, run.Score(0));
	}

	[Fact]
	public void ShieldActivatesAfterContinuingWithALife()
	{
		// After continuing with the only life, the shield can still be activated, using up its one
		// charge.
		GameRun run = new GameRun("press Play;wait 2.5;touch Enemy;wait 1;press Life;wait 1;press ShieldPowerup;show",
			Tutored + "PREF_POWERUP_LIFE_AMOUNT=1;PREF_POWERUP_SHIELD_AMOUNT=1");
		Assert.Equal("0", run.Text(0, "ShieldCount"));
		Assert.Contains("sprite shield-active", run.Line(0, "ShieldPowerup"));
	}
}
