/*
 * State whose update and GUI hooks are both empty; its constructor only passes its data and
 * machine to State.
 */
namespace GameLogic
{
    public class TestMenuState : State
    {
        public TestMenuState(StateMachineData stateMachineData, IStateMachine stateMachine)
            : base(stateMachineData, stateMachine)
        {
        }

        public override void OnUpdate(float elapse)
        {
        }

        public override void OnGui()
        {
        }
    }
}
