/*
 * Platform flags set from outside. FakeMobile makes the game count as mobile, Android and iOS all
 * at once. Standalone simply means not mobile.
 */
using UnityEngine;

namespace GameLogic
{
	public static class PlatformHelper
	{
		public static bool FakeMobile = false;
		
		public static bool Ios = false;
		public static bool Android = false;

		public static string GetDeviceId()
		{
			return SystemInfo.deviceUniqueIdentifier;
		}

		public static bool IsStandalone()
		{
			return !IsMobile();
		}

		public static bool IsMobile()
		{
			return Ios | FakeMobile | Android;
		}

		public static bool IsAndroid()
		{
			return (FakeMobile | Android);
		}

		public static bool IsIos()
		{
			return (FakeMobile | Ios);
		}
	}
}
