/*
 * Resource paths for GUI prefabs, each kept in a nested class named after the prefab.
 */
namespace GameLogic
{
	public static class Packages
	{
		public static class DialoguePanelPref
		{
			public const string Path = "Gui/DialoguePanelPref";
		}

		public static class LanguageButtonGui
		{
			public const string Path = "Gui/LanguageButtonGui";
		}
	}
}
