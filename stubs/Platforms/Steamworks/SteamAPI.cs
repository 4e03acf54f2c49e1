// Stands in for Steamworks.NET's SteamAPI with no Steam client running: the game must be restarted through Steam and Init fails
namespace Steamworks
{
	public static class SteamAPI
	{
		public static bool RestartAppIfNecessary(AppId_t unOwnAppID)
		{
			// Fixed true; in Steamworks.NET, true means the game should quit.
			return true;
		}

		public static bool Init()
		{
			return false;
		}

		public static void RunCallbacks()
		{
		}

		public static void Shutdown()
		{
		}
	}
}
