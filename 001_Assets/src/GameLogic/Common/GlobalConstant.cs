 /*
  * Holds compile-time version numbers and feature flags, plus the categories used to tag log
  * messages.
  */
 namespace GameLogic
{
    public static class GlobalConstant
	{
		public const int VersionSuperMajor = 1;

		public const int VersionMajor = 0;

		public const int VersionMinor = 0;

		/// <summary>
		/// A separate string from the three integer parts above; nothing shown keeps the two forms
		/// in step.
		/// </summary>
		public const string VersionGooglePlay = "1.0.0";
 
		public const bool ShowFps = false;

		public const bool EnableMusic = false;

		public const bool UseNetLogger = false;
    }

	public enum LogMessageType
	{
		Test,
		StateMachine,
		GameplayCore,
		WebManager,
		Profile,
		Platform
	}
}
