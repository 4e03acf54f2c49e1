/*
 * Turns FX processes produced by puzzle progress into renders that drive the puzzle GUI.
 * PuzzleGuiPack bundles the grid manager and the panels one controller needs, and is handed over
 * once at construction. GetFxProcessRender first asks the puzzle-specific subclass, then matches
 * the shared process types, and throws for anything left. The renders call back into the public
 * methods here to show info, win, achievement and dialog panels. PuzzleFxProcessRender is a fixed
 * half-second render.
 */
using System;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// Read-only bundle built by PuzzleController after its grid manager exists; all fields are set
    /// once in the constructor.
    /// </summary>
    public class PuzzleGuiPack<TPuzzleGridManager> where TPuzzleGridManager : IPuzzleGridManager
    {
        public readonly TPuzzleGridManager GridManager;
        public readonly ZtmlPanelGui ZtmlPanelGui;
        public readonly PuzzleHelpPanelGui PuzzleHelpPanelGui;
        public readonly PuzzleCompletedPanelGui PuzzleCompletedPanelGui;
        public readonly PuzzleTopRightPanelGui PuzzleTopRightPanelGui;
        public readonly PuzzleTopLeftPanelGui PuzzleTopLeftPanelGui;
        public readonly DialogueController DialogueController;
        public readonly AchievementPanelGui AchievementPanelGui;
        public readonly PlatformController PlatformController;

        public PuzzleGuiPack(TPuzzleGridManager gridManager,
                             ZtmlPanelGui ztmlPanelGui,
                             PuzzleHelpPanelGui puzzleHelpPanelGui,
                             PuzzleCompletedPanelGui puzzleCompletedPanelGui,
                             PuzzleTopRightPanelGui puzzleTopRightPanelGui,
                             PuzzleTopLeftPanelGui puzzleTopLeftPanelGui,
                             DialogueController dialogueController,
                             AchievementPanelGui achievementPanelGui,
                             PlatformController platformController)
        {
            GridManager = gridManager;
            ZtmlPanelGui = ztmlPanelGui;
            PuzzleHelpPanelGui = puzzleHelpPanelGui;
            PuzzleCompletedPanelGui = puzzleCompletedPanelGui;
            PuzzleTopRightPanelGui = puzzleTopRightPanelGui;
            PuzzleTopLeftPanelGui = puzzleTopLeftPanelGui;
            DialogueController = dialogueController;
            AchievementPanelGui = achievementPanelGui;
            PlatformController = platformController;
        }
    }

    /// <summary>
    /// Subclasses add renders for their own process types; the shared dialog and panel methods
    /// below serve both IPuzzleFxController and IDialogFxController.
    /// </summary>
    public abstract class PuzzleFxController<TPuzzleGridManager> : FxController, IPuzzleFxController, IDialogFxController
        where TPuzzleGridManager : IPuzzleGridManager
    {
        protected readonly PuzzleGuiPack<TPuzzleGridManager> PuzzleGuiPack;
        protected TPuzzleGridManager GridManager => PuzzleGuiPack.GridManager;
        /// <summary>
        /// Its own unseeded Random, used only for firework placement, so it does not consume values
        /// from the shared game random.
        /// </summary>
        private readonly System.Random Random = new System.Random();

        protected PuzzleFxController(PuzzleGuiPack<TPuzzleGridManager> puzzleGuiPack)
        {
            PuzzleGuiPack = puzzleGuiPack;
        }

        /// <summary>
        /// The subclass is consulted first, so it can claim any process type, including the shared
        /// ones below; returning null hands the process back to the shared matching.
        /// </summary>
        public override FxProcessRender GetFxProcessRender(FxProcess fxProcess)
        {
            var fxProcessRender = GetPuzzleFxProcessRender(fxProcess);
            if (fxProcessRender != null)
                return fxProcessRender;

            if (fxProcess is DummyFxProcess) return new DummyFxProcessRender(fxProcess as DummyFxProcess);
            if (fxProcess is TimeoutFxProcess) return new TimeoutFxProcessRender(fxProcess as TimeoutFxProcess);

            if (fxProcess is PuzzleShowInfoFxProcess)
                return new PuzzleShowInfoFxProcessRender(this, fxProcess as PuzzleShowInfoFxProcess);

            if (fxProcess is PuzzleHideInfoFxProcess)
                return new PuzzleHideInfoFxProcessRender(this, fxProcess as PuzzleHideInfoFxProcess);

            if (fxProcess is PuzzleShowWinPanelFxProcess)
                return new PuzzleShowWinPanelFxProcessRender(this, fxProcess as PuzzleShowWinPanelFxProcess);

            if (fxProcess is DialogStartFxProcess)
                return new DialogStartFxProcessRender(this, fxProcess as DialogStartFxProcess);

            if (fxProcess is DialogShowCloudFxProcess)
                return new DialogShowCloudFxProcessRender(this, fxProcess as DialogShowCloudFxProcess);

            if (fxProcess is DialogShowTextFxProcess)
                return new DialogShowTextFxProcessRender(this, fxProcess as DialogShowTextFxProcess);

            if (fxProcess is DialogHideTextFxProcess)
                return new DialogHideTextFxProcessRender(this, fxProcess as DialogHideTextFxProcess);

            if (fxProcess is PuzzleInitFxProcess)
                return new PuzzleInitFxProcessRender(this, fxProcess as PuzzleInitFxProcess);
            
            if (fxProcess is ShowAchievementWindowFxProcess)
                return new ShowAchievementWindowFxProcessRender(this, fxProcess as ShowAchievementWindowFxProcess);

            if (fxProcess is HideAchievementWindowFxProcess)
                return new HideAchievementWindowFxProcessRender(this, fxProcess as HideAchievementWindowFxProcess);
            
            // Any process type not matched above ends here, with its type name in the message.
            throw new Exception($"Unknown stateFxProcess {fxProcess.GetType().Name.Envelope()}");
        }

        public abstract FxProcessRender GetPuzzleFxProcessRender(FxProcess fxProcess);

        /// <summary>
        /// x comes from NextDouble interpolated between -3 and 3, and y between -2 and 2, at a
        /// fixed z of -2; the fireworks are created relative to the grid's center object.
        /// </summary>
        public IFxObject Fireworks(int type)
        {
            var position = new Vector3((float)Random.NextDouble().Interpolate(-3, 3),
                                 (float)Random.NextDouble().Interpolate(-2, 2), -2);
            return F3DHelper.CreateFireworks(type, GridManager.GetCenterGameObject(), position);
        }

        /// <summary>
        /// Forwards to the grid manager; reached through the render for the process returned by
        /// Progress.Init.
        /// </summary>
        public void Init()
        {
            GridManager.Init();
        }

        /// <summary>
        /// The Ztml panel is shown instantly (Skip) before the help panel, and HideInfo hides the
        /// same pair, so both open and close together.
        /// </summary>
        public void ShowInfo(string description)
        {
            PuzzleGuiPack.ZtmlPanelGui.SetVisible(true, MoveableProcessType.Skip);
            PuzzleGuiPack.PuzzleHelpPanelGui.Show(description);
        }

        public void HideInfo()
        {
            PuzzleGuiPack.ZtmlPanelGui.SetVisible(false, MoveableProcessType.Skip);
            PuzzleGuiPack.PuzzleHelpPanelGui.Hide();
        }

        public void ShowWinPanel()
        {
            PuzzleGuiPack.PuzzleCompletedPanelGui.Show();
        }

        /// <summary>
        /// After the achievement panel opens, platform stats are stored.
        /// </summary>
        public void ShowAchievement(Index1<EpisodeSet> episodeIndex)
        {
            PuzzleGuiPack.ZtmlPanelGui.SetVisible(true, MoveableProcessType.Skip);
            PuzzleGuiPack.AchievementPanelGui.Show(episodeIndex);
            PuzzleGuiPack.PlatformController.StoreStats();
        }

        public void HideAchievement()
        {
            PuzzleGuiPack.ZtmlPanelGui.SetVisible(false, MoveableProcessType.Skip);
            PuzzleGuiPack.AchievementPanelGui.Hide();
        }

        /// <summary>
        /// Throws: puzzles show no dialog characters, so this member is treated as unreachable.
        /// </summary>
        public void ShowPers(DialogPersType dialogPersType, DialogDirectionType dialogDirectionType)
        {
            throw new ImpossibleHappenException();
        }

        /// <summary>
        /// Hides both top panels while a dialog plays; nothing in this class shows them again.
        /// </summary>
        public void StartDialog()
        {
            PuzzleGuiPack.PuzzleTopRightPanelGui.Hide();
            PuzzleGuiPack.PuzzleTopLeftPanelGui.Hide();
        }

        /// <summary>
        /// The dialog sound plays before the cloud appears.
        /// </summary>
        public void ShowDialogCloud(DialogDirectionType dialogDirectionType)
        {
            SoundManager.Instance.Play(SoundType.DialogShow);
            PuzzleGuiPack.DialogueController.ShowCloud(dialogDirectionType);
        }

        /// <summary>
        /// The returned status lets the dialog render wait until the text has finished showing.
        /// </summary>
        public IProcessStatus ShowDialogText(string text)
        {
            return PuzzleGuiPack.DialogueController.ShowText(text);
        }

        public IProcessStatus HideDialogText()
        {
            return PuzzleGuiPack.DialogueController.HideText();
        }

        public IProcessStatus HideDialogCloudAndPers()
        {
            throw new ImpossibleHappenException();
        }
    }

    /// <summary>
    /// Executes its process on the controller, then lives for a fixed time. Time grows by each
    /// frame's elapse and the render is destroyed once it passes 0.5; with 0.2 s frames that
    /// happens on the third update (0.6).
    /// </summary>
    public class PuzzleFxProcessRender<TPuzzleGridManager> : FxProcessRender where TPuzzleGridManager : IPuzzleGridManager
    {
        private readonly PuzzleFxController<TPuzzleGridManager> PuzzleFxController;
        private float Time;
        private const float Duration = 0.50f;

        public PuzzleFxProcessRender(PuzzleFxController<TPuzzleGridManager> puzzleFxController,
                                      FxProcess stateFxProcess) : base(stateFxProcess)
        {
            PuzzleFxController = puzzleFxController;
        }

        public override void OnStartProcess()
        {
            PuzzleFxController.Execute(StateFxProcess);
        }

        public override void OnUpdateProcess(float elapse)
        {
            Time += elapse;
            if (Time > Duration) SetNeedDestroy();
        }

        public override void OnDestroyProcess()
        {
        }
    }
}
