// Stand-in for NiceVibrations: there is no device here, so a haptic is logged.
namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes
    {
        LightImpact
    }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type)
        {
            UnityEngine.Debug.Log("Haptic: " + type);
        }
    }
}
