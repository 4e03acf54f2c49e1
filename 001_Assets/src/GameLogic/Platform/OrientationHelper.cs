/*
 * Limits display auto-rotation to the two landscape orientations through the Windows
 * SetDisplayAutoRotationPreferences call, and only does so on Windows NT version 6.2 or higher. It
 * also provides a culture-invariant substring test as a string extension.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace GameLogic
{
	public static class OrientationHelper
	{
		private enum OrientationPreference
		{
			OrientationPreferenceNone = 0,
			/// <summary>
			/// The values are bit flags combined with bitwise or; landscape plus flipped landscape
			/// gives 1 | 4 = 5.
			/// </summary>
			OrientationPreferenceLandscape = 1 << 0,
			OrientationPreferencePortrait = 1 << 1,
			OrientationPreferenceLandscapeFlipped = 1 << 2,
			OrientationPreferencePortraitFlipped = 1 << 3,
		}

[DllImport("User32.dll", EntryPoint = "SetDisplayAutoRotationPreferences")]
public static extern bool SetDisplayAutoRotationPreferences(int value);

		public static void SetScreenOrientationToLandscape()
		{
			if (IsWin8OrHigher())
				SetDisplayAutoRotationPreferences((int)(OrientationPreference.OrientationPreferenceLandscape | OrientationPreference.OrientationPreferenceLandscapeFlipped));
		}

		private static bool IsWin8OrHigher()
		{
			// Version 6.2 is Windows 8, the first version that has this call.
			return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(6, 2);
		}

		public static bool ContainsSubstring(this string string1, string substring)
		{
			var index = string1.IndexOf(substring, System.StringComparison.InvariantCulture);
			return index >= 0;
		}
	}
}
