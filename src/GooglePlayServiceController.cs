/*
 * Static helpers for Google Play Games: ActivateGooglePlayServices configures, activates and signs
 * in the Play Games platform, and ShowGooglePlayLeaderboard opens the leaderboard only when
 * Social.localUser is authenticated.
 */
using UnityEngine;

public class GooglePlayServiceController  {

	public GooglePlayServiceController(){
	}

	public static void ActivateGooglePlayServices(){
		// Setup runs only when StatusController.CheckGooglePlayServices() returns false.
		if (!StatusController.CheckGooglePlayServices())
		{
			GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
			GooglePlayGames.PlayGamesPlatform.InitializeInstance (config);
			GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
			// Activate makes Play Games the Social.Active platform, so the Social.localUser call
			// below goes through it; the callback only logs the sign-in result.
			GooglePlayGames.PlayGamesPlatform.Activate();

				Social.localUser.Authenticate((bool success) => 
				{
					if(success)
					{
						Debug.Log("ELSATOR-LOG: User Authenticated");
					}else
					{
						Debug.Log("ELSATOR-LOG: User NOT Authenticated");
					}
				});
		}
	}

	public static void ShowGooglePlayLeaderboard(){
		Debug.Log("ELSATOR-LOG: Try to Show Leaderboard...");
		if (Social.localUser.authenticated)
		{
			GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
			Debug.Log("ELSATOR-LOG: User Authenticated...: " + Social.localUser.authenticated);
		}else
		{
			Debug.Log("ELSATOR-LOG: Not Authenticated...: " + Social.localUser.authenticated);
		}
	} 
}
