/*
 * One level button in the level list: Init binds it to a zero-based level, labels it one-based and
 * enables it only for unlocked levels, rechecking on each level-up event and on UpdateUI.
 */
using RalraLia;
using RalraLia.UI;
using UnityEngine;
using UnityEngine.UI;

namespace LooperCar
{

    public class UILevelElement : UIBehaviour
    {
        public Text LevelText;

        private int mLevel;

        public void Init(int level)
        {
            mLevel = level;
            // Each Init call adds another click listener and level-up handler, so it runs once per
            // element.
            GetComponent<Button>().onClick.AddListener(() =>
            {
                ManualSingletonMono<GameManager>.instance.PlayLevel(mLevel);
            });
            GetComponent<Button>().interactable = ManualSingletonMono<GameManager>.instance.IsUnlockedLevel(level);

            LevelText.text = $"{mLevel + 1}";

            ManualSingletonMono<GameManager>.instance.EventOnLevelUp += () =>
            {
                GetComponent<Button>().interactable = ManualSingletonMono<GameManager>.instance.IsUnlockedLevel(mLevel);
            };
        }

        public void UpdateUI()
        {
            GetComponent<Button>().interactable = ManualSingletonMono<GameManager>.instance.IsUnlockedLevel(mLevel);
        }

    }
}
