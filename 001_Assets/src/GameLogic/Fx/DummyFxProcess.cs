/*
 * A no-op FX process in group Fake that never stacks.
 */
namespace GameLogic
{
	public class DummyFxProcess : FxProcess
	{
		public DummyFxProcess()
			: base(GroupType.Fake)
		{
		}

		public override bool IsStackable(FxProcess other)
		{
			return false;
		}
	}
}
