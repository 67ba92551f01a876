using System.Collections.Generic;
using RalraLia;

namespace LooperCar
{
    public enum CarPriceType
    {
        Ads,
        Level,
        Coin
    }

    [System.Serializable]
    public class CarConfig
    {
        /// <summary>
        /// Resources path of the car's prefab.
        /// </summary>
        public string Path;
        public CarPriceType PriceType;
        public int Price;
    }

    /// <summary>
    /// The cars, the one in use and how far each is from being unlocked.
    /// </summary>
    public class CarCollection : ManualSingletonMono<CarCollection>
    {
        public List<CarConfig> Cars = new List<CarConfig>();

        public int CurrentCarIndex { get; set; }

        private Dictionary<int, int> mViewedAds = new Dictionary<int, int>();

        public CarConfig GetCarConfig(int index)
        {
            return Cars[index];
        }

        public int GetViewedAds(int index)
        {
            int viewed;
            mViewedAds.TryGetValue(index, out viewed);
            return viewed;
        }

        public void ViewAdsToUnlock(int index)
        {
            mViewedAds[index] = GetViewedAds(index) + 1;
        }

        public bool IsUnlocked(int index)
        {
            CarConfig config = Cars[index];
            switch (config.PriceType)
            {
                case CarPriceType.Ads:
                    return GetViewedAds(index) >= config.Price;
                case CarPriceType.Level:
                    // Price is the level shown one-based, as in "REACH LV 3".
                    return ManualSingletonMono<GameManager>.instance.IsUnlockedLevel(config.Price - 1);
                default:
                    // Nothing in the game earns or spends coins.
                    return false;
            }
        }
    }
}
