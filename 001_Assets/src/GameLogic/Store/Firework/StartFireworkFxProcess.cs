namespace GameLogic
{
	/// <summary>
	/// Marker process with no data, in the FinishGame group.
	/// </summary>
	public class StartFireworkFxProcess : FxProcess
	{
		public StartFireworkFxProcess() : base(GroupType.FinishGame)
		{
		}
	}
}
