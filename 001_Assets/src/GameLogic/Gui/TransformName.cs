/*
 * String constants naming GUI objects such as panels, buttons and captions, each equal to its own
 * identifier. Code that finds objects by name can use these instead of literals. A value changed
 * here must also change on the object it names.
 */
namespace GameLogic
{
	public static class TransformName
	{
		public const string BlackZtmPanelGui = "BlackZtmPanelGui";
		public const string CancelButton = "CancelButton";
		public const string Caption = "Caption";
		public const string CaptionFrame = "CaptionFrame";
		public const string CloseButton = "CloseButton";
		public const string DifficultyPanelGui = "DifficultyPanelGui";
		public const string EasyButton = "EasyButton";
		public const string EasyDescription = "EasyDescription";
		public const string ExpertButton = "ExpertButton";
		public const string ExpertDescription = "ExpertDescription";
		public const string GreetingPanel = "GreetingPanel";
		public const string GreetingText = "GreetingText";
		public const string LevelTopRightPanelGui = "LevelTopRightPanelGui";
		public const string MainPanel = "MainPanel";
		public const string OkButton = "OkButton";
		public const string SceneCanvas = "SceneCanvas";
	}
}
