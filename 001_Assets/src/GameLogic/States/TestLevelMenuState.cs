/*
 * State that passes update and GUI calls to a TestLevelMenuController and exposes a
 * BlackZtmlPanelGui found when it is built. Entering the state does nothing.
 */
using UnityEngine;

namespace GameLogic
{
    public class TestLevelMenuState : State
    {
        private readonly TestLevelMenuController TestLevelMenuController;

        private readonly BlackZtmlPanelGui BlackZtmlPanelGui;

        public TestLevelMenuState(StateMachineData stateMachineData, IStateMachine stateMachine)
            : base(stateMachineData, stateMachine)
        {
            // Looked up once here, so GetBlackZtmlPanelGui returns the same instance for the whole
            // life of the state.
            BlackZtmlPanelGui = BlackZtmlPanelGui.Find();
            // The controller receives the same state machine that was passed to this state.
            TestLevelMenuController = new TestLevelMenuController(stateMachine);
        }

        public override void OnUpdate(float elapse)
        {
            TestLevelMenuController.OnUpdate(elapse);
        }

        /// <summary>
        /// The override is empty, so the three animation arguments have no effect here.
        /// </summary>
        public override void OnEnter(AnimationTriggerType closeButtonAnimation, AnimationTriggerType leftArrowButtonAnimation, AnimationTriggerType rightArrowButtonAnimation)
        {
        }

        public override void OnGui()
        {
            TestLevelMenuController.OnGui();
        }

        public override BlackZtmlPanelGui GetBlackZtmlPanelGui()
        {
            return BlackZtmlPanelGui;
        }
    }
}
