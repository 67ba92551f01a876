/*
 * Runs xUnit scenarios against a Scene harness that plays the game without a device. Each test
 * builds a new Scene, drives it with Click by object name, Tap, Swipe by a distance and Wait in
 * seconds, then asserts on the text dump that Screen() returns. StartLevel and PlayCars cover the
 * common opening: leave the main menu for level 1, then launch cars one second apart. Some tests
 * also read static singletons (GameManager, CarCollection, DUAdsManager, Camera.main) or set a
 * private field by reflection, so the assembly turns off parallel test runs to keep tests from
 * sharing that state.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using LooperCar;
using LooperCar.Example;
using RalraLia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LooperCar.Tests
{
    public class GameTests
    {
        /// <summary>
        /// A fresh Scene opens on the main menu; pressing PlayButton enters the current level,
        /// which on a new game is level 1 with 0/3 cars.
        /// </summary>
        static Scene StartLevel()
        {
            var scene = new Scene();
            scene.Click("PlayButton");
            return scene;
        }

        /// <summary>
        /// The one-second wait after each tap keeps launches apart; two taps with no wait between
        /// them cause a crash.
        /// </summary>
        static void PlayCars(Scene scene, int cars)
        {
            for (int i = 0; i < cars; i++)
            {
                scene.Tap();
                scene.Wait(1);
            }
        }

        [Fact]
        public void StartShowsTheMainMenuWithMusicAndAVideoLoaded()
        {
            // Even before any input, the scene shows the main menu, the music is playing and the
            // ad manager reports a video ready.
            string screen = new Scene().Screen();
            Assert.StartsWith("MainMenu", screen);
            Assert.Contains("PlayButton [button]", screen);
            Assert.Contains("Music playing", screen);
            Assert.True(DUAdsManager.instance.IsVideoAvaiable());
        }

        [Fact]
        public void SpacedTapsPlayTheLevelAndTheWinCheckLeadsToTheNext()
        {
            // Level 1 needs 3 cars and level 2 needs 4. The third car brings up WinCheck, and 3
            // seconds later level 2 loads with its count reset. Winning unlocks level 2, so it can
            // then be picked from the level list.
            Scene scene = StartLevel();
            Assert.Contains("LevelText: LEVEL 1", scene.Screen());
            Assert.Contains("PlayedCarText: 0/3", scene.Screen());
            PlayCars(scene, 2);
            Assert.Contains("PlayedCarText: 2/3", scene.Screen());
            PlayCars(scene, 1);
            Assert.Contains("WinCheck", scene.Screen());
            scene.Wait(3);
            Assert.Contains("LevelText: LEVEL 2", scene.Screen());
            Assert.Contains("PlayedCarText: 0/4", scene.Screen());
            scene.Click("PauseButton");
            scene.Click("SelectLevelButton");
            scene.Click("2");
            Assert.Contains("LevelText: LEVEL 2", scene.Screen());
        }

        [Fact]
        public void TwoQuickTapsCrashAndTheRevivePopupRevivesOrRestarts()
        {
            // The second tap comes with no wait, so it crashes and opens the revive popup.
            // Watching the ad revives in place: the first car still counts, giving 1/3.
            Scene scene = StartLevel();
            scene.Tap();
            scene.Tap();
            Assert.Contains("CrackFlash", scene.Screen());
            Assert.Contains("AdsButton [button]", scene.Screen());
            scene.Click("AdsButton");
            Assert.DoesNotContain("PopupRevive", scene.Screen());
            Assert.DoesNotContain("CrackFlash", scene.Screen());
            Assert.Contains("PlayedCarText: 1/3", scene.Screen());

            scene.Wait(1);
            scene.Tap();
            scene.Tap();
            Assert.Contains("PlayedCarText: 2/3", scene.Screen());
            // Closing the popup instead restarts the level at 0/3.
            scene.Click("CloseButton");
            Assert.DoesNotContain("CrackFlash", scene.Screen());
            Assert.Contains("PlayedCarText: 0/3", scene.Screen());

            scene.Wait(1);
            scene.Tap();
            scene.Tap();
            Assert.Contains("PopupRevive", scene.Screen());
            // Left alone for 12 seconds, the popup closes by itself and the level restarts, as
            // with CloseButton.
            scene.Wait(12);
            Assert.DoesNotContain("PopupRevive", scene.Screen());
            Assert.Contains("PlayedCarText: 0/3", scene.Screen());

            scene.Wait(1);
            scene.Tap();
            scene.Tap();
            // Putting a different VideoAd into the manager's private mVideoAd field makes the
            // AdsButton restart the level at 0/3 instead of reviving.
            typeof(DUAdsManager).GetField("mVideoAd", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(DUAdsManager.instance, new DAP.VideoAd(0));
            scene.Click("AdsButton");
            Assert.DoesNotContain("CrackFlash", scene.Screen());
            Assert.Contains("PlayedCarText: 0/3", scene.Screen());
        }

        [Fact]
        public void PauseShowsTheMainMenuAndPlayGoesOnWithTheCount()
        {
            Scene scene = StartLevel();
            PlayCars(scene, 1);
            scene.Click("PauseButton");
            Assert.StartsWith("MainMenu", scene.Screen());
            // A tap on the main menu launches no car: after resuming, the count is still 1/3.
            scene.Tap();
            scene.Click("PlayButton");
            Assert.Contains("PlayedCarText: 1/3", scene.Screen());
        }

        [Fact]
        public void LockedLevelsDoNothingUntilAllAreUnlocked()
        {
            var scene = new Scene();
            scene.Click("SelectLevelButton");
            // Locked level buttons are not interactable, and Button.Click ignores them, so
            // clicking 3 never reaches the in-game menu.
            Assert.Contains("[button, not interactable]", scene.Screen());
            scene.Click("3");
            Assert.DoesNotContain("InGameMenu", scene.Screen());
            scene.Click("UnlockAllButton");
            Assert.DoesNotContain("not interactable", scene.Screen());
            // After UnlockAllButton every level opens; level 10 needs 12 cars.
            scene.Click("10");
            Assert.Contains("LevelText: LEVEL 10", scene.Screen());
            Assert.Contains("PlayedCarText: 0/12", scene.Screen());
        }

        [Fact]
        public void SettingsToggleSoundAndVibration()
        {
            var scene = new Scene();
            scene.Click("SettingButton");
            // Each toggle swaps the button's sprite between On and Off. Sound also stops or
            // restarts the music, and vibration sets GameManager.Vibration.
            Assert.Contains("SoundButton [button] sprite On", scene.Screen());
            scene.Click("SoundButton");
            Assert.Contains("SoundButton [button] sprite Off", scene.Screen());
            Assert.Contains("Music stopped", scene.Screen());
            scene.Click("SoundButton");
            Assert.Contains("SoundButton [button] sprite On", scene.Screen());
            Assert.Contains("Music playing", scene.Screen());
            scene.Click("VibrationButton");
            Assert.Contains("VibrationButton [button] sprite Off", scene.Screen());
            Assert.False(ManualSingletonMono<GameManager>.instance.Vibration);
            scene.Click("CloseButton");
            Assert.DoesNotContain("PopupSetting", scene.Screen());
        }

        [Fact]
        public void TheCollectionUnlocksAnAdCarByVideosAndChoosesIt()
        {
            Scene scene = StartLevel();
            PlayCars(scene, 1);
            scene.Click("PauseButton");
            Vector3 camera = Camera.main.transform.position;
            scene.Click("CollectionButton");
            var unselected = new List<int>();
            // The handlers go onto every car under CarScroller before the swipe, so they catch
            // each unselect event that ChooseButton fires.
            foreach (Transform car in ManualSingletonMono<GameManager>.instance.CarScroller.transform)
                car.GetComponent<CharacterOnScroll>().EventCharacterUnselected += unselected.Add;
            // A swipe of -150 moves one car along; this car unlocks after 2 watched ads.
            scene.Swipe(-150);
            Assert.Contains("UnlockText: VIEW ADS 0/2 TO UNLOCK!", scene.Screen());
            scene.Click("UnlockButton");
            scene.Click("UnlockButton");
            scene.Click("ChooseButton");
            // Choosing car 1 fires unselect for cars 0 and 1, makes car 1 current, resets the
            // played-car count to 0 and returns to the main menu with the camera where it was.
            Assert.Equal(new[] { 0, 1 }, unselected);
            Assert.Equal(1, ManualSingletonMono<CarCollection>.instance.CurrentCarIndex);
            Assert.Equal(0, ManualSingletonMono<GameManager>.instance.PlayedCar);
            Assert.StartsWith("MainMenu", scene.Screen());
            Assert.Equal(camera, Camera.main.transform.position);

            scene.Click("CollectionButton");
            scene.Swipe(-150);
            // The next two cars are locked differently: one by level (3) and one by a diamond
            // price (500).
            Assert.Contains("UnlockText: REACH LV 3", scene.Screen());
            scene.Swipe(-150);
            Assert.Contains("UnlockText: 500", scene.Screen());
            Assert.Contains("DiamondImage", scene.Screen());
        }

        [Fact]
        public void TheFpsDisplayShowsTheFrameTimeOnceEnabledAgain()
        {
            var scene = new Scene();
            // The FPS display starts hidden. Once enabled, one second of frames gives text in the
            // form "16.7 ms (60 fps)".
            Assert.False(scene.FpsDisplay.activeSelf);
            scene.FpsDisplay.SetActive(true);
            scene.Wait(1);
            Assert.Matches(new Regex(@"^\d+\.\d ms \(\d+ fps\)$"), scene.FpsDisplay.GetComponent<Text>().text);
        }

        [Fact]
        public void LinesCrossWhereBothPassAndParallelOnesDoNot()
        {
            var horizontal = new Line2D(new Vector2(0, 0), new Vector2(3, 0));
            var vertical = new Line2D(new Vector2(2, -1), new Vector2(0, 5));
            // The expected point (2, 0) fits reading the second vector as a direction: (2, -1)
            // plus a fifth of (0, 5). The second pair runs along (1, 1) and (-2, -2), which are
            // parallel, so IsCross is false.
            Vector2 cross = Line2D.Cross(horizontal, vertical);
            Assert.Equal(2, cross.x, 4);
            Assert.Equal(0, cross.y, 4);
            Assert.True(Line2D.IsCross(horizontal, vertical));
            Assert.False(Line2D.IsCross(new Line2D(new Vector2(0, 0), new Vector2(1, 1)), new Line2D(new Vector2(0, 3), new Vector2(-2, -2))));
        }

        [Fact]
        public void ATapAfterTheLastCarNeitherCountsNorCrashes()
        {
            Scene scene = StartLevel();
            PlayCars(scene, 3);
            // This tap comes right after the third car's wait. It must neither push the count past
            // 3/3 nor crash.
            scene.Tap();
            Assert.Contains("PlayedCarText: 3/3", scene.Screen());
            Assert.DoesNotContain("PopupRevive", scene.Screen());
        }

        [Fact]
        public void ALevelCarUnlocksWhenItsLevelIsReached()
        {
            Scene scene = StartLevel();
            PlayCars(scene, 3);
            scene.Wait(3);
            scene.Click("PauseButton");
            scene.Click("CollectionButton");
            // A swipe of -300 is two cars along, the car locked until level 3. After level 1 the
            // player is on level 2, so it stays locked; winning level 2 (4 cars) unlocks it and
            // ChooseButton appears.
            scene.Swipe(-300);
            Assert.Contains("REACH LV 3", scene.Screen());
            scene.Click("BackButton");
            scene.Click("PlayButton");
            PlayCars(scene, 4);
            scene.Wait(3);
            scene.Click("PauseButton");
            scene.Click("CollectionButton");
            scene.Swipe(-300);
            Assert.Contains("ChooseButton", scene.Screen());
        }

        [Fact]
        public void WinningTheLastLevelReplaysIt()
        {
            var scene = new Scene();
            scene.Click("SelectLevelButton");
            scene.Click("UnlockAllButton");
            scene.Click("10");
            // Winning level 10 reloads level 10 with its count back at 0/12.
            PlayCars(scene, 12);
            scene.Wait(3);
            Assert.Contains("LevelText: LEVEL 10", scene.Screen());
            Assert.Contains("PlayedCarText: 0/12", scene.Screen());
        }
    }
}
