// Stand-in for the NiceVibrations haptics package (a device): it logs the haptic it was asked for.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { Failure, MediumImpact, HeavyImpact }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type) => Debug.Log("Haptic: " + type);
    }
}
