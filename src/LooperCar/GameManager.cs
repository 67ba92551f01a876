using System.Collections;
using MoreMountains.NiceVibrations;
using RalraLia;
using RalraLia.UI;
using UnityEngine;

namespace LooperCar
{
    /// <summary>
    /// Sets the game going and runs its levels: a tap plays a car, two cars too close together crash,
    /// and the last car of a level leads, after the win check, to the next level.
    /// </summary>
    public class GameManager : ManualSingletonMono<GameManager>
    {
        public static int sTotalLevel = 10;
        public static float sWinCheckDuration = 3f;

        public CharacterScroller CarScroller;

        /// <summary>
        /// A car played sooner than this after the one before crashes.
        /// </summary>
        [SerializeField] private float CarInterval = 0.5f;

        public event System.Action EventLoadedLevel;
        public event System.Action EventOnRestarted;
        public event System.Action EventPlayedCar;
        public event System.Action EventOnLevelUp;

        /// <summary>
        /// Zero-based.
        /// </summary>
        public int CurrentLevel { get; private set; }
        public int PlayedCar { get; private set; }
        public int TotalNeedPlayCar { get; private set; }
        public bool Vibration { get; set; } = true;

        private int mUnlockedLevel = 0;
        private float mLastPlayTime = float.NegativeInfinity;
        private bool mIsCrashed = false;
        private IEnumerator mWinCheckCoroutine;

        private void Start()
        {
            CarScroller.Init(ManualSingletonMono<CarCollection>.instance.Cars.ConvertAll(car => car.Path));
            ManualSingletonMono<MainMenu>.instance.Init();
            ManualSingletonMono<InGameMenu>.instance.Init();
            ManualSingletonMono<SoundManager>.instance.PlayMusic(SoundManager.SOUND_MUSIC.BACKGROUND);
            LoadLevel(0);
            ManualSingletonMono<MenuManager>.instance.ShowMenu("MainMenu");
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0) && IsReady2Play() && !IsPause())
            {
                PlayCar();
            }
        }

        /// <summary>
        /// Loads that level afresh, or goes on with the level in progress for -1.
        /// </summary>
        public void PlayLevel(int level)
        {
            if (level >= 0)
            {
                LoadLevel(level);
            }
            ManualSingletonMono<MenuManager>.instance.ShowMenu("InGameMenu");
        }

        public void Restart()
        {
            if (mWinCheckCoroutine != null)
            {
                StopCoroutine(mWinCheckCoroutine);
                mWinCheckCoroutine = null;
            }
            Revive();
            PlayedCar = 0;
            if (EventOnRestarted != null)
                EventOnRestarted();
        }

        public bool IsUnlockedLevel(int level)
        {
            return level <= mUnlockedLevel;
        }

        public void UnlockAllLevel()
        {
            mUnlockedLevel = sTotalLevel - 1;
        }

        public bool IsReady2Play()
        {
            return PlayedCar < TotalNeedPlayCar && !mIsCrashed;
        }

        public bool IsPause()
        {
            return mIsCrashed || !ManualSingletonMono<InGameMenu>.instance.gameObject.activeInHierarchy;
        }

        public void PlayVibration(HapticTypes type)
        {
            if (Vibration)
                MMVibrationManager.Haptic(type);
        }

        private void LoadLevel(int level)
        {
            CurrentLevel = level;
            TotalNeedPlayCar = level + 3;
            PlayedCar = 0;
            if (EventLoadedLevel != null)
                EventLoadedLevel();
        }

        private void PlayCar()
        {
            if (Time.time - mLastPlayTime < CarInterval)
            {
                mIsCrashed = true;
                ManualSingletonMono<InGameMenu>.instance.CrackFlash.SetActive(true);
                ManualSingletonMono<PopupManager>.instance.Push("PopupRevive", (System.Action)Revive, (System.Action)Restart);
                return;
            }
            mLastPlayTime = Time.time;
            PlayedCar++;
            if (EventPlayedCar != null)
                EventPlayedCar();
            if (PlayedCar >= TotalNeedPlayCar)
            {
                mWinCheckCoroutine = CRWinCheck();
                StartCoroutine(mWinCheckCoroutine);
            }
        }

        private void Revive()
        {
            mIsCrashed = false;
            ManualSingletonMono<InGameMenu>.instance.CrackFlash.SetActive(false);
        }

        /// <summary>
        /// Wins the level once the win check is over: unlocks the next level (the last one replays),
        /// shows an interstitial when one is ready and loads the next level.
        /// </summary>
        private IEnumerator CRWinCheck()
        {
            yield return new WaitForSeconds(sWinCheckDuration);
            mWinCheckCoroutine = null;

            int nextLevel = System.Math.Min(CurrentLevel + 1, sTotalLevel - 1);
            mUnlockedLevel = System.Math.Max(mUnlockedLevel, nextLevel);
            if (EventOnLevelUp != null)
                EventOnLevelUp();
            if (DUAdsManager.instance.IsInterstitialAvaiable())
                DUAdsManager.instance.ShowInterstitial();
            LoadLevel(nextLevel);
        }
    }
}
