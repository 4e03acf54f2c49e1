// Stands in for Steamworks.NET's CSteamID
namespace Steamworks
{
	/// <summary>
	/// Holds no id, unlike Steamworks.NET, whose CSteamID carries m_SteamID.
	/// </summary>
	public struct CSteamID
	{
	}
}
