/*
 * Runs the store screen. On construction it sets item visibility from the profile and then calls
 * Sync. Sync either shows a one-time greeting or, when arriving from a puzzle, queues reveal
 * effects for newly unlocked episode items, a firework after the last episode's item, and any
 * episode-start or final dialogs. All queued effects are gathered in one MoveResult and handed to
 * StoreFxController to play. Dialog progress is held in CurrentDialog, CurrentDialogPhraseIndex
 * and DialogStartedByCheat. OnUpdate advances a phrase on a left click only when no effect is
 * running, then at the end either goes to the level menu or, for cheat dialogs, hides the dialog
 * and stays.
 */
using Utils;
using UnityEngine;
using DataBaseLib;
using System.Linq;

namespace GameLogic
{
    public class StoreController : StoreTopRightPanelGui.IListener
    {
        private readonly StoreFxController StoreFxController;
        private readonly StoreSceneHierarchy StoreSceneHierarchy;
        private readonly StoreTopRightPanelGui StoreTopRightPanelGui;
        private readonly ZtmlPanelGui ZtmlPanelGui;
        private readonly DialogueController DialogueController;
        private readonly PuzzleCompletedPanelGui PuzzleCompletedPanelGui;
        private readonly FireworkManager FireworkManager;

        private readonly StateMachineData StateMachineData;
        private readonly IStateMachine StateMachine;
        /// <summary>
        /// Fixed for the controller's lifetime; it decides which branch Sync takes.
        /// </summary>
        private readonly bool FromPuzzle;

        public StoreController(
            bool fromPuzzle,
            StoreSceneHierarchy storeSceneHierarchy,
            StoreFxController storeFxController,
            StoreTopRightPanelGui storeTopRightPanelGui,
            ZtmlPanelGui ztmlPanelGui,
            DialogueController dialogueController,
            PuzzleCompletedPanelGui puzzleCompletedPanelGui,
            FireworkManager fireworkManager,
            StateMachineData stateMachineData,
            IStateMachine stateMachine
        )
        {
            this.FromPuzzle = fromPuzzle;

            this.StoreTopRightPanelGui = storeTopRightPanelGui;

            this.StateMachine = stateMachine;
            this.StateMachineData = stateMachineData;

            this.ZtmlPanelGui = ztmlPanelGui;
            this.DialogueController = dialogueController;
            this.PuzzleCompletedPanelGui = puzzleCompletedPanelGui;
            this.FireworkManager = fireworkManager;

            this.StoreSceneHierarchy = storeSceneHierarchy;
            this.StoreFxController = storeFxController;

            // Refresh runs before Sync so items already shown on a past visit are visible at once.
            // Only items whose visual status is still None get a reveal effect.
            this.StoreFxController.Refresh();

            // Sync runs inside the constructor, so its effects are queued and started before
            // OnEnter is called.
            this.Sync();
        }

        public void OnEnter(
            AnimationTriggerType closeButtonAnimation,
            AnimationTriggerType leftArrowButtonAnimation,
            AnimationTriggerType rightArrowButtonAnimation)
        {
            this.StoreTopRightPanelGui.Play(closeButtonAnimation);
        }

        private void Sync()
        {
            // Every effect found below is appended to this single MoveResult, which is executed
            // once at the end of Sync, even when nothing was added.
            MoveResult moveResult = new MoveResult();

            if (!this.FromPuzzle)
            {
                // Shown once per profile: SetStoreTextShowed records it, so later non-puzzle
                // visits skip it. Only the first phrase of the PlaygroundGreeting dialog is used,
                // so that dialog must have at least one phrase.
                if (this.StateMachineData.ProfileManager.CurrentProfile.StoreTextShowed == false)
                {
                    DialogTable dialog = this.StateMachineData.DataBase.GetDialog(DialogType.PlaygroundGreeting);
                    string text = dialog.DialogPhraseList.First().TranslateText;

                    this.StateMachine.ShowMessagePanel(text, MessagePanelGui.PanelSize.Small);
                    this.StateMachineData.ProfileManager.SetStoreTextShowed();
                }
            }
            else
            {
                // Episodes are visited in index order, and each reveal or dialog is chained with
                // AddAfterLast, so effects play in episode order.
                foreach (var index in SetInfoHelper.EpisodeSet)
                {
                    EpisodeItemStatusLvValue episodeItemStatus = this.StateMachineData.ProfileManager.GetEpisodeItemStatus(index);

                    // An item is revealed only if its logic status is Unlocked while its visual
                    // status is still None. SyncEpisodeItemStatus is then called straight away,
                    // before the effect has played.
                    if (episodeItemStatus.Visual == EpisodeItemStatus.None && episodeItemStatus.Logic == EpisodeItemStatus.Unlocked)
                    {
                        StoreShowItemFxProcess show = new StoreShowItemFxProcess(index);
                        moveResult.AddAfterLast(show);

                        this.StateMachineData.ProfileManager.SyncEpisodeItemStatus(index, true);

                        // The firework is queued right after the reveal of the last episode's
                        // item, and only in the pass that reveals that item.
                        if (index == SetInfoHelper.EpisodeSet.MaxIndex)
                        {
                            StartFireworkFxProcess startFirework = new StartFireworkFxProcess();
                            moveResult.AddAfterLast(startFirework);
                        }
                    }

                    BoolLvValue episodeStartDialogShowed = this.StateMachineData.ProfileManager.GetEpisodeStartDialogShowed(index);
                    // Each start dialog is queued when BecomeTrue holds for the episode's flag,
                    // and the flag is synced before queuing. StartDialog overwrites CurrentDialog,
                    // so if several dialogs are queued in one Sync, OnUpdate steps through the
                    // last one queued.
                    if (episodeStartDialogShowed.BecomeTrue())
                    {
                        this.StateMachineData.ProfileManager.SyncEpisodeStartDialogShowed(index, true);
                        DialogTable dialogTable = DataBaseHelper.GetEpisodeTable(this.StateMachineData.DataBase, index).GetStartDialogTable();

                        this.StartDialog(dialogTable, moveResult, startedByCheat: false);
                    }
                }

                {
                    // Checked after the episode loop, so the final dialog is queued after any
                    // episode dialogs and becomes the current dialog.
                    BoolLvValue finalDialogShowed = this.StateMachineData.ProfileManager.GetFinalDialogShowed();
                    if (finalDialogShowed.BecomeTrue())
                    {
                        this.StateMachineData.ProfileManager.SyncFinalDialogShowed();

                        DialogTable dialogTable = this.StateMachineData.DataBase.GetDialog(DialogType.Final);

                        this.StartDialog(dialogTable, moveResult, startedByCheat: false);
                    }
                }
            }

            this.StoreFxController.Execute(moveResult);
        }

        /// <summary>
        /// Makes dialogTable the current dialog at phrase 0 and queues its opening: start, then the
        /// speaker, then the cloud, then the text, each after the previous one. DialogPhraseList
        /// must not be empty, or the index-0 read throws.
        /// </summary>
        private void StartDialog(DialogTable dialogTable, MoveResult moveResult, bool startedByCheat)
        {
            this.DialogStartedByCheat = startedByCheat;

            this.CurrentDialog = dialogTable;
            this.CurrentDialogPhraseIndex = 0;

            DialogPhraseTable dialogPhraseTable = this.CurrentDialog.DialogPhraseList[CurrentDialogPhraseIndex];

            // Only this first step uses AddAfterLast, so the dialog waits for whatever was queued
            // before it. The next three use Add, and their order comes only from the StartAfter
            // calls below.
            DialogStartFxProcess dialogStartFxProcess = moveResult.AddAfterLast(new DialogStartFxProcess());
            DialogShowPersFxProcess showPers = moveResult.Add(new DialogShowPersFxProcess(dialogPhraseTable.Pers, dialogPhraseTable.Direction));
            DialogShowCloudFxProcess showCloud = moveResult.Add(new DialogShowCloudFxProcess(dialogPhraseTable.Direction));
            DialogShowTextFxProcess showText = moveResult.Add(new DialogShowTextFxProcess(dialogPhraseTable.TranslateText));

            showPers.StartAfter(dialogStartFxProcess);
            showCloud.StartAfter(showPers);
            showText.StartAfter(showCloud);
        }

        /// <summary>
        /// Null means no dialog is active, and OnUpdate ignores clicks.
        /// </summary>
        private DialogTable CurrentDialog = null;
        private int CurrentDialogPhraseIndex = 0;
        private bool DialogStartedByCheat = false;

        /// <summary>
        /// True when another phrase follows the current one. With 3 phrases, index 0 and 1 give
        /// true and index 2 gives false.
        /// </summary>
        private bool ExistNextPhrase()
        {
            return this.CurrentDialogPhraseIndex + 1 < this.CurrentDialog.DialogPhraseList.Count;
        }

        /// <summary>
        /// Moves the index forward by one and builds the transition to the new phrase. Callers must
        /// check ExistNextPhrase first, or the second list read goes out of range.
        /// </summary>
        private MoveResult NextDialogPhrase()
        {
            DialogPhraseTable currentPhrase = this.CurrentDialog.DialogPhraseList[this.CurrentDialogPhraseIndex];
            this.CurrentDialogPhraseIndex++;
            DialogPhraseTable nextPhrase = this.CurrentDialog.DialogPhraseList[this.CurrentDialogPhraseIndex];

            MoveResult moveResult = new MoveResult();
            // When the speaker changes, the speaker and cloud are hidden and shown again with the
            // new speaker and direction. When the same speaker continues, only the text is hidden
            // and replaced.
            if (currentPhrase.Pers != nextPhrase.Pers)
            {
                DialogHidePersAndCloudFxProcess hidePersCloud = moveResult.Add(new DialogHidePersAndCloudFxProcess());
                DialogShowPersFxProcess showPers = moveResult.Add(new DialogShowPersFxProcess(nextPhrase.Pers, nextPhrase.Direction));
                DialogShowCloudFxProcess showCloud = moveResult.Add(new DialogShowCloudFxProcess(nextPhrase.Direction));
                DialogShowTextFxProcess showText = moveResult.Add(new DialogShowTextFxProcess(nextPhrase.TranslateText));

                showPers.StartAfter(hidePersCloud);
                showCloud.StartAfter(showPers);
                showText.StartAfter(showCloud);
            }
            else
            {
                DialogHideTextFxProcess hideText = moveResult.AddAfterLast(new DialogHideTextFxProcess());
                DialogShowTextFxProcess showText = moveResult.Add(new DialogShowTextFxProcess(nextPhrase.TranslateText));

                showText.StartAfter(hideText);
            }

            return moveResult;
        }

        /// <summary>
        /// Ticks every scene and GUI object each frame, then handles a dialog click.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            this.StoreSceneHierarchy.OnUpdate(elapse);
            this.StoreFxController.OnUpdate(elapse);
            this.StoreTopRightPanelGui.OnUpdate(elapse);
            this.ZtmlPanelGui.OnUpdate(elapse);
            this.DialogueController.OnUpdate(elapse);
            this.PuzzleCompletedPanelGui.OnUpdate(elapse);
            this.FireworkManager.OnUpdate(elapse);

            // A click counts only while a dialog is active, no effect is still running, and the
            // left button went down in this frame, so a phrase cannot be skipped during its
            // animation.
            if (this.CurrentDialog != null && this.StoreFxController.InProcess() == false && Input.GetMouseButtonDown(0) == true)
            {
                if (this.ExistNextPhrase())
                {
                    MoveResult moveResult = this.NextDialogPhrase();
                    this.StoreFxController.Execute(moveResult);
                }
                else if (!this.DialogStartedByCheat)
                {
                    // The last phrase of a Sync-started dialog leaves the store for the level
                    // menu. CurrentDialog stays set.
                    this.StateMachine.SetLevelMenuState();
                }
                else
                {
                    // A cheat-started dialog ends in place: the speaker and cloud are hidden and
                    // CurrentDialog is cleared, so later clicks are ignored and the store stays
                    // open.
                    MoveResult moveResult = new MoveResult();
                    DialogHidePersAndCloudFxProcess hide = moveResult.AddAfterLast(new DialogHidePersAndCloudFxProcess());
                    this.StoreFxController.Execute(moveResult);

                    this.CurrentDialog = null;
                }
            }
        }

        public void OnCloseButtonClick()
        {
            // Wired to the close button through StoreTopRightPanelGui.SetListener.
            GameplayHelper.SetMainMenuState(this.StateMachine);
        }

        public void OnDialogButtonClick()
        {
            this.StateMachine.SetLevelMenuState();
        }

        /// <summary>
        /// Draws a "play dialog" button for each episode plus a "play final" button. A click starts
        /// that dialog at once, marked as cheat-started, in its own MoveResult, and returns true.
        /// Buttons after the clicked one are not drawn in that pass. Returns false when nothing was
        /// clicked.
        /// </summary>
        public bool OnCheatGui()
        {
            foreach (var index in SetInfoHelper.EpisodeSet)
            {
                if (GUILayout.Button("play dialog " + index))
                {
                    MoveResult moveResult = new MoveResult();
                    DialogTable dialogTable = DataBaseHelper.GetEpisodeTable(this.StateMachineData.DataBase, index).GetStartDialogTable();

                    this.StartDialog(dialogTable, moveResult, startedByCheat: true);
                    this.StoreFxController.Execute(moveResult);
                    return true;
                }
            }

            if (GUILayout.Button("play final"))
            {
                MoveResult moveResult = new MoveResult();
                DialogTable dialogTable = this.StateMachineData.DataBase.GetDialog(DialogType.Final);

                this.StartDialog(dialogTable, moveResult, startedByCheat: true);
                this.StoreFxController.Execute(moveResult);
                return true;
            }

            return false;
        }
    }
}
