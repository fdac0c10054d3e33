// Stand-in for NiceVibrations' MMVibrationManager (the plug-in and the device are not here): it only
// records what the game asked the device for.
namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager
    {
        public static int vibrations;
        public static HapticTypes lastHaptic = HapticTypes.None;

        public static void Vibrate() { vibrations++; }
        public static void Haptic(HapticTypes type, bool defaultToRegularVibrate = false) { lastHaptic = type; }
    }
}
