/*
 * Builds the game's objects under one inactive root, fills their serialized fields with named
 * child objects, then activates the root so every behaviour wakes together and the first frame
 * runs Start. Each player action then clicks a button or sets the mouse through Host and advances
 * whole 1/60-second frames, so the game sees input only through Input and Time. Screen and Click
 * share one walk over the menus held by MenuManager and the popups held by PopupManager, visiting
 * only what is active in the hierarchy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using RalraLia;
using RalraLia.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LooperCar.Example
{
    /// <summary>
    /// Builds what the Unity scene would hold, then plays the host's part: runs the frames at 60 a
    /// second and passes on the player's clicks, taps and swipes.
    /// </summary>
    public class Scene
    {
        /// <summary>
        /// Every call advances time by this fixed step, so 60 frames make one second of game time.
        /// </summary>
        const float FrameTime = 1f / 60f;
        /// <summary>
        /// The point used for taps and as the start of swipes.
        /// </summary>
        static readonly Vector3 sScreenCentre = new Vector3(540, 960, 0);

        public GameObject FpsDisplay;

        public Scene()
        {
            // Clears the static object, behaviour, prefab and layer lists, so a second Scene
            // starts from nothing; singleton instances are replaced when the new objects wake.
            Host.Reset();
            Host.NameLayer("CharacterScroller");
            var root = new GameObject("Scene");
            // While the root is inactive, added behaviours get no Awake or OnEnable, so all wiring
            // and list filling below finishes before any of them runs.
            root.SetActive(false);
            Make("Main Camera", root).AddComponent<Camera>().transform.position = new Vector3(0, 10, -10);
            var sound = Add<SoundManager>("SoundManager", root);
            sound.BackgroundMusic = new AudioClip { name = "Background" };
            var cars = Add<CarCollection>("CarCollection", root);
            // The car scroller starts hidden; Screen prints the car line only while it is active
            // in the hierarchy.
            Add<GameManager>("GameManager", root).CarScroller.gameObject.SetActive(false);
            Add<AdsManager>("AdsManager", root);
            Add<DontDestroyOnLoad>("DontDestroyOnLoad", root);

            GameObject canvas = Make("Canvas", root);
            var mainMenu = Add<MainMenu>("MainMenu", canvas);
            // Wire made these as children of MainMenu itself; moving them under the sub-object
            // means they show or hide with it.
            Move(mainMenu.MainMenuSub, mainMenu.PlayButton, mainMenu.CollectionButton, mainMenu.RemoveAdsButton,
                mainMenu.SelectLevelButton, mainMenu.SettingButton);
            Move(mainMenu.SelectLevelSubMenu, mainMenu.SelectLevelBackButton, mainMenu.UnlockAllButton, mainMenu.LevelContent);
            Move(mainMenu.LevelContent, mainMenu.UILevelElementPrefab);
            // Click and Screen look for a Button component on shown objects, so the level element
            // is given one.
            mainMenu.UILevelElementPrefab.gameObject.AddComponent<Button>();
            var inGameMenu = Add<InGameMenu>("InGameMenu", canvas);
            Move(inGameMenu.WinCheck.transform, inGameMenu.WinCheckText);
            var collectionMenu = Add<CarCollectionMenu>("CarCollectionMenu", canvas);
            Move(collectionMenu.UnlockButton.transform, collectionMenu.UnlockText, collectionMenu.DiamondImage);
            collectionMenu.gameObject.SetActive(false);
            // ShowMenu matches by object name, so the names given here must equal those
            // GameManager passes, such as "MainMenu" and "InGameMenu".
            Add<MenuManager>("MenuManager", root).Menus.AddRange(new[] { mainMenu.gameObject, inGameMenu.gameObject, collectionMenu.gameObject });

            var setting = Add<PopupSetting>("PopupSetting", canvas);
            // These fields are non-public, so they are set through reflection. GetField gives null
            // for a missing name, and the SetValue call would then throw.
            typeof(PopupSetting).GetField("OnSprite", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(setting, new Sprite { name = "On" });
            typeof(PopupSetting).GetField("OffSprite", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(setting, new Sprite { name = "Off" });
            var popups = new PopupBase[] { setting, Add<PopupRevive>("PopupRevive", canvas), Add<PopupPause>("PopupPause", canvas) };
            foreach (PopupBase popup in popups)
            {
                // Popups start hidden; PopupManager.Push finds them by these object names, such as
                // "PopupRevive", and shows them.
                popup.gameObject.SetActive(false);
            }
            Add<PopupManager>("PopupManager", root).Popups.AddRange(popups);

            FpsDisplay = Make("FPSDisplay", canvas);
            FpsDisplay.AddComponent<Text>();
            FpsDisplay.AddComponent<FPSDisplay>();

            // Prefabs are assets: they sit apart from the scene and never wake.
            var assets = new GameObject("Assets");
            assets.SetActive(false);
            // With CarCollection.IsUnlocked, LevelCar3 checks level index 3 - 1 = 2, AdsCar2 needs
            // two viewed ads, and the coin car never unlocks.
            cars.Cars.Add(new CarConfig { Path = "Cars/LevelCar1", PriceType = CarPriceType.Level, Price = 1 });
            cars.Cars.Add(new CarConfig { Path = "Cars/AdsCar2", PriceType = CarPriceType.Ads, Price = 2 });
            cars.Cars.Add(new CarConfig { Path = "Cars/LevelCar3", PriceType = CarPriceType.Level, Price = 3 });
            cars.Cars.Add(new CarConfig { Path = "Cars/CoinCar500", PriceType = CarPriceType.Coin, Price = 500 });
            foreach (CarConfig car in cars.Cars)
            {
                // Substring(5) drops the five characters of "Cars/", so "Cars/LevelCar1" names the
                // prefab "LevelCar1".
                GameObject prefab = Make(car.Path.Substring(5), assets);
                prefab.AddComponent<CharacterOnScroll>();
                prefab.AddComponent<Rigidbody>();
                // The prefab is registered under the full path, the same string CarConfig.Path
                // holds and GameManager hands to the car scroller.
                Host.RegisterPrefab(car.Path, prefab);
            }

            // Activating the root sends Awake, then OnEnable, down the hierarchy. The frame after
            // it runs every Start, and GameManager.Start loads level 0 and shows the main menu, so
            // the first screen already holds it.
            root.SetActive(true);
            Host.Frame(FrameTime);
        }

        /// <summary>
        /// Clicks the shown button of that object name or label; false when none is shown.
        /// </summary>
        public bool Click(string name)
        {
            // Shown order is menus, then popups, each walked depth first, so when two buttons
            // share a name or label the earlier one wins. A label match checks only the Text on
            // the button's direct children.
            Button button = Shown().Select(shown => shown.Object.GetComponent<Button>()).FirstOrDefault(found => found != null
                && (found.name == name || found.transform.Cast<Transform>().Any(child => child.GetComponent<Text>()?.text == name)));
            if (button == null)
                return false;
            button.Click();
            // One frame lets Update and coroutines react before the screen is drawn.
            Host.Frame(FrameTime);
            return true;
        }

        public void Tap()
        {
            // Press and release fall in separate frames: the first frame sees the button go down,
            // which is when GameManager plays a car, and Host clears the down flag at its end so
            // the press counts once.
            Host.SetMouse(true, sScreenCentre);
            Host.Frame(FrameTime);
            Host.SetMouse(false, sScreenCentre);
            Host.Frame(FrameTime);
        }

        /// <summary>
        /// Drags dx pixels across the screen over 15 frames, then lets go.
        /// </summary>
        public void Swipe(float dx)
        {
            // i runs 0 to 15, so there are 16 pressed frames from the centre to the centre plus
            // dx; for dx = 300 each frame moves 20 pixels, and the release is one more frame.
            for (int i = 0; i <= 15; i++)
            {
                Host.SetMouse(true, sScreenCentre + new Vector3(dx * i / 15, 0, 0));
                Host.Frame(FrameTime);
            }
            Host.SetMouse(false, sScreenCentre + new Vector3(dx, 0, 0));
            Host.Frame(FrameTime);
        }

        public void Wait(float seconds)
        {
            // Rounds to whole frames, never fewer than one. For example, 3 seconds runs 180
            // frames, while 0.01 seconds, 0 or a negative value each run 1.
            for (int i = Math.Max(1, (int)Math.Round(seconds / FrameTime)); i > 0; i--)
            {
                Host.Frame(FrameTime);
            }
        }

        /// <summary>
        /// The shown menus and popups, each visible object indented under its parent, with the
        /// buttons' state, the sprites, fills and texts; then the current car and the music.
        /// </summary>
        public string Screen()
        {
            var screen = new StringBuilder();
            foreach ((GameObject shown, int depth) in Shown())
            {
                // Two spaces for each level of depth below the menu or popup.
                screen.Append(new string(' ', depth * 2)).Append(shown.name);
                Button button = shown.GetComponent<Button>();
                if (button != null)
                    screen.Append(button.interactable ? " [button]" : " [button, not interactable]");
                Image image = shown.GetComponent<Image>();
                if (image?.sprite != null)
                    screen.Append(" sprite ").Append(image.sprite.name);
                // A partial fill prints with two decimals, for example 0.5 as "fill 0.50"; a full
                // image prints nothing.
                if (image != null && image.fillAmount < 1)
                    screen.Append($" fill {image.fillAmount:0.00}");
                Text text = shown.GetComponent<Text>();
                if (text != null)
                    screen.Append(": ").Append(text.text);
                screen.AppendLine();
            }
            CharacterScroller scroller = ManualSingletonMono<GameManager>.instance.CarScroller;
            if (scroller.gameObject.activeInHierarchy)
                screen.AppendLine($"Car {scroller.CurrentIndex + 1} of {ManualSingletonMono<CarCollection>.instance.Cars.Count}");
            screen.AppendLine(ManualSingletonMono<SoundManager>.instance.MusicSource.isPlaying ? "Music playing" : "Music stopped");
            return screen.ToString();
        }

        IEnumerable<(GameObject Object, int Depth)> Shown()
        {
            // The sequence is lazy and rebuilt each call, so it always reflects the current active
            // states.
            return ManualSingletonMono<MenuManager>.instance.Menus
                .Concat(ManualSingletonMono<PopupManager>.instance.Popups.Select(popup => popup.gameObject))
                .SelectMany(shown => Visible(shown.transform, 0));
        }

        static IEnumerable<(GameObject, int)> Visible(Transform transform, int depth)
        {
            // An inactive object ends the walk for its whole subtree, since nothing under it is
            // visible either.
            if (!transform.gameObject.activeInHierarchy)
                yield break;
            yield return (transform.gameObject, depth);
            foreach (Transform child in transform)
            {
                foreach ((GameObject, int) inner in Visible(child, depth + 1))
                    yield return inner;
            }
        }

        static GameObject Make(string name, GameObject parent)
        {
            // Every object gets a RectTransform. Assigning parent also refreshes the new object,
            // so it takes on the parent's active state at once.
            var made = new GameObject(name, typeof(RectTransform));
            made.transform.parent = parent.transform;
            return made;
        }

        static T Add<T>(string name, GameObject parent) where T : Component
        {
            // The component is wired before it is returned, so callers can use its child fields
            // right away.
            return (T)Wire(Make(name, parent).AddComponent(typeof(T)));
        }

        /// <summary>
        /// Gives each serialized field of a component, a game object or a UI part, a child of the
        /// field's name, as the scene's author would.
        /// </summary>
        static Component Wire(Component component)
        {
            foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type type = field.FieldType;
                // A field is skipped unless it is public or marked SerializeField, is still null,
                // and holds a GameObject or a Component type; fields already set, for example by
                // an initializer, keep their value.
                if (!(field.IsPublic || field.IsDefined(typeof(SerializeField))) || field.GetValue(component) != null
                    || (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)))
                    continue;
                GameObject child = Make(field.Name, component.gameObject);
                // The Button's object also gets an Image, which is what Screen reads for sprite
                // and fill.
                if (type == typeof(Button))
                    child.AddComponent<Image>();
                // A GameObject field gets the child itself, and a RectTransform field gets the
                // child's existing transform rather than a second one. Any other type is added to
                // the child and wired in turn, so nested parts get children of their own.
                field.SetValue(component, type == typeof(GameObject) ? child : type == typeof(RectTransform) ? child.transform : (object)Wire(child.AddComponent(type)));
            }
            return component;
        }

        static void Move(Transform parent, params Component[] children)
        {
            foreach (Component child in children)
            {
                // The parent setter keeps the world position and refreshes the child's active
                // state under its new parent.
                child.transform.parent = parent;
            }
        }
    }
}
