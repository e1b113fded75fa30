/*
 * Keeps a rewarded-video button disabled, showing a minutes:seconds countdown, until
 * getRewardAdMinutes have passed since the stored reward timestamp; then it enables the button as
 * "WATCH AD". The check runs every second through InvokeRepeating and also on OnVideoRewardAction.
 * showAd plays the placement's video when it is ready, and only a finished video calls
 * PlayerAdReward.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UnityAdsButton : MonoBehaviour
{
    Button adButton;
    Text adText;

    public string placementId = "rewardedVideo";

    /// <summary>
    /// Set while the button is enabled, so the first locked tick after a reward shows whole
    /// minutes.
    /// </summary>
    bool firstSecond;

    void OnEnable()
    {
        StatusController.OnVideoRewardAction += OnVideoRewardAction;
    }

    void OnDisable()
    {
        StatusController.OnVideoRewardAction -= OnVideoRewardAction;
    }

    void OnVideoRewardAction()
    {
        updateAdButton();
    }

    // Get the Ad Button component and its text
    public void Awake()
    {
        adButton = GetComponent<Button>();
        adText = (Text)adButton.GetComponentInChildren(typeof(Text));
    }

    public void Start()
    {
        InvokeRepeating("updateAdButton", 0.0f, 1.0f);

    }

    private void updateAdButton()
    {
        System.DateTime currentTimestamp = System.DateTime.Now;
        System.DateTime adTimestamp;
        // If parsing fails, adTimestamp stays DateTime.MinValue, so the gap spans many days and
        // the button is enabled.
        System.DateTime.TryParse(StatusController.getRewardAdTimestamp(), out adTimestamp);

        // These are TimeSpan components, not totals: a gap of 1 day and 2 minutes gives minutes =
        // 2. For this reason days and hours are checked separately below.
        long seconds = (currentTimestamp - adTimestamp).Seconds;
        long minutes = (currentTimestamp - adTimestamp).Minutes;
        long hours = (currentTimestamp - adTimestamp).Hours;
        long days = (currentTimestamp - adTimestamp).Days;

        Debug.Log("currentTimestamp: " + currentTimestamp);
        Debug.Log("currentTimestamp: " + adTimestamp);

        Debug.Log(string.Empty + days + ":" + hours + ":" + minutes);

        int unityAdMinutes = StatusController.getRewardAdMinutes();
        if (days > 0 || hours > 0 || minutes >= unityAdMinutes)
        {
            //UnityAds can be showed
            adButton.interactable = true;
            adText.text = "WATCH AD";
            firstSecond = true;
        }
        else
        {
            adButton.interactable = false;
            //UnityAds cannot be showed
            string secondsTime = (60L - seconds) == 60 ? "00" : (60L - seconds).ToString();
            string minutesTime;
            if (firstSecond)
            {
                firstSecond = false;
                // Right after locking, the full remaining minutes are shown without subtracting
                // the partial minute.
                minutesTime = (unityAdMinutes - minutes).ToString();

            }
            else
            {
                minutesTime = (unityAdMinutes - minutes - (seconds == 0 ? 0 : 1)).ToString();
            }

            adText.text = minutesTime + ":" + secondsTime;
        }

    }
    public void showAd()
    {
        if (Advertisement.IsReady(placementId))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            Advertisement.Show(placementId, options);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            // Only a finished video rewards the player; skipped and failed ones just log.
            case ShowResult.Finished:
                Debug.Log("ELSATOR-LOG: Video completed - Offer a reward to the player");
                StatusController.PlayerAdReward();
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("ELSATOR-LOG: Video was skipped - Do NOT reward the player");
                break;
            case ShowResult.Failed:
                Debug.LogError("ELSATOR-LOG: Video failed to show");
                break;
        }
    }
}
