/*
 * Runs the main menu and its level-select submenu. Init wires the buttons and builds one
 * UILevelElement per level under LevelContent, keeping them so that UpdateUI can refresh their
 * lock state, as after unlocking all levels. The two submenus toggle against each other, and
 * OnDisable restores the main submenu so the menu reopens on it. The collection button first shows
 * the car scroller at the current car, then switches to the car collection menu.
 */
using RalraLia;
using RalraLia.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace LooperCar
{

    public class MainMenu : ManualSingletonUI<MainMenu>
    {
        
        public Button PlayButton;

        //SubMenu
        public Button CollectionButton;
        public Button RemoveAdsButton;
        public Button UnlockAllButton;
        public Button SelectLevelButton;
        public Button SelectLevelBackButton;

        public Button SettingButton;

        public RectTransform LevelContent;

        public RectTransform MainMenuSub;
        public RectTransform SelectLevelSubMenu;

        public UILevelElement UILevelElementPrefab;

        private System.Collections.Generic.List<UILevelElement> mLevelElements;

        private void OnDisable()
        {
            //Reset SubMenu
            SelectLevelSubMenu.gameObject.SetActive(false);
            MainMenuSub.gameObject.SetActive(true);
        }

        public void Init()
        {
            PlayButton.onClick.AddListener(() =>
            {
                ManualSingletonMono<GameManager>.instance.PlayLevel(-1);
            });

            SelectLevelButton.onClick.AddListener(() =>
            {
                SelectLevelSubMenu.gameObject.SetActive(true);
                MainMenuSub.gameObject.SetActive(false);
            });

            SelectLevelBackButton.onClick.AddListener(() =>
            {
                SelectLevelSubMenu.gameObject.SetActive(false);
                MainMenuSub.gameObject.SetActive(true);
            });

            SettingButton.onClick.AddListener(() =>
            {
                ManualSingletonMono<PopupManager>.instance.Push("PopupSetting");
            });

            CollectionButton.onClick.AddListener(() =>
            {
                // Showing the scroller at the current car index first makes the collection open on
                // the car in use.
                ManualSingletonMono<GameManager>.instance.CarScroller.Show(ManualSingletonMono<CarCollection>.instance.CurrentCarIndex);
                ManualSingletonMono<MenuManager>.instance.ShowMenu("CarCollectionMenu");
            });

            RemoveAdsButton.onClick.AddListener(() =>
            {

            });
            UnlockAllButton.onClick.AddListener(() =>
            {
                ManualSingletonMono<GameManager>.instance.UnlockAllLevel();
                // The buttons are re-checked right away so newly unlocked levels become clickable
                // without reopening the menu.
                UpdateUI();
            });

            mLevelElements = new System.Collections.Generic.List<UILevelElement>();

            // Levels are indexed from 0 to sTotalLevel - 1, and each element shows its index plus
            // one.
            for (int i = 0; i < GameManager.sTotalLevel; i++)
            {
                UILevelElement element = Instantiate(UILevelElementPrefab, LevelContent);
                element.Init(i);
                mLevelElements.Add(element);
            }

            // The template is hidden only after cloning, since each clone copies the template's
            // active state when it is created and would otherwise start hidden.
            UILevelElementPrefab.gameObject.SetActive(false);
            SelectLevelSubMenu.gameObject.SetActive(false);

        }

        public void UpdateUI()
        {
            for (int i = 0; i < mLevelElements.Count; i++)
            {
                mLevelElements[i].UpdateUI();
            }
        }

    }
}
