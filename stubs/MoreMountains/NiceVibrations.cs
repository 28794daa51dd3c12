// Stand-in for the NiceVibrations plug-in: a haptic on the device prints a line.
using System;

namespace MoreMountains.NiceVibrations
{
	public enum HapticTypes { LightImpact }

	public static class MMVibrationManager
	{
		public static void Haptic(HapticTypes type) { Console.WriteLine("haptic " + type); }
	}
}
