// Stand-in for the Google Play Games plug-in (namespace GooglePlayGames): there is no Google Play here.
// Activating it does nothing more; the leaderboard call prints the board it would open.
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;

		public static PlayGamesPlatform Instance { get; private set; }

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
		{
			Instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			return Instance;
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			Debug.Log("Leaderboard shown: " + leaderboardId);
		}
	}
}
