/*
 * Drives the car-selection screen shown over the car scroller. Start wires the back, choose and
 * unlock buttons. OnEnable lifts the main camera and the scroller 100 units and limits the camera
 * to the scroller layer, and OnDisable reverses each change, so the two must stay paired. Update
 * reads the scroller's current index every frame, swaps between the choose and unlock buttons, and
 * fills the unlock label from that car's price type. Car ownership lives in CarCollection; this
 * menu reads it and reports choices and ad views back to it.
 */
using RalraLia;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using RalraLia.UI;

namespace LooperCar
{

    public class CarCollectionMenu : ManualSingletonUI<CarCollectionMenu>
    {
        public Button BackButton;
        public Button ChooseButton;
        public Button UnlockButton;
        public Text UnlockText;
        public Image DiamondImage;

        private static Color sSkyboxTopColor = new Color(0.0f, 0.0f, 0.0f);
        private static Color sSkyboxBotColor = new Color(0.0f, 0.16862746f, 0.3882353f);
        private static float sSkyboxBias = 0.5f;
        
        private void Start()
        {
            BackButton.onClick.AddListener(() =>
            {
                // Back hides the scroller but leaves the stored car index untouched, so the car in
                // use does not change.
                ManualSingletonMono<GameManager>.instance.CarScroller.gameObject.SetActive(false);
                ManualSingletonMono<MenuManager>.instance.ShowMenu("MainMenu");
            });

            ChooseButton.onClick.AddListener(() =>
            {
                // The old index is read before it is overwritten so that Restart runs only when
                // the pick changed; choosing car 2 while car 2 is current skips it.
                var index = ManualSingletonMono<CarCollection>.instance.CurrentCarIndex;
                var newIndex = ManualSingletonMono<GameManager>.instance.CarScroller.CurrentIndex;

                ManualSingletonMono<CarCollection>.instance.CurrentCarIndex = newIndex;

                ManualSingletonMono<GameManager>.instance.CarScroller.gameObject.SetActive(false);
                if (index != newIndex)
                {
                    ManualSingletonMono<GameManager>.instance.Restart();
                }
                ManualSingletonMono<MenuManager>.instance.ShowMenu("MainMenu");
                
            });

            UnlockButton.onClick.AddListener(()=> {
                var index = ManualSingletonMono<GameManager>.instance.CarScroller.CurrentIndex;

                var carConfig = ManualSingletonMono<CarCollection>.instance.GetCarConfig(index);

                // Only ad-priced cars unlock from this button; for level- or coin-priced cars a
                // click does nothing here.
                if (carConfig.PriceType == CarPriceType.Ads) {
                    // The view counts only when the video ends with no error, and index is
                    // captured at click time, so scrolling during the video does not change which
                    // car gets the credit.
                    SingletonMono<AdsManager>.instance.ShowVideo((error) => {
                        if (error == AdsManager.AdsVideoEndError.None) {
                            ManualSingletonMono<CarCollection>.instance.ViewAdsToUnlock(index);
                        }
                    });
                }
            });
        }

       
        void OnEnable()
        {
            // A culling mask of 1 shifted by the layer index renders only the scroller layer;
            // OnDisable sets -1 to render every layer again.
            Camera.main.transform.rotation = Quaternion.Euler(60.0f, 0.0f, 0.0f);
            Camera.main.cullingMask = 1 << LayerMask.NameToLayer("CharacterScroller");

            // The same +100 on Y is applied to both camera and scroller, which keeps their
            // relative placement; OnDisable subtracts exactly this amount.
            Camera.main.transform.position = Camera.main.transform.position + new Vector3(0.0f, 100.0f, 0.0f);
            ManualSingletonMono<GameManager>.instance.CarScroller.transform.position = ManualSingletonMono<GameManager>.instance.CarScroller.transform.position + new Vector3(0.0f, 100.0f, 0.0f);

        }

        void OnDisable()
        {
            // Camera.main is null when no main camera exists, and then nothing is moved back.
            if (Camera.main != null) {
                Camera.main.transform.rotation = Quaternion.Euler(60.0f, 45.0f, 0.0f);
                Camera.main.cullingMask = -1;

                Camera.main.transform.position = Camera.main.transform.position - new Vector3(0.0f, 100.0f, 0.0f);
                ManualSingletonMono<GameManager>.instance.CarScroller.transform.position = ManualSingletonMono<GameManager>.instance.CarScroller.transform.position - new Vector3(0.0f, 100.0f, 0.0f);
            }
        }

        private void Update()
        {
            var index = ManualSingletonMono<GameManager>.instance.CarScroller.CurrentIndex;
            // Exactly one of unlock and choose is shown, depending on whether the car under the
            // scroller is owned.
            UnlockButton.gameObject.SetActive(!ManualSingletonMono<CarCollection>.instance.IsUnlocked(index));
            ChooseButton.gameObject.SetActive(ManualSingletonMono<CarCollection>.instance.IsUnlocked(index));

            if (!ManualSingletonMono<CarCollection>.instance.IsUnlocked(index)) {
                var carConfig = ManualSingletonMono<CarCollection>.instance.GetCarConfig(index);

                if (carConfig.PriceType == CarPriceType.Ads) {
                    // Example: a price of 3 with 1 ad watched reads VIEW ADS 1/3 TO UNLOCK!.
                    UnlockText.text = $"VIEW ADS {ManualSingletonMono<CarCollection>.instance.GetViewedAds(index)}/{carConfig.Price} TO UNLOCK!";
                    
                    UnlockText.fontSize = 60;
                    UnlockText.rectTransform.anchoredPosition = Vector2.zero;
                    DiamondImage.gameObject.SetActive(false);
                } else if (carConfig.PriceType == CarPriceType.Level) {
                    UnlockText.text = $"REACH LV {carConfig.Price}";

                    UnlockText.fontSize = 60;
                    UnlockText.rectTransform.anchoredPosition = Vector2.zero;
                    DiamondImage.gameObject.SetActive(false);
                } else if (carConfig.PriceType == CarPriceType.Coin) {

                    // Coin prices show only the number, in larger text shifted 30 left to leave
                    // room for the diamond icon beside it.
                    UnlockText.text = $"{carConfig.Price}";

                    UnlockText.fontSize = 90;
                    UnlockText.rectTransform.anchoredPosition = new Vector2(-30f, 0.0f);
                    DiamondImage.gameObject.SetActive(true);
                }
            }
        }
    }
}
