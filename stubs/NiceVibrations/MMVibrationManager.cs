// Stand-in for the NiceVibrations plug-in (a device): each call prints a line.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager
    {
        public static void iOSInitializeHaptics()
        {
            Debug.Log("[vibration] haptics initialized");
        }

        public static void Vibrate()
        {
            Debug.Log("[vibration] vibrate");
        }
    }
}
