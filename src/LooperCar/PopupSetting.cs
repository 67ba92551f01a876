/*
 * Settings popup that toggles sound and vibration with on/off icons. Awake wires the buttons once,
 * Init refreshes the icons each time the popup opens, and each toggle refreshes them again and
 * plays a sample of the new setting.
 */
using UnityEngine;
using UnityEngine.UI;
using RalraLia;
using RalraLia.UI;


namespace LooperCar
{
    public class PopupSetting : PopupBase
    {
        [SerializeField] private Sprite OnSprite;
        [SerializeField] private Sprite OffSprite;
        [SerializeField] private Button SoundButton;
        [SerializeField] private Button VibrationButton;

        [SerializeField] private Button CloseButton;
        private bool VibrationStatus = true;

        private void Awake()
        {
            SoundButton.onClick.AddListener(() =>
            {
                // Music and SFX both take the inverse of the SFX state, so one press brings them
                // back into step even if they differed; the icon also follows the SFX state.
                var state = ManualSingletonMono<SoundManager>.instance.SFXState;

                ManualSingletonMono<SoundManager>.instance.SetMusicState(!state);
                ManualSingletonMono<SoundManager>.instance.SetSFXState(!state);
                UpdateUI();

                // Music is played after the change so the new sound state takes effect at once.
                ManualSingletonMono<SoundManager>.instance.PlayMusic(SoundManager.SOUND_MUSIC.BACKGROUND);
            });

            VibrationButton.onClick.AddListener(() =>
            {

                var state = ManualSingletonMono<GameManager>.instance.Vibration;

                ManualSingletonMono<GameManager>.instance.Vibration = !state;
                UpdateUI();

                ManualSingletonMono<GameManager>.instance.PlayVibration(MoreMountains.NiceVibrations.HapticTypes.LightImpact);

            });

            CloseButton.onClick.AddListener(() =>
            {
                Pop(true);
            });

        }

        public override void Init(object[] initParams)
        {
            base.Init(initParams);
            // The icons are refreshed on every open, since the settings may have changed while the
            // popup was closed.
            UpdateUI();
        }

        private void UpdateUI()
        {
            SoundButton.image.sprite = ManualSingletonMono<SoundManager>.instance.SFXState ? OnSprite : OffSprite;
            VibrationButton.image.sprite = ManualSingletonMono<GameManager>.instance.Vibration ? OnSprite : OffSprite;
        }
    }
}
