/*
 * Defines dialog FX steps as plain data. Each is built in group Fake and holds only what its
 * matching render needs, such as a direction or text. None overrides IsStackable, so they keep the
 * base rule of never stacking.
 */
using Utils;

namespace GameLogic
{
	public class DialogStartFxProcess : FxProcess
	{
		public DialogStartFxProcess()
			: base(GroupType.Fake)
		{
		}
	}

	public class DialogShowCloudFxProcess : FxProcess
	{
		public readonly DataBaseLib.DialogDirectionType DialogDirectionType;
		public DialogShowCloudFxProcess(DataBaseLib.DialogDirectionType dialogDirectionType)
			: base(GroupType.Fake)
		{
			DialogDirectionType = dialogDirectionType;
		}
	}

	public class DialogHidePersAndCloudFxProcess : FxProcess
	{
		public DialogHidePersAndCloudFxProcess()
			: base(GroupType.Fake)
		{
		}
	}

	public class DialogShowTextFxProcess : FxProcess
	{
		/// <summary>
		/// Shown by DialogShowTextFxProcessRender through the dialog controller.
		/// </summary>
		public readonly string Text;

		public DialogShowTextFxProcess(string text)
			: base(GroupType.Fake)
		{
			Text = text;
		}
	}

	public class DialogHideTextFxProcess : FxProcess
	{
		public DialogHideTextFxProcess()
			: base(GroupType.Fake)
		{
		}
	}
}
