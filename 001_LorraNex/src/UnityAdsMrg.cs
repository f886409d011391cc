using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsMrg : MonoBehaviour
{
    public static UnityAdsMrg Instance;

    [SerializeField]
    bool testMode = false;
    [SerializeField]
    string androidGameId = "YOUR_ANDROID_GAME_ID";
    [SerializeField]
    string iosGameId = "YOUR_IOS_GAME_ID";

    void Start()
    {
        Instance = this;
        string gameId = null;
        #if UNITY_IOS
        gameId = iosGameId;
        #else
        gameId = androidGameId;
        #endif

        // Initialization is skipped on platforms that do not support ads.
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(gameId, testMode);
            Debug.Log("init ads");
        }
    }

    public bool ShowAdsReward()
    {
        Debug.Log("ShowAds call");
        // Returning true means the video was started, not that it was watched to the end.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);

            // This flag lets HandleShowResult count only rewarded views, not ads started by
            // ShowAds.
            DataManager.Instance.ViewingVideoReward = true;
            Debug.Log("open ads");
        }
        else
        {
            ResoureManager.Instance.ShowMsgTextFLy("No video show in this time!", LorraNex.AchievementsScreen.Instance.transform, -1);
            return false;
        }

        return true;
    }

    public void ShowAds()
    {
        // Any nonzero Chest3 suppresses these ads entirely.
        if (DataManager.Instance.User.Base.Chest3 != 0)
        {
            Debug.Log("ShowAds remove");
            return;
        }

        
            Debug.Log("ShowAds call");
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(null, options);
            Debug.Log("open ads");
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                int videoView = 0;
                if (DataManager.Instance.ViewingVideoReward)
                {
                    // The counter is stored in PlayerPrefs per nickname on this device. For
                    // nickname "abc" the key is "abcVideoads". A missing key starts at 0, so the
                    // first finished view stores 1.
                    if (PlayerPrefs.HasKey(DataManager.Instance.User.Base.NickName + "Videoads"))
                    {
                        videoView = PlayerPrefs.GetInt(DataManager.Instance.User.Base.NickName + "Videoads");
                    }
                    videoView++;
                    PlayerPrefs.SetInt(DataManager.Instance.User.Base.NickName + "Videoads", videoView);

                    if (LorraNex.AchievementsScreen.Instance)
                    {
                        LorraNex.AchievementsScreen.Instance.Refresh();
                    }
                }
                DataManager.Instance.ViewingVideoReward = false;

                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                DataManager.Instance.ViewingVideoReward = false;
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                DataManager.Instance.ViewingVideoReward = false;
                break;
        }
    }
}
