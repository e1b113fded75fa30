/*
 * Holds all game state in static fields: score, coins, the top three highscores, powerup stock,
 * the level and play flags. It broadcasts changes through static events that scene components
 * subscribe to. InitializeGame loads the saved subset from PlayerPrefs once, and Gameover, ad
 * rewards, the new-game ad check and tutorial completion write it back. Pause, resume, new game,
 * continue, travel, powerup and video-reward events are raised without null checks, so each needs
 * a subscriber before the matching method runs. Only OnScore is checked for subscribers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StatusController
{
	#region Delegates
	
	public delegate void PauseAction();
	
	public delegate void ResumeAction();
	
	public delegate void ScoreAction();
	
	public delegate void NewGameAction();
	
	public delegate void ContinueGameAction();
	
	public delegate void PowerupCatchAction(PowerupName powerup);
	
	public delegate void PowerupActivateAction(PowerupName powerup);
	
	public delegate void PowerupDeactivateAction(PowerupName powerup);
	
	public delegate void InvulnerableAction(bool state);
	
	public delegate void HighscoreAction();
	
    public delegate void TravelAction();
    
    public delegate void TravelEndAction();
    
    public delegate void VideoRewardAction();
	
	#endregion
	
	#region Events
	
	public static event PauseAction OnPause;
	
	public static event ResumeAction OnResume;
	
	public static event ScoreAction OnScore;
	
	public static event NewGameAction OnNewGame;
	
	public static event ContinueGameAction OnContinueGame;
	
	public static event PowerupCatchAction OnPowerupCatch;
	
	public static event PowerupActivateAction OnPowerupActivate;
	
	public static event PowerupDeactivateAction OnPowerupDeactivate;
	
	public static event HighscoreAction OnHighscore;
	
    public static event TravelAction OnTravel;
    
    public static event TravelEndAction OnTravelEnd;
	
    public static event VideoRewardAction OnVideoRewardAction;
    
    #endregion
    
	#region Control Variables

	/// <summary>
	/// Ensures InitializeGame reads saved data only once per run.
	/// </summary>
	private static bool IsInitialized = false;
	
	#endregion

	#region Constants
	
	/// <summary>
	/// PlayerPrefs keys under which SerializeData and DeserializeData store each persisted value.
	/// </summary>
	private const string PREF_REWARD_AD_TIMESTAMP = "PREF_REWARD_AD_TIMESTAMP";
	private const string PREF_Get_ONE_FREE_TIMESTAMP = "PREF_Get_ONE_FREE_TIMESTAMP";
	private const string PREF_NEW_GAME_COUNT = "PREF_NEW_GAME_COUNT";
    private const string PREF_SHOW_TUTORIAL = "PREF_SHOW_TUTORIAL";
	
	private const string PREF_HIGHSCORE1 = "PREF_HIGHSCORE1";
	private const string PREF_HIGHSCORE2 = "PREF_HIGHSCORE2";
	private const string PREF_HIGHSCORE3 = "PREF_HIGHSCORE3";
	private const string PREF_COIN_AMOUNT = "PREF_COIN_AMOUNT";
	
	private const string PREF_POWERUP_ROCKET_AMOUNT = "PREF_POWERUP_ROCKET_AMOUNT";
	private const string PREF_POWERUP_SHIELD_AMOUNT = "PREF_POWERUP_SHIELD_AMOUNT";
	private const string PREF_POWERUP_LIFE_AMOUNT = "PREF_POWERUP_LIFE_AMOUNT";
	
	#endregion

	#region Constants from Tweakscene
	
	/// <summary>
	/// Tuning values that are static fields rather than constants, so they can be reassigned at run
	/// time.
	/// </summary>
	private static float SCROLLSPEED = 3.5f;
	private static float SLOW = 1f;
	private static float MEDIUM = 1.08f;
	private static float FAST = 1.18f;
	
	private static int VIDEOREWARD = 30;
	private static int REWARD_AD_MINUTES = 15;
	private static int ONE_FOR_FREE_DAYS = 1;
	private static int COINWORTH = 1;
	private static int SHIELDTIME = 10;
	private static int ROCKETAMOUNT = 10;
	private static int NEWGAMES_FOR_AD = 10;
	
	#endregion
	
	#region Game variables

	private static int powerupRocketCount = 0;
	private static int powerupShieldCount = 0;
	private static int powerupLifeCount = 0;

    private static int newGameCount = 0;
	
	/// <summary>
	/// Maps each powerup to whether it is currently active. Values are boxed, so reads cast them to
	/// bool. Rocket and shield cannot be activated again while their flag is true.
	/// </summary>
	private static Hashtable activatedPowerups = new Hashtable() { 
		{PowerupName.rocket, false},
		{PowerupName.shield, false},
		{PowerupName.life, false}
	};
	
	/// <summary>
	/// Shop price of each powerup in coins; a powerup missing from this table makes the indexer
	/// throw.
	/// </summary>
	private static Dictionary<PowerupName, int> powerupCosts = new Dictionary<PowerupName, int>()
	{
		{PowerupName.rocket, 150},
		{PowerupName.shield, 200},
		{PowerupName.life, 300}
	};
	
	private static int currentScore = 0;
	/// <summary>
	/// currentCoins is the saved lifetime total, while currentGameCoins counts only coins collected
	/// in the current run.
	/// </summary>
	private static int currentCoins = 0;
	private static int currentGameCoins = 0;
	
	private static int currentLevel = 1;
	
	private static int highscore1 = 0;
	private static int highscore2 = 0;
	private static int highscore3 = 0;
	
	/// <summary>
	/// Set once OnHighscore has fired, so the event is raised at most once per game.
	/// </summary>
	private static bool isHighscore = false;
	
	private static bool googlePlayServiceInit = false;

	/// <summary>
	/// Timestamps stored as DateTime.Now text; they stay empty until set or loaded.
	/// </summary>
	private static string rewardAdTimestamp = string.Empty;
	private static string oneFreeTimestamp = string.Empty;

    /// <summary>
    /// Stored as an int, where 1 means the tutorial is finished.
    /// </summary>
    private static int tutorialFinished = 0;
	
	public static bool isPaused = false;
	public static bool isPlayerDead = false;
    public static bool isTravelling = false;
	public static bool INVULNERABLE = false;
    public static bool isOneForFreeActive = false;

    #endregion

    #region INIT
    public static void InitializeGame()
	{
		if(!IsInitialized)
		{
			DeserializeData();
			IsInitialized = true;
			ElsatorLog.Log("Game initialized!");
		}
	}
    #endregion
    
	#region SCROLLSPEED
	
	/// <summary>
	/// Any value not listed falls back to the slow multiplier of 1.
	/// </summary>
	public static float getSpeedMultiplier(SpeedMultiplier multiplier)
	{
		switch(multiplier)
		{
			case SpeedMultiplier.slow:
				return SLOW;
			case SpeedMultiplier.medium:
				return MEDIUM;
			case SpeedMultiplier.fast:
				return FAST;
			default :
				return SLOW;
		} 
	}

	public static float getScrollspeed()
	{
		return SCROLLSPEED;
	}
	#endregion
    
	#region Score
	
	/// <summary>
	/// OnHighscore fires only when a saved highscore1 already exists (greater than 0). For example,
	/// with highscore1 at 100, a score rising from 95 to 101 fires it, and later gains in that game
	/// do not. OnHighscore is called without a subscriber check, unlike OnScore.
	/// </summary>
	public static void increaseCurrentScore(int score)
	{
		currentScore += score;
		
		if(currentScore > highscore1 && !isHighscore && highscore1 > 0)//das Highscore-Event soll nur beim ersten Mal feuern
		{
			OnHighscore();
			isHighscore = true;
		}
		
		if(OnScore != null)
		{
			OnScore();
		}
	}

	public static int getCurrentScore()
	{
		return currentScore;
	}

	/// <summary>
	/// Clears only the per-run values; the coin total and highscores are kept.
	/// </summary>
	private static void resetCurrentScore()
	{
		currentGameCoins = 0;
		currentScore = 0;
		isHighscore = false;
	}

	public static int getHighscore1()
	{
		return highscore1;
	}

	public static int getHighscore2()
	{
		return highscore2;
	}

	public static int getHighscore3()
	{
		return highscore3;
	}

	/// <summary>
	/// Returns false on the first call and true on every call after that, because the flag is set
	/// only here.
	/// </summary>
	public static bool CheckGooglePlayServices()
	{
		if(!googlePlayServiceInit)
		{
			googlePlayServiceInit = true;
			return false;
		}
		return googlePlayServiceInit;
	}
	#endregion
    
	#region Coins

	/// <summary>
	/// Adds COINWORTH to both the lifetime total and the run counter. Nothing is saved until a
	/// later SerializeData.
	/// </summary>
	public static void CollectCoin()
	{
		IncreaseCurrentCoins(COINWORTH);
		currentGameCoins += COINWORTH;
	}
	
	public static void IncreaseCurrentCoins(int coins)
	{
		currentCoins += coins;
	}
	
	public static int getCurrentCoins()
	{
		return currentCoins;
	}
	
	public static int getCurrentGameCoins(){
		return currentGameCoins;
	}
	
	/// <summary>
	/// Adds VIDEOREWARD coins (30), records the time, saves immediately and then raises
	/// OnVideoRewardAction.
	/// </summary>
	public static void PlayerAdReward()
	{
		ElsatorLog.Log("Coins before Reward: " + getCurrentCoins());
		IncreaseCurrentCoins(VIDEOREWARD);
		ElsatorLog.Log("Coins after Reward: " + getCurrentCoins());
		
		rewardAdTimestamp = System.DateTime.Now.ToString();
		SerializeData();
		OnVideoRewardAction();
	}
	#endregion

	#region Timers

	public static int getRewardAdMinutes()
	{
		return REWARD_AD_MINUTES;
	}

	public static int getOneForFreeDays()
	{
		return ONE_FOR_FREE_DAYS;
	}

	public static string getRewardAdTimestamp()
	{
		return rewardAdTimestamp;
	}
    #endregion
    
	#region NewGameAD
    
	/// <summary>
	/// Returns true once NEWGAMES_FOR_AD (10) new games have been counted, then resets and saves
	/// the counter. For example, after the tenth NewGame call the count is 10, so this returns true
	/// and the count drops to 0.
	/// </summary>
	public static bool checkNewGameVideoAD()
	{
		if(newGameCount >= NEWGAMES_FOR_AD)
		{
			newGameCount = 0;
			SerializeData();
			return true;
		}
		return false;
	}
	#endregion

	#region GameState

	public static void PauseGame()
	{
		isPaused = true;
		OnPause();
	}

	public static void ResumeGame()
	{
		isPaused = false;
		OnResume();
	}

	/// <summary>
	/// Clears the score, then refreshes score listeners with 0, raises OnNewGame, and unpauses with
	/// OnResume. The game counter is raised afterwards.
	/// </summary>
	public static void NewGame()
	{
		resetCurrentScore();
		
		if(OnScore != null)
		{
			OnScore();
		}

		OnNewGame();

		ResumeGame();

		newGameCount++;
	}

	/// <summary>
	/// Raises the life activation event itself, since ActivatePowerup does not. The score carries
	/// over from before.
	/// </summary>
	public static void ContinueGame()
	{
		OnContinueGame();
		OnPowerupActivate(PowerupName.life);
		ResumeGame();
	}

	/// <summary>
	/// Inserts the score into the top three, shifting lower entries down; a score equal to an entry
	/// does not displace it. For example, with highscores 500, 300 and 100, a score of 400 swaps
	/// 300 into the third slot and then writes 400 into the second, giving 500, 400, 300.
	/// </summary>
	public static void Gameover()
	{
		if(currentScore > highscore1)
		{
			// The two swaps move the old second score to third and the old first score to second.
			// For example, 500, 300, 100 with 600 becomes 600, 500, 300.
			SwapHighscore(ref highscore3, ref highscore2);
			SwapHighscore(ref highscore2, ref highscore1);
			highscore1 = currentScore;
		}
		else if(currentScore > highscore2)
		{
			SwapHighscore(ref highscore3, ref highscore2);
			highscore2 = currentScore;
		}
		else if(currentScore > highscore3)
		{
			highscore3 = currentScore;
		}
		SerializeData();
	}

	private static void SwapHighscore(ref int v1, ref int v2)
	{
		int tmp = v1;
		v1 = v2;
		v2 = tmp;
	}

	#endregion

    #region Level

    public static int getCurrentLevel()
	{
		return currentLevel;
	}

	/// <summary>
	/// The integer form of Random.Range excludes the maximum, so the level is 1 or 2.
	/// </summary>
	public static void setRandomLevel()
	{
		currentLevel = Random.Range(1, 3);
	}
    
    public static bool getTutorialFinishedStatus()
	{
		if(tutorialFinished == 1)
        {return true;}
        return false;
	}
    
    public static void FinishedTutorial()
	{
		tutorialFinished = 1;
        SerializeData();
	}

    /// <summary>
    /// Pauses first, which raises OnPause, then raises OnTravel; isTravelling is set only after
    /// both events.
    /// </summary>
    public static void TouchedSpaceShuttle()
    {
        PauseGame();
        OnTravel();
        isTravelling = true;
    }

    /// <summary>
    /// Toggles between levels 1 and 2, and any level other than 1 becomes 1. OnTravelEnd fires
    /// before ResumeGame, so the world is rebuilt for the new level before play resumes.
    /// </summary>
    public static void EndTravel()
    {
        if(currentLevel == 1){
            currentLevel = 2;
        }
        else{ 
            currentLevel = 1;
        }
        OnTravelEnd();
        ResumeGame();
        isTravelling = false;
    }
    #endregion

    #region Player

    public static void setPlayerDead()
	{
		isPlayerDead = true;
	}

    public static void setPlayerAlive()
    {
        isPlayerDead = false;
    }

	#endregion

	#region Powerups

	/// <summary>
	/// Adds one to the stock and raises OnPowerupCatch without saving.
	/// </summary>
	public static void CatchPowerup(PowerupName powerup)
	{
		switch(powerup)
		{
			case PowerupName.rocket:
				powerupRocketCount++;
				break;
			case PowerupName.shield:
				powerupShieldCount++;
				break;
			case PowerupName.life:
				powerupLifeCount++;
				break;
			default:
				break;
		}
		
		OnPowerupCatch(powerup);
	}
	
	public static int GetPowerupCount(PowerupName powerup)
	{
		switch(powerup)
		{
			case PowerupName.rocket:
				return powerupRocketCount;
			case PowerupName.shield:
				return powerupShieldCount;
			case PowerupName.life:
				return powerupLifeCount;
			default:
				return 0;
		}
	}

	/// <summary>
	/// Consumes one unit and returns true when stock is above 0 and, for rocket and shield, the
	/// powerup is not already active. The event is raised before the flag is set and the stock is
	/// reduced.
	/// </summary>
	public static bool ActivatePowerup(PowerupName powerup)
	{
		
		switch(powerup)
		{
			
			case PowerupName.rocket:
				if(powerupRocketCount > 0 && !(bool)activatedPowerups[PowerupName.rocket])
				{
					OnPowerupActivate(powerup);
					activatedPowerups[PowerupName.rocket] = true;
					powerupRocketCount--;
					return true;
				}
				break;
			case PowerupName.shield:
				if(powerupShieldCount > 0 && !(bool)activatedPowerups[PowerupName.shield])
				{
					OnPowerupActivate(powerup);
					activatedPowerups[PowerupName.shield] = true;
					powerupShieldCount--;
					return true;
				}
				break;
			case PowerupName.life:
				// Life raises no event here; ContinueGame raises its activation.
				if(powerupLifeCount > 0)
				{
					activatedPowerups[PowerupName.life] = true;
					powerupLifeCount--;
					return true;
				}
				break;
			default:
				return false;
		}
		return false;
	}
	
	/// <summary>
	/// The life flag is left as it is, but OnPowerupDeactivate is raised for every value.
	/// </summary>
	public static void DeactivatePowerup(PowerupName powerup)
	{
		switch(powerup)
		{
			case PowerupName.rocket:
				activatedPowerups[PowerupName.rocket] = false;
				break;
			case PowerupName.shield:
				activatedPowerups[PowerupName.shield] = false;
				break;
			case PowerupName.life:
				break;
			default:
				break;
		}
		
		OnPowerupDeactivate(powerup);
	}
	
	#endregion

	#region PowerupShop
	
	public static int GetPowerupCosts(PowerupName powerup)
	{
		return powerupCosts[powerup];
	}
	
	/// <summary>
	/// For example, with 250 coins a shield costing 200 leaves 50 and adds one shield. The purchase
	/// is neither saved nor announced by an event here.
	/// </summary>
	public static bool SubmitPurchasePowerup(PowerupName powerup)
	{
		if(currentCoins >= powerupCosts[powerup])
		{
			currentCoins -= powerupCosts[powerup];
			ElsatorLog.Log("bought " + powerup);
			switch(powerup)
			{
				case PowerupName.rocket:
					powerupRocketCount++;
					break;
				case PowerupName.shield:
					powerupShieldCount++;
					break;
				case PowerupName.life:
					powerupLifeCount++;
					break;
				default:
					break;
			}
			return true;
		}
		return false;
	}
    
	public static int getPowerupShieldTime()
	{
		return SHIELDTIME;
	}

	public static int getPowerupRocketAmount()
	{
		return ROCKETAMOUNT;
	}
    #endregion

    #region OneForFree
	public static string getOneFreeTimestamp()
	{
		return oneFreeTimestamp;
	}

	/// <summary>
	/// Writes only this key to PlayerPrefs rather than calling SerializeData.
	/// </summary>
	public static void ActivateOneForFree()
	{
		oneFreeTimestamp = System.DateTime.Now.ToString();
		PlayerPrefs.SetString(PREF_Get_ONE_FREE_TIMESTAMP,oneFreeTimestamp);

	}
	#endregion
	
	#region Serialization

	/// <summary>
	/// Saves coins, highscores, powerup stock, timestamps, the new-game count and tutorial status,
	/// but not the current score or level.
	/// </summary>
	public static void SerializeData()
	{
		PlayerPrefs.SetString(PREF_REWARD_AD_TIMESTAMP, rewardAdTimestamp);
		PlayerPrefs.SetString(PREF_Get_ONE_FREE_TIMESTAMP, oneFreeTimestamp);
		PlayerPrefs.SetInt(PREF_NEW_GAME_COUNT, newGameCount);
		
		PlayerPrefs.SetInt(PREF_HIGHSCORE1, highscore1);
		PlayerPrefs.SetInt(PREF_HIGHSCORE2, highscore2);
		PlayerPrefs.SetInt(PREF_HIGHSCORE3, highscore3);

		PlayerPrefs.SetInt(PREF_COIN_AMOUNT, currentCoins);
		
		PlayerPrefs.SetInt(PREF_POWERUP_ROCKET_AMOUNT, powerupRocketCount);
		PlayerPrefs.SetInt(PREF_POWERUP_SHIELD_AMOUNT, powerupShieldCount);
		PlayerPrefs.SetInt(PREF_POWERUP_LIFE_AMOUNT, powerupLifeCount);
        
        PlayerPrefs.SetInt(PREF_SHOW_TUTORIAL, tutorialFinished);

		// Once both older keys are present they are deleted here. Otherwise MigrateDataFromBoba
		// would copy them over highscore1 and currentCoins on every load.
		if(PlayerPrefs.HasKey("Score") && PlayerPrefs.HasKey("ScoreCoins"))
		{
			PlayerPrefs.DeleteKey("Score");
			PlayerPrefs.DeleteKey("ScoreCoins");
		}

		ElsatorLog.Log("SERIALIZE highscore1 : " + highscore1);
		ElsatorLog.Log("SERIALIZE highscore2 : " + highscore2);
		ElsatorLog.Log("SERIALIZE highscore3 : " + highscore3);
		ElsatorLog.Log("SERIALIZE currenCoins : " + currentCoins);
		ElsatorLog.Log("SERIALIZE New game Count : " + newGameCount);
	}

	public static void DeserializeData()
	{
		// Missing keys read as an empty string or 0, so a first launch starts from zeros.
		rewardAdTimestamp = PlayerPrefs.GetString(PREF_REWARD_AD_TIMESTAMP);
		oneFreeTimestamp = PlayerPrefs.GetString(PREF_Get_ONE_FREE_TIMESTAMP);
		newGameCount = PlayerPrefs.GetInt(PREF_NEW_GAME_COUNT);

		highscore1 = PlayerPrefs.GetInt(PREF_HIGHSCORE1);
		highscore2 = PlayerPrefs.GetInt(PREF_HIGHSCORE2);
		highscore3 = PlayerPrefs.GetInt(PREF_HIGHSCORE3);

		currentCoins = PlayerPrefs.GetInt(PREF_COIN_AMOUNT);

		powerupRocketCount = PlayerPrefs.GetInt(PREF_POWERUP_ROCKET_AMOUNT);
		powerupShieldCount = PlayerPrefs.GetInt(PREF_POWERUP_SHIELD_AMOUNT);
		powerupLifeCount = PlayerPrefs.GetInt(PREF_POWERUP_LIFE_AMOUNT);
        
        tutorialFinished = PlayerPrefs.GetInt(PREF_SHOW_TUTORIAL);

		// Runs after the regular reads, so older "Score" and "ScoreCoins" values replace
		// highscore1 and currentCoins.
		MigrateDataFromBoba();

		ElsatorLog.Log("DESERIALIZE highscore1 : " + highscore1);
		ElsatorLog.Log("DESERIALIZE highscore2 : " + highscore2);
		ElsatorLog.Log("DESERIALIZE highscore3 : " + highscore3);
		ElsatorLog.Log("DESERIALIZE currenCoins : " + currentCoins);
        ElsatorLog.Log("DESERIALIZE New game Count : " + newGameCount);
	}

	/// <summary>
	/// Changes nothing unless both older keys exist.
	/// </summary>
	private static void MigrateDataFromBoba()
	{
		if(PlayerPrefs.HasKey("Score") && PlayerPrefs.HasKey("ScoreCoins"))
		{
			highscore1 = PlayerPrefs.GetInt("Score");
			currentCoins = PlayerPrefs.GetInt("ScoreCoins");
		}
	}

	#endregion
}
