namespace GameLogic
{
	public partial class ProfileManager
	{
		/// <summary>
		/// On mobile a new profile is built exactly as on PC.
		/// </summary>
		private static ProfileV1 CreateNewProfileMobile(string playerName, string deviceId) {
			return CreateNewProfilePc(playerName, deviceId);
		}
	}
}
