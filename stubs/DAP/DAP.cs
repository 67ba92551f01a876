// Stand-in for the DAP ad SDK: no real ads exist. A load makes the ad ready at once, and every video
// is watched to its end.
using System;

namespace DAP
{
    public class VideoAd
    {
        public Action<bool, bool> VideoAdEnd;
        public Action<int> VideoAdError;
        public Action VideoAdPlayable;
        public Action VideoAdStart;

        bool mPlayable;

        public VideoAd(int pid)
        {
        }

        public void LoadAd()
        {
            mPlayable = true;
            if (VideoAdPlayable != null)
                VideoAdPlayable();
        }

        public bool IsAdPlayable()
        {
            return mPlayable;
        }

        public void PlayAdVideo()
        {
            mPlayable = false;
            if (VideoAdStart != null)
                VideoAdStart();
            if (VideoAdEnd != null)
                VideoAdEnd(true, false);
        }
    }

    public class InterstitialAd
    {
        public Action InterstitialAdReceive;
        public Action InterstitialAdPresent;
        public Action InterstitialAdClicked;
        public Action InterstitialAdDismissed;
        public Action<int> InterstitialAdError;

        bool mReady;

        public InterstitialAd(int pid)
        {
        }

        public void LoadAd()
        {
            mReady = true;
            if (InterstitialAdReceive != null)
                InterstitialAdReceive();
        }

        public bool IsReadyToShow()
        {
            return mReady;
        }

        /// <summary>
        /// Shows the loaded ad, which the player closes at once; nothing shows when none is loaded.
        /// </summary>
        public void ShowAd()
        {
            if (!mReady)
                return;
            mReady = false;
            if (InterstitialAdPresent != null)
                InterstitialAdPresent();
            if (InterstitialAdDismissed != null)
                InterstitialAdDismissed();
        }
    }
}
