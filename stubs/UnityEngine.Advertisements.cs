// Stand-in for the Unity Ads service (namespace UnityEngine.Advertisements): no ads are served here.
// An ad is always ready; showing one prints its placement and answers that it was watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId = null)
		{
			return true;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Console.WriteLine("Ad shown: " + placementId);
			options.resultCallback(ShowResult.Finished);
		}
	}
}
