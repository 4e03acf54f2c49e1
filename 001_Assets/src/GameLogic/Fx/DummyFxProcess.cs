namespace GameLogic
{
	public class DummyFxProcess : FxProcess
	{
		public DummyFxProcess()
			: base(GroupType.Fake)
		{
		}

		public override bool IsStakable(FxProcess other)
		{
			return false;
		}
	}
}
