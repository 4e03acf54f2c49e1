/*
 * Store screen state. The constructor finds or creates the scene hierarchy, panels, dialogue and
 * firework objects, builds StoreFxController on them, then builds StoreController, and finally
 * registers that controller as the close button's listener. OnEnter and OnUpdate pass straight to
 * StoreController. OnExit only hides the close panel when asked. FromPuzzle is handed to
 * StoreController, whose constructor decides on the greeting or the reveal and dialog queue.
 */
using DataBaseLib;

namespace GameLogic
{
    public class StoreState : State
    {
        private readonly StoreFxController StoreFxController;
        private readonly StoreSceneHierarchy StoreSceneHierarchy;
        private readonly StoreController StoreController;
        private readonly StoreTopRightPanelGui StoreTopRightPanelGui;
        private readonly ZtmlPanelGui ZtmlPanelGui;
        private readonly BlackZtmlPanelGui BlackZtmlPanelGui;
        private readonly DialogueController DialogueController;
        private readonly PuzzleCompletedPanelGui PuzzleCompletedPanelGui;
        private readonly FireworkManager FireworkManager;

        private readonly bool FromPuzzle;
        
        public StoreState(bool fromPuzzle, StateMachineData stateMachineData, IStateMachine stateMachine) : base(stateMachineData, stateMachine)
        {
            this.FromPuzzle = fromPuzzle;

            // Built first: FireworkManager needs its SceneCanvas, and StoreFxController needs its
            // item renders.
            this.StoreSceneHierarchy = new StoreSceneHierarchy(stateMachineData.DataBase);
            {
                this.ZtmlPanelGui = GameLogic.ZtmlPanelGui.Find();
                this.StoreTopRightPanelGui = GameLogic.StoreTopRightPanelGui.Find(stateMachine);
                this.BlackZtmlPanelGui = GameLogic.BlackZtmlPanelGui.Find();
                this.DialogueController = new DialogueController(stateMachineData.AssetBundleManager, overCanvas: true);
                this.PuzzleCompletedPanelGui = GameLogic.PuzzleCompletedPanelGui.Find(stateMachineData, false);
                // The fireworks are parented to the scene canvas object. The 10f is passed through
                // as given.
                this.FireworkManager = new FireworkManager(this.StoreSceneHierarchy.SceneCanvas.GameObject, 10f);
            }

            this.StoreFxController = new StoreFxController(
                stateMachineData,
                this.StoreSceneHierarchy,
                this.ZtmlPanelGui,
                this.DialogueController,
                this.PuzzleCompletedPanelGui,
                this.FireworkManager
            );
        
            // Built last because its constructor calls StoreFxController.Refresh and Sync
            // immediately, which need every object above to exist.
            this.StoreController = new StoreController(
                fromPuzzle,
                this.StoreSceneHierarchy,
                this.StoreFxController,
                this.StoreTopRightPanelGui,
                this.ZtmlPanelGui,
                this.DialogueController,
                this.PuzzleCompletedPanelGui,
                this.FireworkManager,
                stateMachineData,
                stateMachine
            );
            // Until this call the close button has no click action, so it must follow the
            // controller's construction.
            this.StoreTopRightPanelGui.SetListener(this.StoreController);
        }

        public override void RefreshLocalization()
        {
            this.PuzzleCompletedPanelGui.RefreshLocalization();
        }
        
        public override void OnEnter(
            AnimationTriggerType closeButtonAnimation,
            AnimationTriggerType leftArrowButtonAnimation,
            AnimationTriggerType rightArrowButtonAnimation)
        {
            this.StoreController.OnEnter(closeButtonAnimation, leftArrowButtonAnimation, rightArrowButtonAnimation);
        }

        public override void OnUpdate(float elapse)
        {
            this.StoreController.OnUpdate(elapse);
        }

        public override BlackZtmlPanelGui GetBlackZtmlPanelGui()
        {
            return this.BlackZtmlPanelGui;
        }

        public override bool OnCheatGui()
        {
            // Draws the controller's dialog cheat buttons. The platform GUI is added only when the
            // super cheat is on.
            this.StoreController.OnCheatGui();

            if (StateMachineData.CheatManager.SuperCheatEnabled == true)
            {
                StateMachineData.PlatformController.OnGui();
            }

            return false;
        }

        public override void OnExit(
            bool hideCloseButton,
            bool hideLeftArrowButton, 
            bool hideRightArrowButton
        )
        {
            // The close panel is hidden only when the caller asks for it. The arrow flags are not
            // used.
            if(hideCloseButton)
                this.StoreTopRightPanelGui.Hide();
        }
    }
}
