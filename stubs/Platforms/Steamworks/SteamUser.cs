// Stands in for Steamworks.NET's SteamUser with no Steam client running: no user is signed in
namespace Steamworks
{
	public static class SteamUser
	{
		public static CSteamID GetSteamID()
		{
			return new CSteamID();
		}
	}
}
