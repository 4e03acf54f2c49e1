// Stands in for Steamworks.NET's UserStatsReceived_t
namespace Steamworks
{
	/// <summary>
	/// Empty, unlike Steamworks.NET's, which carries m_nGameID and m_eResult.
	/// </summary>
	public struct UserStatsReceived_t
	{
	}
}
