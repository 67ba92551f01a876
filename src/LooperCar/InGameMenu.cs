/*
 * Runs the in-game HUD: the level label, a played-car counter with a pop animation, the pause
 * button and a timed win-check overlay. Init must run once to hook the pause button and the
 * GameManager events. Restart and level load refresh the labels; each played car animates the icon
 * and, once the count reaches the target, starts the win-check countdown. The countdown coroutine
 * drains the WinCheck fill and hides the overlay when time runs out, while OnEnable resets the
 * overlays each time the HUD is shown.
 */
using RalraLia;
using RalraLia.UI;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

namespace LooperCar
{
    public class InGameMenu : ManualSingletonUI<InGameMenu>
    {
        public Text LevelText;
        public Button PauseButton;
        public Text PlayedCarText;
        public Image CarImage;

        public Image WinCheck;
        public Text WinCheckText;
        public GameObject FullScreenFlash;
        public GameObject CrackFlash;

        private static Color sSkyboxTopColor = new Color(0.0f, 0.0f, 0.0f);
        private static Color sSkyboxBotColor = new Color(0.0f, 0.22352941f, 0.3019608f);
        private static float sSkyboxBias = 0.384f;



        public void Init()
        {
            // Init adds listeners and event handlers without removing earlier ones, so calling it
            // more than once would stack them.
            PauseButton.onClick.AddListener(() =>
            {
                ManualSingletonMono<MenuManager>.instance.ShowMenu("MainMenu");
            });

            ManualSingletonMono<GameManager>.instance.EventOnRestarted += UpdateLevelUI;
            ManualSingletonMono<GameManager>.instance.EventLoadedLevel += UpdateLevelUI;

            ManualSingletonMono<GameManager>.instance.EventPlayedCar += () =>
            {
                //Animation pop
                CarImage.transform.DOKill();
                // DOKill stops a pop that is still running and the scale is reset to 1, so rapid
                // plays don't compound; the pop grows to 1.3 in 0.15 s, then settles back to 1 in
                // 0.3 s.
                CarImage.transform.localScale = Vector3.one;
                CarImage.transform.DOScale(1.3f, 0.15f).OnComplete(() =>
                {
                    CarImage.transform.DOScale(1.0f, 0.3f);
                });

                PlayedCarText.text = $"{ManualSingletonMono<GameManager>.instance.PlayedCar}/{ManualSingletonMono<GameManager>.instance.TotalNeedPlayCar}";
                

                // Reaching the target, such as 5/5, starts the win-check, and a count past the
                // target also qualifies.
                if (ManualSingletonMono<GameManager>.instance.PlayedCar >= ManualSingletonMono<GameManager>.instance.TotalNeedPlayCar)
                {
                    StartCooldownWincheck();
                }
            };


            WinCheck.gameObject.SetActive(false);
            FullScreenFlash.SetActive(false);
            CrackFlash.SetActive(false);
        }


        void OnEnable()
        {
            WinCheck.gameObject.SetActive(false);
            FullScreenFlash.SetActive(false);
            PauseButton.gameObject.SetActive(true);

            Camera.main.transform.rotation = Quaternion.Euler(60.0f, 45.0f, 0.0f);
        }

        private void StartCooldownWincheck()
        {
            PauseButton.gameObject.SetActive(false);
            WinCheck.gameObject.SetActive(true);
            FullScreenFlash.SetActive(true);
            StartCoroutine(CRWincheckCooldown(GameManager.sWinCheckDuration));
        }

        IEnumerator CRWincheckCooldown(float totalTime)
        {
            PauseButton.gameObject.SetActive(false);
            float timer = totalTime;

            while (true)
            {
                if (ManualSingletonMono<GameManager>.instance.IsPause()) {
                    yield return null;
                }

                // Each pass waits 0.1 s and subtracts 0.1, so with a totalTime of 3 the first
                // update shows fill 2.9/3 and text 2.9; the overlay hides once the timer drops
                // below zero.
                yield return new WaitForSeconds(0.1f);
                timer -= 0.1f;

                if (timer < 0f)
                {
                    WinCheck.gameObject.SetActive(false);
                    FullScreenFlash.SetActive(false);
                    yield break;
                } else
                {
                    WinCheck.fillAmount = timer / totalTime;
                    WinCheckText.text = timer.ToString("0.0");
                }
            }
        }

        private void UpdateLevelUI()
        {
            // CurrentLevel is zero-based, so 0 is shown as LEVEL 1.
            LevelText.text = $"LEVEL {ManualSingletonMono<GameManager>.instance.CurrentLevel + 1}";
            PlayedCarText.text = $"{ManualSingletonMono<GameManager>.instance.PlayedCar}/{ManualSingletonMono<GameManager>.instance.TotalNeedPlayCar}";
            // Pause is offered only while GameManager reports it is ready to play.
            PauseButton.gameObject.SetActive(ManualSingletonMono<GameManager>.instance.IsReady2Play());
        }
    }
}
