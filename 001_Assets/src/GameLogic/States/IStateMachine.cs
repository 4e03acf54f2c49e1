namespace GameLogic
{
	/// <summary>
	/// Joins the four interfaces so a state can depend on a single type.
	/// </summary>
	public interface IStateMachine : IStateMachineShowDialoguePanel, IStateMachineShowTooltipPanel, IStateMachineSwitcher, IStateMachineLocalization
	{
	}
}
