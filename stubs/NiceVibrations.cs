// Stand-in for the device's haptics (Nice Vibrations): each vibration is recorded and printed.
using System;
using System.Collections.Generic;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { MediumImpact }

    public static class MMVibrationManager
    {
        public static readonly List<HapticTypes> Played = new List<HapticTypes>();

        public static void Haptic(HapticTypes type)
        {
            Played.Add(type);
            Console.WriteLine("vibrate: " + type);
        }
    }
}
