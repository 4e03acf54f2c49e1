// Stands in for Steamworks.NET's SteamUserStats with no Steam client running: every call fails, as when Steam is not initialised
namespace Steamworks
{
	public static class SteamUserStats
	{
		public static bool RequestCurrentStats()
		{
			return false;
		}

		public static bool StoreStats()
		{
			return false;
		}

		public static bool ResetAllStats(bool bAchievementsToo)
		{
			return false;
		}

		public static bool SetAchievement(string pchName)
		{
			return false;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = false;
			return false;
		}

		public static bool GetStat(string pchName, out int pData)
		{
			pData = 0;
			return false;
		}

		public static bool SetStat(string pchName, int nData)
		{
			return false;
		}
	}
}
