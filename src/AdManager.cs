/*
 * Shows either a Unity Ads video or a fallback ad GameObject, picked at random, and runs a stored
 * callback once the ad is over. The caller passes the callback to showRandomAd, and both Close and
 * HandleShowResult invoke it, so the caller continues the same way whichever ad was shown and
 * however the video ended.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
    public delegate void Callback();
    /// <summary>
    /// Set by each showRandomAd call, so a later call replaces an earlier one.
    /// </summary>
    Callback callback;
    public GameObject elsatorAd;

    public void showRandomAd(string placementId, Callback callback)
    {
        //Store callback
        this.callback = callback;

        //Generate a Random that decides the Ad
        int random = Random.Range(0, 2);
        // Integer Random.Range excludes the upper bound, so random is 0 or 1; if the placement is
        // not ready, the fallback ad is shown even on 0.
        if (random == 0 && Advertisement.IsReady(placementId))
        {
            ElsatorLog.Log("Show Unity Ad");
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            Advertisement.Show(placementId, options);
        }
        else
        {
            ElsatorLog.Log("Show Elsator Ad");
            elsatorAd.SetActive(true);
        }

    }

    public void OpenGooglePlayStore()
    {
        Application.OpenURL("market://details?id=com.Elsator.Bakery2048");
    }

    /// <summary>
    /// Hides the fallback ad and resumes the caller.
    /// </summary>
    public void Close()
    {
        elsatorAd.SetActive(false);
        callback();
    }

    private void HandleShowResult(ShowResult result)
    {
        // Each result runs the callback, so the game goes on even if the video failed.
        switch (result)
        {
            case ShowResult.Finished:

                callback();

                Debug.Log("ELSATOR-LOG: Video completed");
                break;
            case ShowResult.Skipped:

                callback();

                Debug.LogWarning("ELSATOR-LOG: Video was skipped");
                break;
            case ShowResult.Failed:

                callback();

                Debug.LogError("ELSATOR-LOG: Video failed to show");
                break;
        }
    }
}
