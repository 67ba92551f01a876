/*
 * Offers a revive by watching a video, with a countdown that closes the popup when it runs out.
 * Init takes the revive and close actions from its parameters and starts the countdown. Clicking
 * the ads button stops the countdown and plays the video. A video error, the close button and the
 * end of the countdown all go through OnCloseClick, which runs the close action and pops.
 */
using UnityEngine;
using UnityEngine.UI;
using RalraLia;
using RalraLia.UI;
using System;
using System.Collections;

namespace LooperCar
{
    public class PopupRevive : PopupBase
    {
        [SerializeField] private Button AdsButton;
        [SerializeField] private Button CloseButton;

        [Range(1f, 20f)]
        [SerializeField] private float AdsCountdownTime = 12f;

        private Action mAdsCallback = null;
        private Action mCloseCallback = null;

        private IEnumerator mCountdownThread;

        private void Awake()
        {
            AdsButton.onClick.AddListener(OnAdsClick);
            // The ads button starts hidden; Init shows it when a video is available.
            AdsButton.gameObject.SetActive(false);

            CloseButton.onClick.AddListener(OnCloseClick);
        }

        public override void Init(object[] initParams)
        {
            // initParams[0] is the revive action and initParams[1] the close action; either may be
            // null, but a value of any other type throws on the cast.
            mAdsCallback = (Action)initParams[0];
            mCloseCallback = (Action)initParams[1];
            AdsButton.gameObject.SetActive(DUAdsManager.instance.IsVideoAvaiable());

            ///Start Countdown
            mCountdownThread = CRAdsCountdown(AdsCountdownTime);
            // The enumerator is kept so that OnAdsClick can stop this exact coroutine.
            StartCoroutine(mCountdownThread);
        }


        private void OnAdsClick()
        {
            // Stopping the countdown first keeps it from closing the popup while the video plays.
            if (mCountdownThread != null)
            {
                StopCoroutine(mCountdownThread);
                mCountdownThread = null;
            }

            SingletonMono<AdsManager>.instance.ShowVideo((error) => {
                if (error == AdsManager.AdsVideoEndError.None) {
                    if (mAdsCallback != null) {
                        mAdsCallback();
                        // Revives only after a video ends with no error; any other result
                        // closes as if declined.
                        Pop(true);
                    }
                    else {
                        Pop(true);
                    }
                } else {
                    OnCloseClick();
                }
            });

           
        }

        private void OnCloseClick()
        {
            if (mCloseCallback != null)
            {
                mCloseCallback();
            }
            Pop(true);
        }

        private IEnumerator CRAdsCountdown(float maxTime)
        {
            float remainTime = maxTime;

            while (remainTime > 0f)
            {
                remainTime -= Time.deltaTime;

                // The fill drains from 1 to 0; halfway through a 12 s countdown it is 0.5. Because
                // it uses deltaTime, it follows Time.timeScale.
                AdsButton.image.fillAmount = Mathf.Clamp01(remainTime / maxTime);
                yield return null;
            }

            // Cleared before closing so a later ads click finds no countdown to stop.
            mCountdownThread = null;
            OnCloseClick();
        }

    }
}
