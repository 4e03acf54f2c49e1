// Stands in for Steamworks.NET's SteamApps with no Steam client running: no game language is known
namespace Steamworks
{
	public static class SteamApps
	{
		public static string GetCurrentGameLanguage()
		{
			return null;
		}
	}
}
