/*
 * Wraps one rewarded video ad and one interstitial ad from the DAP types behind a singleton. Init
 * builds both ads, wires their callbacks to the private handlers below, starts loading each, and
 * then makes a static Android call on the UI thread. PlayRewardVideo stores the caller's callback
 * only when a video is playable. OnAdEnd later turns the view result into an AdsVideoEndError,
 * clears the callback and loads the next video, so a stored callback means a video is in progress.
 * Each time the video becomes playable, its state is forwarded to AdsManager.instance.
 */
using DAP;
using RalraLia;

public class DUAdsManager : RalraLia.Singleton<DUAdsManager>
{
    public DUAdsManager() { }

    /// <summary>
    /// Passed to the VideoAd and InterstitialAd constructors; both are static, so every instance
    /// uses the same values.
    /// </summary>
    static int VIDEO_PID = 0;
    static int INTERSTITIAL_PID = 0;
    VideoAd mVideoAd;
    /// <summary>
    /// Result callback for the video now playing; it is set only in PlayRewardVideo and cleared in
    /// OnAdEnd after it is invoked.
    /// </summary>
    System.Action<AdsManager.AdsVideoEndError> OnAdsVideoEnd;
    InterstitialAd mInterstitialAd;
    public void Init()
    {
        InitRewardedVideo();
        InitInterstitial();
        UnityEngine.AndroidJavaClass unityPlayer = new UnityEngine.AndroidJavaClass("com.unity3d.player.UnityPlayer");
        UnityEngine.AndroidJavaObject currentActivity = unityPlayer.GetStatic<UnityEngine.AndroidJavaObject>("currentActivity");
        // The static network call is posted through runOnUiThread, so it runs on the Android UI
        // thread rather than Unity's thread.
        currentActivity.Call("runOnUiThread", new UnityEngine.AndroidJavaRunnable(() =>
        {
            UnityEngine.AndroidJavaClass duAdNetwork = new UnityEngine.AndroidJavaClass("com.duapps.ad.base.DuAdNetwork");
            duAdNetwork.CallStatic("setAdmobTestDeviceId", new object[] { "YOUR_ADMOB_TEST_DEVICE_ID" });
        }));
    }
    void InitRewardedVideo()
    {
        mVideoAd = new VideoAd(VIDEO_PID);
        // Handlers are assigned before RequestVideo starts the load, so events from that load
        // reach them.
        mVideoAd.VideoAdEnd = OnAdEnd;
        mVideoAd.VideoAdError = OnAdError;
        mVideoAd.VideoAdPlayable = OnAdPlayable;
        mVideoAd.VideoAdStart = OnAdStart;
        RequestVideo();
    }
    public void RequestVideo()
    {
        mVideoAd.LoadAd();
        UnityEngine.Debug.LogError("DUADS: Load Ad");
    }
    public bool PlayRewardVideo(System.Action<AdsManager.AdsVideoEndError> callback)
    {
        if(mVideoAd == null)
        {
            return false;
        }
        if (mVideoAd.IsAdPlayable())
        {
            OnAdsVideoEnd = callback;
            mVideoAd.PlayAdVideo();
            return true;
        }
        else
        {
            // No playable video: start a new load and report UserCancel at once, so a non-null
            // callback still gets a result even though nothing plays.
            RequestVideo();
            if (callback != null)
                callback(AdsManager.AdsVideoEndError.UserCancel);
            return false;
        }
    }
    public bool IsVideoAvaiable()
    {
        return mVideoAd.IsAdPlayable();
    }
    public bool IsWatchingVideoAds()
    {
        // True from a successful PlayRewardVideo until OnAdEnd runs, and during that time it is
        // the only stored callback.
        return OnAdsVideoEnd != null;
    }

    void InitInterstitial()
    {
        mInterstitialAd = new InterstitialAd(INTERSTITIAL_PID);
        mInterstitialAd.InterstitialAdReceive = OnInterstitialAdReceive;
        mInterstitialAd.InterstitialAdPresent = OnInterstitialAdPresent;
        mInterstitialAd.InterstitialAdClicked = OnInterstitialAdClicked;
        mInterstitialAd.InterstitialAdDismissed = OnInterstitialAdDismissed;
        mInterstitialAd.InterstitialAdError = OnInterstitialAdError;
        RequestInterstitial();
    }
    public bool ShowInterstitial()
    {
        if(mInterstitialAd == null)
        {
            return false;
        }
        mInterstitialAd.ShowAd();
        UnityEngine.Debug.LogError("ShowInterstitial");
        RequestInterstitial();
        return true;
    }
    public bool IsInterstitialAvaiable()
    {
        if(mInterstitialAd == null)
        {
            return false;
        }
        return mInterstitialAd.IsReadyToShow();
    }
    public void RequestInterstitial()
    {
        if(mInterstitialAd == null)
        {
            return;
        }
        mInterstitialAd.LoadAd();
        UnityEngine.Debug.LogError("LoadAd Interstitial");
    }

    #region video function

    void OnAdEnd(bool isSuccessfulView, bool isCallToActionClicked)
    {
        if (OnAdsVideoEnd != null)
        {
            // A successful view maps to None and anything else to UserCancel; the call-to-action
            // flag is not used.
            OnAdsVideoEnd(isSuccessfulView ? AdsManager.AdsVideoEndError.None : AdsManager.AdsVideoEndError.UserCancel);
            OnAdsVideoEnd = null;
        }
        RequestVideo();
    }
    void OnAdError(int errorCode)
    {
        UnityEngine.Debug.LogError("DUADS: errorCode : " + errorCode);
    }
    void OnAdPlayable()
    {
        // Reads the playable state again from the ad instead of assuming true, then passes it to
        // the shared AdsManager.
        AdsManager.instance.OnAdsAvalable(mVideoAd.IsAdPlayable());
    }
    void OnAdStart()
    {
        UnityEngine.Debug.LogError("DUADS: VideoAdStart");
    }

    #endregion

    #region Interstitial function

    void OnInterstitialAdReceive()
    {
    }
    void OnInterstitialAdPresent()
    {
        UnityEngine.Debug.Log("InterstitialAdPresent");
    }
    void OnInterstitialAdClicked()
    {
        UnityEngine.Debug.Log("InterstitialAdClicked");
    }
    void OnInterstitialAdDismissed()
    {
        UnityEngine.Debug.Log("InterstitialAdDismissed");
    }
    void OnInterstitialAdError(int errorCode)
    {
        UnityEngine.Debug.LogError("InterstitialAdError : " + errorCode);
    }

    #endregion
}
