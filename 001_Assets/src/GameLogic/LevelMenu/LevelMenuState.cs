/*
 * Builds the level menu from objects already in the scene and forwards the state's update, enter
 * and cheat calls to LevelMenuController. The effect controller is built before
 * LevelMenuController because the controller's constructor already refreshes and syncs through it.
 * The panels get the controller as their listener only after that is done.
 */
using DataBaseLib;
using UnityEngine;
using UnityEngine.UI;

namespace GameLogic
{
    /// <summary>
    /// Scene root for the menu, found by name, placed at z -5 and given the base class's GridScale.
    /// </summary>
    public class LevelMenuSceneHierarchy : SceneHierarchy
    {
        public readonly GameObject CenterGameObject;

        public LevelMenuSceneHierarchy()
        {
            CenterGameObject = RenderHelper.Find("CenterGameObject");
            CenterGameObject.transform.localPosition = new Vector3(0, 0, -5);
            CenterGameObject.transform.localScale = GridScale;
        }
    }

    public class LevelMenuState : State
    {
        readonly LevelMenuController LevelMenuController;
        readonly BlackZtmlPanelGui BlackZtmlPanelGui;
        readonly LevelTopRightPanelGui LevelTopRightPanelGui;
        readonly LevelMenuSceneHierarchy LevelMenuSceneHierarchy;
        readonly LevelArrowPanelGui LevelArrowPanelGui;
        readonly LevelPanelGui LevelPanelGui;
        readonly LevelBoxContainerGui LevelBoxContainerGui;
        readonly LevelMenuFxController LevelMenuFxController;

        public LevelMenuState(StateMachineData stateMachineData, IStateMachine stateMachine) :
            base(stateMachineData, stateMachine)
        {
            // Each panel comes from its own static Find method rather than being created here.
            BlackZtmlPanelGui = BlackZtmlPanelGui.Find();
            LevelMenuSceneHierarchy = new LevelMenuSceneHierarchy();
            LevelTopRightPanelGui = GameLogic.LevelTopRightPanelGui.Find(stateMachine);
            LevelArrowPanelGui = GameLogic.LevelArrowPanelGui.Find(stateMachine);
            LevelPanelGui = GameLogic.LevelPanelGui.Find(stateMachine);
            LevelBoxContainerGui = GameLogic.LevelBoxContainerGui.Find(stateMachineData, stateMachine, stateMachineData.AssetBundleManager);

            LevelMenuFxController = new LevelMenuFxController(stateMachine, stateMachineData, LevelTopRightPanelGui, LevelPanelGui, LevelArrowPanelGui, LevelBoxContainerGui, LevelMenuSceneHierarchy);
            // Constructing the controller already refreshes the GUI and plays any pending effects.
            LevelMenuController = new LevelMenuController(stateMachine, stateMachineData, LevelTopRightPanelGui, LevelArrowPanelGui, LevelPanelGui, LevelBoxContainerGui, LevelMenuFxController);

            // The same controller answers clicks from all four panels.
            LevelPanelGui.SetListener(LevelMenuController);
            LevelArrowPanelGui.SetListener(LevelMenuController);
            LevelBoxContainerGui.SetListener(LevelMenuController);
            LevelTopRightPanelGui.SetListener(LevelMenuController);
        }

        public override void OnUpdate(float elapse)
        {
            LevelMenuController.OnUpdate(elapse);
        }

        /// <summary>
        /// Reports whether a debug button was clicked during this call.
        /// </summary>
        public override bool OnCheatGui()
        {
            return LevelMenuController.OnCheatGui();
        }

        /// <summary>
        /// The entry animations for the close and arrow buttons are chosen by whoever enters the
        /// state.
        /// </summary>
        public override void OnEnter(AnimationTriggerType closeButtonAnimation, AnimationTriggerType leftArrowButtonAnimation, AnimationTriggerType rightArrowButtonAnimation)
        {
            LevelMenuController.OnEnter(closeButtonAnimation, leftArrowButtonAnimation, rightArrowButtonAnimation);
        }

        public override BlackZtmlPanelGui GetBlackZtmlPanelGui()
        {
            return BlackZtmlPanelGui;
        }
    }
}
