/*
 * Drives one level box of the level menu. It picks the frame, icon, lock and score panel from the
 * sublevel type and the level state, and fades them in and out with animated values. Set gives an
 * initial snapshot, SetStateType and SetScore change the box later, and OnUpdate advances the
 * animated values each frame and turns them into active flags, alphas and score text. Clicks go to
 * an IListener with the box's level index, and a second callback is paired with the disabled
 * sound.
 */
using DataBaseLib;
using System;
using UnityEngine;
using UnityEngine.Events;
using Utils;

namespace GameLogic
{
    public class LevelBoxGui : TooltipAnimButtonGui
    {
        readonly ILocalizer Localizer;
        readonly ImageGui PuzzleImage;
        readonly ImageGui IconSimpleCurrent;
        readonly ImageGui IconSimpleLocked;
        readonly ImageGui IconPuzzleCurrent;
        readonly ImageGui IconPuzzleLocked;
        readonly GameObjectGui Frame1;
        readonly GameObjectGui Frame3;
        readonly ImageGui Lock;
        readonly TextGui SublevelIndexCurrent;
        readonly TextGui SublevelIndexLocked;
        readonly GameObjectGui ScorePanel;
        readonly TextGui ScoreText;
        readonly AssetBundleManager AssetBundleManager;
        public readonly Index2<LevelSet> LevelIndex;
        /// <summary>
        /// Cached by Set; SetStateType reads this field to choose icons, so Set has to run before
        /// it.
        /// </summary>
        SublevelType SublevelType;
        Utils.MoveableBool LockVisible = new Utils.MoveableBool(false);
        Utils.MoveableFloat ScoreMoveable = new Utils.MoveableFloat(0);
        /// <summary>
        /// Last whole score shown, so the score text is rebuilt only when the animated score
        /// reaches a new integer.
        /// </summary>
        VersionValue<int> ScoreVersion = new VersionValue<int>(0);
        Utils.MoveableBool IconSimpleCurrentVisible = new Utils.MoveableBool(false);
        Utils.MoveableBool IconSimpleLockedVisible = new Utils.MoveableBool(false);
        Utils.MoveableBool IconPuzzleCurrentVisible = new Utils.MoveableBool(false);
        Utils.MoveableBool IconPuzzleLockedVisible = new Utils.MoveableBool(false);
        float Time;


        /// <summary>
        /// Binds each child by name from the prefab, then places the box in the menu grid by its
        /// sublevel's position within the episode.
        /// </summary>
        LevelBoxGui(GameObjectGui parent, Index2<LevelSet> levelIndex, ILocalizer localizer, IStateMachineShowTooltipPanel stateMachine, AssetBundleManager assetBundleManager, GameObject gameObject)
            : base(LocalizedTextType.EmptyString, stateMachine, gameObject)
        {
            LevelIndex = levelIndex;
            AssetBundleManager = assetBundleManager;
            Localizer = localizer;
            PuzzleImage = new ImageGui(GetChild("PuzzleImage"));
            IconSimpleCurrent = new ImageGui(GetChild("IconSimpleCurrent"));
            SublevelIndexCurrent = new TextGui(IconSimpleCurrent.GetChild("SublevelIndex"));
            IconSimpleLocked = new ImageGui(GetChild("IconSimpleLocked"));
            SublevelIndexLocked = new TextGui(IconSimpleLocked.GetChild("SublevelIndex"));
            IconPuzzleCurrent = new ImageGui(GetChild("IconPuzzleCurrent"));
            IconPuzzleLocked = new ImageGui(GetChild("IconPuzzleLocked"));
            Frame1 = new GameObjectGui(GetChild("Frame1"));
            Frame3 = new GameObjectGui(GetChild("Frame3"));
            Lock = new ImageGui(GetChild("Lock"));
            ScorePanel = new GameObjectGui(GetChild("ScorePanel"));
            ScoreText = new TextGui(ScorePanel.GetChild("ScoreText"));
            SetLocalPosition(GetPosition(SetInfoHelper.LevelSet.Projector2.GetProj(levelIndex)));
            SetParent(parent);
        }

        public static LevelBoxGui Create(
            Index2<LevelSet> levelIndex,
            ILocalizer localizer,
            IStateMachineShowTooltipPanel stateMachine,
            GameObjectGui parent,
            AssetBundleManager assetBundleManager)
        {
            // Instantiates the prefab; the constructor is private, so boxes are built through this
            // method.
            var gameObject = RenderHelper.CreateGameObject("Gui/LevelBoxGui");
            return new LevelBoxGui(parent, levelIndex, localizer, stateMachine, assetBundleManager, gameObject);
        }

        public void SetListener(IListener listener)
        {
            // Both callbacks report this box's LevelIndex; the second is paired with the disabled
            // sound, which matches boxes that SetStateType marks unavailable when locked.
            SetClickAction(
                () => listener.OnLevelButtonClick(LevelIndex),
                () => listener.OnLevelButtonClickInactive(LevelIndex),
                SoundType.Click1,
                SoundType.ButtonDisabled);
        }

        static XVector2<VirtualScreenSpace> GetPosition(Index1<SublevelSet> index)
        {
            // Lays boxes out four per row. For internal index 5, i = 1 and j = 1, so the box sits
            // in the second row and second column. Columns spread over x from -710 to 710, and two
            // rows spread over y from 310 down to -290.
            var simpleLevelNumber = SetInfoHelper.SublevelSet.GetInternalIndex(index);
            int i = simpleLevelNumber / 4;
            int j = simpleLevelNumber % 4;
            return new XVector2<VirtualScreenSpace>(
                 Helper.Interpolate(j, 4, -710, 710),
                 Helper.Interpolate(i, 2, 310, -290)
                );
        }

        public void Set(LevelStateType stateType, int scoreCount, Index2<LevelSet> levelIndex)
        {
            SublevelType = GameplayHelper.GetSublevelType(SetInfoHelper.GetSublevelIndex(levelIndex));
            // Frame1 marks a Hog sublevel and Frame3 a Puzzle one; any other type shows neither
            // frame.
            Frame1.SetActive(SublevelType == GameLogic.SublevelType.Hog);
            Frame3.SetActive(SublevelType == GameLogic.SublevelType.Puzzle);

            // The same number goes on both simple icons, because SetStateType decides which of
            // them is visible.
            var levelNumberText = GameplayHelper.GetSublevelTotalNumber(levelIndex);
            SublevelIndexCurrent.SetText(levelNumberText);
            SublevelIndexLocked.SetText(levelNumberText);

            // The score is set directly rather than animated, and its panel shows only for
            // completed levels that are not puzzles.
            ScoreMoveable.Set(scoreCount);
            ScorePanel.SetActive(stateType == LevelStateType.Completed && !(SublevelType == GameLogic.SublevelType.Puzzle));

            // Uses MoveableProcessType.Skip, the same mode the controller's first RefreshAll uses,
            // for the box's first snapshot.
            SetStateType(levelIndex, stateType, MoveableProcessType.Skip);

            // The tooltip comes from a localized template, with {level_number} replaced by the
            // sublevel number.
            var s = Localizer.GetLocalizedText(LocalizedTextType.EpisodeLevelDescription);
            s = s.Replace("{level_number}", levelNumberText);
            SetTooltipText(s);
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            // The animated values advance first, so the flags, text and alphas below use this
            // frame's values.
            ScoreMoveable.OnUpdate(elapse);
            LockVisible.OnUpdate(elapse);
            IconSimpleCurrentVisible.OnUpdate(elapse);
            IconSimpleLockedVisible.OnUpdate(elapse);
            IconPuzzleCurrentVisible.OnUpdate(elapse);
            IconPuzzleLockedVisible.OnUpdate(elapse);

            // An element stays active while its fade value is above zero, so a fade-out finishes
            // before the element is switched off.
            Lock.SetActive(LockVisible.NoZero());
            IconSimpleCurrent.SetActive(IconSimpleCurrentVisible.NoZero());
            IconSimpleLocked.SetActive(IconSimpleLockedVisible.NoZero());
            IconPuzzleCurrent.SetActive(IconPuzzleCurrentVisible.NoZero());
            IconPuzzleLocked.SetActive(IconPuzzleLockedVisible.NoZero());

            // Truncates the animated score. For a move from 0 to 1000, the text changes only when
            // the whole number changes, not on every frame.
            ScoreVersion.Set((int)ScoreMoveable.Current);
            if (ScoreVersion.Changed)
            {
                ScoreText.SetText(Localizer.GetLocalizedNumber(ScoreVersion.CurrentValue));
            }

            Lock.SetColor(RenderHelper.WhiteColor(LockVisible.ValueFloat));
            // The simple icons fade through canvas group alpha, which also fades their
            // SublevelIndex text child; the lock and puzzle icons fade through the alpha of the
            // image colour.
            IconSimpleCurrent.SetCanvasGroupAlpha(IconSimpleCurrentVisible.ValueFloat);
            IconSimpleLocked.SetCanvasGroupAlpha(IconSimpleLockedVisible.ValueFloat);
            IconPuzzleCurrent.SetColor(RenderHelper.WhiteColor(IconPuzzleCurrentVisible.ValueFloat));
            IconPuzzleLocked.SetColor(RenderHelper.WhiteColor(IconPuzzleLockedVisible.ValueFloat));
        }

        public void SetStateType(Index2<LevelSet> levelIndex, LevelStateType stateType, MoveableProcessType skipProcess)
        {
            // A completed puzzle shows the episode's small puzzle background from the asset bundle
            // instead of an icon. The type is computed from levelIndex here rather than taken from
            // the cached field.
            var completePuzzle = stateType == LevelStateType.Completed && GameplayHelper.GetSublevelType(SetInfoHelper.GetSublevelIndex(levelIndex)) == GameLogic.SublevelType.Puzzle;
            PuzzleImage.SetActive(completePuzzle);
            if (completePuzzle)
            {
                var puzzleBackgroundSprite = AssetBundleManager.Load<Sprite>(AssetBundleManager.AssetType.PuzzleBackgroundsSmall, PuzzleHelper.GetPuzzleBackgroundSmallTextureName(SetInfoHelper.GetEpisodeIndex(levelIndex)));
                PuzzleImage.SetSprite(puzzleBackgroundSprite);
            }

            LockVisible.Set(stateType == LevelStateType.Locked, skipProcess);
            // A Hog box keeps its current icon in every state except Locked, including Completed.
            // A Puzzle box shows its current icon only for Unlocked or Skipped, because a
            // completed puzzle shows PuzzleImage instead.
            IconSimpleCurrentVisible.Set(SublevelType == GameLogic.SublevelType.Hog && stateType != LevelStateType.Locked, skipProcess);
            IconSimpleLockedVisible.Set(SublevelType == GameLogic.SublevelType.Hog && stateType == LevelStateType.Locked, skipProcess);
            IconPuzzleCurrentVisible.Set(SublevelType == GameLogic.SublevelType.Puzzle && (stateType == LevelStateType.Unlocked || stateType == LevelStateType.Skipped), skipProcess);
            IconPuzzleLockedVisible.Set(SublevelType == GameLogic.SublevelType.Puzzle && stateType == LevelStateType.Locked, skipProcess);
            // Locked boxes are marked unavailable, which matches the inactive callback given in
            // SetListener.
            SetAvailable(stateType != LevelStateType.Locked);
        }

        public void SetScore(int score)
        {
            // Shows the panel at once and animates the score to the new value over one second with
            // the Slow curve; OnUpdate turns the moving value into text.
            ScorePanel.SetActive(true);
            ScoreMoveable.MoveToWithConstTime(score, 1F, Helper.Slow, MoveableProcessType.Process);
        }

        public Vector3 GetScorePanelWorldPosition()
        {
            return ScorePanel.GetWorldPosition().Vector3;
        }

        public interface IListener
        {
            void OnLevelButtonClick(Index2<LevelSet> levelIndex);
            void OnLevelButtonClickInactive(Index2<LevelSet> levelIndex);
        }
    }
}
