/*
 * Connects queued store effect processes to the objects that display them. GetFxProcessRender maps
 * each process type to its render class and passes itself in. Renders then call back through
 * ShowItem, ShowPers, ShowDialogCloud, ShowDialogText, HideDialogText, HideDialogCloudAndPers and
 * StartFirework, which forward to the scene hierarchy, DialogueController, PuzzleCompletedPanelGui
 * and FireworkManager. Refresh sets each episode item's visibility from the profile.
 * Execute(MoveResult), InProcess and OnUpdate, which StoreController calls, come from the
 * FxController base.
 */
using DataBaseLib;
using Utils;

namespace GameLogic
{
    public class StoreFxController : FxController, IStoreFxController, IDialogFxController, IFireworkFxController
    {
        private readonly StateMachineData StateMachineData;
        private readonly StoreSceneHierarchy StoreSceneHierarchy;
        private readonly ZtmlPanelGui ZtmlPanelGui;
        private readonly DialogueController DialogueController;
        private readonly PuzzleCompletedPanelGui PuzzleCompletedPanelGui;
        private readonly FireworkManager FireworkManager;

        public StoreFxController(
            StateMachineData stateMachineData,
            StoreSceneHierarchy storeSceneHierarchy,
            ZtmlPanelGui ztmlPanelGui,
            DialogueController dialogueController,
            PuzzleCompletedPanelGui puzzleCompletedPanelGui,
            FireworkManager fireworkManager
        )
        {
            this.StateMachineData = stateMachineData;
            this.StoreSceneHierarchy = storeSceneHierarchy;
            this.ZtmlPanelGui = ztmlPanelGui;
            this.DialogueController = dialogueController;
            this.PuzzleCompletedPanelGui = puzzleCompletedPanelGui;
            this.FireworkManager = fireworkManager;
        }

        /// <summary>
        /// Types are tested in order. Any process type not listed here throws, so every process
        /// StoreController queues needs a branch here.
        /// </summary>
        public override FxProcessRender GetFxProcessRender(FxProcess fxProcess)
        {
            if (fxProcess is StoreShowItemFxProcess) {
                return new StoreShowItemFxProcessRender(this, fxProcess as StoreShowItemFxProcess);
            }
            else if (fxProcess is DialogShowPersFxProcess) {
                return new DialogShowPersFxProcessRender(this, fxProcess as DialogShowPersFxProcess);
            }
            else if (fxProcess is DialogStartFxProcess) {
                return new DialogStartFxProcessRender(this, fxProcess as DialogStartFxProcess);
            }
            else if (fxProcess is DialogShowCloudFxProcess) {
                return new DialogShowCloudFxProcessRender(this, fxProcess as DialogShowCloudFxProcess);
            }
            else if (fxProcess is DialogShowTextFxProcess) {
                return new DialogShowTextFxProcessRender(this, fxProcess as DialogShowTextFxProcess);
            }
            else if (fxProcess is DialogHideTextFxProcess) {
                return new DialogHideTextFxProcessRender(this, fxProcess as DialogHideTextFxProcess);
            }
            else if (fxProcess is DialogHidePersAndCloudFxProcess) {
                return new DialogHidePersAndCloudFxProcessRender(this, fxProcess as DialogHidePersAndCloudFxProcess);
            }
            else if (fxProcess is StartFireworkFxProcess) {
                return new StartFireworkFxProcessRender(this, fxProcess as StartFireworkFxProcess);
            }
            
            throw new System.Exception();
        }

        public override void Execute(FxProcess fxProcess)
        {
            throw new System.Exception();
        }

        /// <summary>
        /// Only items whose visual status is Unlocked are shown, and all others are hidden.
        /// StoreController calls this before queuing reveals, so items already revealed appear
        /// without an effect.
        /// </summary>
        public void Refresh()
        {
            foreach (var index in SetInfoHelper.EpisodeSet)
            {
                EpisodeItemStatusLvValue episodeItemStatus = this.StateMachineData.ProfileManager.GetEpisodeItemStatus(index);

                this.StoreSceneHierarchy.ItemRenderList[index].SetVisible(episodeItemStatus.Visual == EpisodeItemStatus.Unlocked);
            }
        }

        /// <summary>
        /// Returns the item's render so StoreShowItemFxProcessRender can poll IsShown until the
        /// show has finished.
        /// </summary>
        public ItemRender ShowItem(Index1<EpisodeSet> episodeIndex)
        {
            ItemRender itemRender = this.StoreSceneHierarchy.ItemRenderList[episodeIndex];
            itemRender.Show();

            return itemRender;
        }
        
        public void ShowPers(DialogPersType dialogPersType, DialogDirectionType dialogDirectionType)
        {
            this.DialogueController.ShowPers(dialogPersType, dialogDirectionType);
        }

        public void StartDialog()
        {
        }

        /// <summary>
        /// Showing the cloud also plays the DialogShow sound.
        /// </summary>
        public void ShowDialogCloud(DialogDirectionType dialogDirectionType)
        {
            this.DialogueController.ShowCloud(dialogDirectionType);

            SoundManager.Instance.Play(SoundType.DialogShow);
        }

        /// <summary>
        /// Showing text also shows PuzzleCompletedPanelGui, and HideDialogCloudAndPers hides it
        /// again, so the panel is up for the length of a dialog. The returned status comes from
        /// DialogueController.ShowText.
        /// </summary>
        public IProcessStatus ShowDialogText(string text)
        {
            this.PuzzleCompletedPanelGui.Show();

            return this.DialogueController.ShowText(text);
        }

        public IProcessStatus HideDialogText()
        {
            return this.DialogueController.HideText();
        }

        public void StartFirework()
        {
            this.FireworkManager.Start();
        }

        /// <summary>
        /// Used both on a speaker change and when a cheat-started dialog ends. It hides
        /// PuzzleCompletedPanelGui along with the speaker and cloud.
        /// </summary>
        public IProcessStatus HideDialogCloudAndPers()
        {
            this.PuzzleCompletedPanelGui.Hide();

            return this.DialogueController.HidePersAndCloud();
        }
    }
}
