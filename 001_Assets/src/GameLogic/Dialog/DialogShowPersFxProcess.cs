/*
 * Describes a dialog step that shows a character type from a direction, in group Fake, for
 * DialogShowPersFxProcessRender to carry out.
 */
namespace GameLogic
{
	public class DialogShowPersFxProcess : FxProcess
	{
		public readonly DataBaseLib.DialogPersType DialogPersType;
		public readonly DataBaseLib.DialogDirectionType DialogDirectionType;

		public DialogShowPersFxProcess(DataBaseLib.DialogPersType dialogPersType, DataBaseLib.DialogDirectionType dialogDirectionType)
			: base(GroupType.Fake)
		{
			DialogPersType = dialogPersType;
			DialogDirectionType = dialogDirectionType;
		}
	}
}
