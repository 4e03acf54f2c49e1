/*
 * Runs one hog level: HogController wires the GUI panels, the HogProgress model and the effect
 * manager together and drives them every frame. HogDragController turns mouse presses into clicks
 * and drags and reports them back through its IListener, which HogController implements. Most
 * input handlers follow one path: call a HogProgress method, take the MoveResult it returns and
 * pass it to FxManager.Execute. HogFxManager picks a renderer for each FxProcess type, and
 * HogFxProcessRender gives those renderers shared access to the managers plus a timed wait before
 * they ask to be destroyed. The constructor starts the level and executes its first MoveResult, so
 * effects begin before the first OnUpdate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Utils;
using GameLogic;
using DataBaseLib;
using UnityEngine.EventSystems;

namespace GameLogic
{
    /// <summary>
    /// Implements the listener interfaces of the drag controller, grid manager, hint button and
    /// every panel, so all of those call back into this one object; it keeps no gameplay state of
    /// its own beyond the references below.
    /// </summary>
    public class HogController : HogDragController.IListener, LoseWindowPanelGui.IListener, WinWindowPanelGui.IListener, HogGridManager.IListener, InstructionWindowPanelGui.IListener, SettingsPanelGui.IListener, HintButtonGui.IListener
    {
        private readonly List<ItemProgressRender> SelectedItemList = new List<ItemProgressRender>();

        private readonly LoseWindowPanelGui LoseWindowPanelGui;
        private readonly WinWindowPanelGui WinWindowPanelGui;
        private readonly InstructionWindowPanelGui InstructionWindowPanelGui;
        private readonly SettingsPanelGui SettingsPanelGui;
        private readonly ZtmlPanelGui ZtmlPanelGui;
        private readonly ProfileManager ProfileManager;
        
        private readonly HogSceneHierarchy SceneHierarchy;
        private readonly HogGridManager GridManager;
        private readonly HogProgress Progress;
        private readonly HogFxManager FxManager;
        private readonly IStateMachine StateMachine;
        private readonly StateMachineData StateMachineData;
        private readonly HogDragController HogDragController;
        private readonly FireworkManager FireworkManager;
        private readonly ScoreContainerGui ScoreContainerGui;
		private readonly PipelineController PipelineController;

        /// <summary>
        /// Filled once in the constructor with the total sublevel number of the level being played.
        /// </summary>
        private readonly TextGui LevelNumberText;

        public HogController(LoseWindowPanelGui loseWindowPanelGui, WinWindowPanelGui winWindowPanelGui, InstructionWindowPanelGui instructionWindowPanelGui, SettingsPanelGui settingsPanelGui, ScoreContainerGui scoreContainerGui, PipelineController pipelineController, ZtmlPanelGui ztmlPanelGui, IStateMachine stateMachine, StateMachineData stateMachineData, ProfileManager profileManager, HogSceneHierarchy sceneHierarchy, HogGridManager gridManager, HogProgress progress, HogFxManager fxManager, FireworkManager fireworkManager)
        {
            LoseWindowPanelGui = loseWindowPanelGui;
            WinWindowPanelGui = winWindowPanelGui;
            InstructionWindowPanelGui = instructionWindowPanelGui;
            SettingsPanelGui = settingsPanelGui;
            ScoreContainerGui = scoreContainerGui;
            ZtmlPanelGui = ztmlPanelGui;
            ProfileManager = profileManager;
            StateMachine = stateMachine;
            StateMachineData = stateMachineData;
            Progress = progress;
            SceneHierarchy = sceneHierarchy;
            GridManager = gridManager;
            FxManager = fxManager;
            FireworkManager = fireworkManager;
			PipelineController = pipelineController;
            
            // Settings controls are refreshed before anything else, so the panel shows current
            // values when it is first opened.
            SettingsPanelGui.RefreshAll();

            // The drag controller is created here rather than injected, and gets the level's
            // restriction mode, which sets the right edge it clamps dragged items to. EnableDrag
            // set to true sends presses through the OnlyClick / CanDragAndClick branching instead
            // of the click-only branch.
            HogDragController = new HogDragController(sceneHierarchy, progress.StartSettings.RestrictionHogMode);
            HogDragController.EnableDrag = true;
            HogDragController.SetListener(this);

            // Needs a scene object named LevelNumberText to exist when the controller is built.
            LevelNumberText = new TextGui(RenderHelper.Find("LevelNumberText"));
            LevelNumberText.SetText(GameplayHelper.GetSublevelTotalNumber(Progress.StartSettings.LevelIndex));
            
            // Starting the progress comes last, after the drag listener is set, and its result is
            // executed at once so the level's opening effects play.
            MoveResult moveResult = Progress.Start();
            FxManager.Execute(moveResult);
        }

        /// <summary>
        /// Only these four panels are re-localized; ZtmlPanelGui and ScoreContainerGui are left as
        /// they are.
        /// </summary>
        public void RefreshLocalization()
        {
            SettingsPanelGui.RefreshLocalization();
            LoseWindowPanelGui.RefreshLocalization();
            InstructionWindowPanelGui.RefreshLocalization();
            WinWindowPanelGui.RefreshLocalization();
        }
        
        public void OnUpdate(float elapse)
        {
            // Progress is advanced first so the timer checks below see this frame's elapsed time.
            // After that come input, then panels and managers.
            Progress.OnUpdate(elapse);
            
            HogDragController.OnUpdate(elapse);
            LoseWindowPanelGui.OnUpdate(elapse);
            WinWindowPanelGui.OnUpdate(elapse);
            InstructionWindowPanelGui.OnUpdate(elapse);
            SettingsPanelGui.OnUpdate(elapse);
            ZtmlPanelGui.OnUpdate(elapse);
            ScoreContainerGui.OnUpdate(elapse);
			PipelineController.OnUpdate();
            FireworkManager.OnUpdate(elapse);

            // Each timer check is independent, so restriction change, shuffle, bubble spawn and
            // queue removal can all fire and execute their results in the same frame.
            if (Progress.CheckRestrictionTimer())
            {
                MoveResult moveResult = Progress.ChangeRestriction();
                FxManager.Execute(moveResult);
            }
            
            if (Progress.CheckShuffleTimer())
            {
                MoveResult moveResult = Progress.MakeShuffle();
                FxManager.Execute(moveResult);
            }

            if (Progress.CheckBubbleTimer())
            {
                // The item currently held by the drag controller, or null, is handed to
                // SpawnBubble. ItemProgressRender is only replaced when a new press selects an
                // item, so after a drag ends it still holds the last pressed item.
                MoveResult moveResult = Progress.SpawnBubble(HogDragController.ItemProgressRender == null ? null : HogDragController.ItemProgressRender.ItemProgress);
                FxManager.Execute(moveResult);
            }

            if (Progress.NeedRemoveItemFromQueue())
            {
                MoveResult moveResult = Progress.RemoveItemFromQueue();
                FxManager.Execute(moveResult);
            }

            // Completion is forced only after FxManager reports no effect in process, so
            // completion effects start after the running ones end. The check repeats every frame
            // while both conditions hold.
            if (Progress.IsGameplayCompleted() && !FxManager.InProcess())
            {
                MoveResult moveResult = Progress.ForceGameplayCompleted();
                FxManager.Execute(moveResult);
            }
        }
        
        /// <summary>
        /// Draws debug buttons with GUILayout, so it must run inside Unity's OnGUI pass. Returns
        /// true if any button was pressed this call. Only Add Hint passes its result to FxManager;
        /// the Lose and Win cheats call Progress and return nothing to execute.
        /// </summary>
        public bool OnCheatGui()
        {
            bool pressed = false;
            if (GUILayout.Button("Add Hint", GUILayout.Width(200), GUILayout.Height(50)))
            {
                FxManager.Execute(Progress.CheatAddHint());
                pressed = true;
            }
            if (GUILayout.Button("Lose", GUILayout.Width(200), GUILayout.Height(50)))
            {
                Progress.CheatLose();
                pressed = true;
            }
            
            if (GUILayout.Button("Win (1000)", GUILayout.Width(200), GUILayout.Height(50)))
            {
                Progress.CheatWin(1000);
                pressed = true;
            }
            
            if (GUILayout.Button("Win (2000)", GUILayout.Width(200), GUILayout.Height(50)))
            {
                Progress.CheatWin(2000);
                pressed = true;
            }
            
            // Prints one label per queued item: its index and its progress value.
            foreach (var item in Progress.ItemQueue)
            {
                GUILayout.Label(item.ItemProgress.Index + " " + item.Progress);
            }
            
            // Time taken so far, as reported by Progress.
            GUILayout.Label(Progress.GetTimeTaken().ToString());
            
            FxManager.OnCheatGui(true);

            return pressed;
        }

        /// <summary>
        /// Called every frame of a drag with the clamped position; the render and the model are
        /// both moved so they stay in step.
        /// </summary>
        public void OnDragProcess(ItemProgressRender itemProgressRender, XVector3<HogCenterLinearSpace3> position)
        {
            itemProgressRender.Position = position;
            Progress.SetPosition(itemProgressRender.ItemProgress, position.Vector3);
        }

        /// <summary>
        /// Does the same as OnDragProcess with the final position; any drop logic beyond storing
        /// the position is not done here.
        /// </summary>
        public void OnDragEnd(ItemProgressRender itemProgressRender, XVector3<HogCenterLinearSpace3> position)
        {
            itemProgressRender.Position = position;
            Progress.SetPosition(itemProgressRender.ItemProgress, position.Vector3);
        }

        public void OnClick(ItemProgressRender itemProgressRender)
        {
            // The render's current position is passed along with the item, so a click after a drag
            // reports where the item was dropped.
            MoveResult moveResult = Progress.OnClick(itemProgressRender.ItemProgress, itemProgressRender.Position.Vector3);
            FxManager.Execute(moveResult);
        }
        
        public void OnClickUndragable(ItemProgressRender itemProgressRender)
        {
            MoveResult moveResult = Progress.OnClickUndragable(itemProgressRender.ItemProgress);
            FxManager.Execute(moveResult);
        }

        public Maybe<ItemProgressRender> GetItemProgressRender(XVector2<RealScreenSpace> mousePosition)
        {
            // Casts a ray from the camera through the mouse position against every collider on
            // HogHelper.HogItemMask, with no distance limit.
            RaycastHit[] hits = LinearSpaceHelper.RaycastAll(SceneHierarchy.CameraLinearSpace3.ToRay3(mousePosition), float.MaxValue, HogHelper.HogItemMask);
            
            // Hits are checked nearest first. A hit that has no item in the grid, or whose item
            // rejects the click at that texture coordinate, falls through to the next-farther hit,
            // so an item behind can be picked.
            foreach (RaycastHit hit in hits.OrderBy(p => p.distance))
            {
                // Unity fills RaycastHit.textureCoord only for MeshCollider hits and returns a
                // zero vector otherwise, so CheckClick gets a meaningful coordinate only from mesh
                // colliders.
                Vector2 coord = hit.textureCoord;
                
                Maybe<ItemProgressRender> itemProgressRender = GridManager.GetItem(hit.transform.gameObject);
                if (itemProgressRender.IsJust && itemProgressRender.Value.CheckClick(coord, hit.transform.gameObject))
                {
                    return itemProgressRender;
                }
            }
 
            // Nothing is returned when no hit passes, including when the ray hits nothing at all.
            return Maybe<ItemProgressRender>.Nothing();
        }

        public bool CanDragAndClick(ItemProgressRender itemProgressRender)
        {
            // Blockers are never dragged or clicked through this path, and the Undraggable and
            // ClickSwap modes turn it off for all items. For example, a normal item in any other
            // mode returns true, while a blocker in the same mode returns false, and the drag
            // controller then calls OnClickUndragable.
            return itemProgressRender.ItemProgress.ItemType != ItemType.Blocker && Progress.StartSettings.DragHogMode != DragHogMode.Undraggable && Progress.StartSettings.DragHogMode != DragHogMode.ClickSwap;
        }

        public bool OnlyClick(ItemProgressRender itemProgressRender)
        {
            // The drag controller checks this before CanDragAndClick, so stars, items in a bubble,
            // and every item in the Undraggable or ClickSwap modes are clicked on press and never
            // dragged.
            return itemProgressRender.ItemProgress.ItemType == ItemType.Star || itemProgressRender.ItemProgress.Bubble || Progress.StartSettings.DragHogMode == DragHogMode.Undraggable || Progress.StartSettings.DragHogMode == DragHogMode.ClickSwap;
        }

        public bool EnableDrag()
        {
            // Gates every new press in the drag controller: presses are ignored outside the
            // Gameplay state or while the win or lose window is visible.
            return Progress.State == HogProgress.StateType.Gameplay && !LoseWindowPanelGui.IsVisible() && !WinWindowPanelGui.IsVisible();
        }

        public void OnHintButtonClick()
        {
            // A hint click with no usable hint does nothing and produces no effects.
            if (Progress.CanUseHint())
            {
                MoveResult moveResult = Progress.UseHint();
                FxManager.Execute(moveResult);
            }
        }

        //-----------------------------
        // LosePanel
        public void OnLosePanelOkButtonClick()
        {
            // Progress decides what follows the lose window's OK; this only executes the returned
            // effects.
            MoveResult moveResult = Progress.OnLosePanelOkButtonClick();
            FxManager.Execute(moveResult);
        }

        //-----------------------------
        // WinWindowPanelGui:
        public void OnWinPanelReplayButtonClick()
        {
            // Pending effects are cleared before the replay's effects are executed, so leftovers
            // from the finished round do not play over the new one.
            MoveResult moveResult = Progress.OnWinReplayClick();
            FxManager.ClearQueue();
            FxManager.Execute(moveResult);
        }
        
        public void OnWinPanelOkButtonClick()
        {
            // Executes whatever Progress returns for closing the win window.
            MoveResult moveResult = Progress.OnWinClick();
            FxManager.Execute(moveResult);
        }

        //-----------------------------
        // SettingsPanelGui
        
        public void OnCloseButtonClick()
        {
            // Despite the handler's name, this opens the settings: Progress is told first, then
            // the Ztml panel and the settings panel are shown with MoveableProcessType.Skip.
            Progress.ShowSettings();
            
            ZtmlPanelGui.SetVisible(true, MoveableProcessType.Skip);
            SettingsPanelGui.SetVisible(true);
        }

        //-----------------------------
        // InstructionPanel
        
        public void OnInstructionButtonClick()
        {
            // Showing and hiding the instruction both go through Progress, so their effects run
            // through the same queue as gameplay.
            MoveResult moveResult = Progress.ShowInstruction();
            FxManager.Execute(moveResult);
        }
        
        public void OnInstructionOkButtonClick()
        {
            MoveResult moveResult = Progress.HideInstruction();
            FxManager.Execute(moveResult);
        }

        //-----------------------------
        // Quit
        void OnQuitClick()
        {
            StateMachine.SetLevelMenuState();
        }

        void OnQuitCancel()
        {
            Progress.HideQuitDialog();
        }
        
        //----------------------
        // SettingsPanelGui.IListener
        
        public void OnSettingsOkButtonClick()
        {
            // Reaching this callback throws: this controller treats an OK click from the settings
            // panel as a case that cannot happen during a level.
            throw new ImpossibleHappenException();
        }
        
        public void OnSettingsSetSoundVolume(float volume)
        {
            // Volumes are written straight into the shared settings manager held in
            // StateMachineData.
            StateMachineData.SettingsManager.SoundVolume.Value = volume;
        }

        public void OnSettingsSetMusicVolume(float volume)
        {
            StateMachineData.SettingsManager.MusicVolume.Value = volume;
        }

        public void OnChangeFullscreen(bool fullscreen)
        {
            // Fullscreen is applied at once through RenderHelper; it is not stored in
            // StateMachineData here.
            RenderHelper.RefreshResolution(fullscreen);
        }

        public void OnChangeCustomCursor(bool customCursor)
        {
            StateMachineData.CursorManager.UseCustomCursor = customCursor;
        }
        
        public void OnSettingsDifficultyButtonClick()
        {
            // Throws like the OK handler: a difficulty change is not accepted during a level.
            throw new ImpossibleHappenException();
        }

        public void OnSettingsRestartButtonClick()
        {
            // Restart clears the pending effects before executing the new start, then closes the
            // Ztml and settings panels that OnCloseButtonClick opened.
            MoveResult moveResult = Progress.Restart();
            FxManager.ClearQueue();
            FxManager.Execute(moveResult);

            ZtmlPanelGui.SetVisible(false, MoveableProcessType.Skip);
            SettingsPanelGui.SetVisible(false);
        }
        
        public void OnSettingsSkipButtonClick()
        {
            // Progress records the skip before the state machine leaves the level for the level
            // menu.
            Progress.Skip();
            
            StateMachine.SetLevelMenuState();
        }
        
        public void OnSettingsLevelMenuButtonClick()
        {
            // Leaves for the level menu without telling Progress anything.
            StateMachine.SetLevelMenuState();
        }
        
        public void OnSelectLanguage(string languageId)
        {
            StateMachine.SwitchLanguage(languageId);
        }
        
        public void OnSettingsBackButtonClick()
        {
            // Reverses OnCloseButtonClick: Progress is told first, then both panels are hidden
            // with MoveableProcessType.Skip.
            Progress.HideSettings();
            
            ZtmlPanelGui.SetVisible(false, MoveableProcessType.Skip);
            SettingsPanelGui.SetVisible(false);
        }
    }
    
    /// <summary>
    /// Runs a three-state press machine each frame: None waits for a press, Prepare tells a click
    /// from a drag by how far the mouse moves, and Drag moves the held item until release.
    /// </summary>
    public class HogDragController
    {
        public interface IListener
        {
            void OnDragProcess(ItemProgressRender itemProgressRender, XVector3<HogCenterLinearSpace3> position);
            void OnDragEnd(ItemProgressRender itemProgressRender, XVector3<HogCenterLinearSpace3> position);
            void OnClick(ItemProgressRender itemProgressRender);
            void OnClickUndragable(ItemProgressRender itemProgressRender);
            Maybe<ItemProgressRender> GetItemProgressRender(XVector2<RealScreenSpace> mousePosition);
            bool CanDragAndClick(ItemProgressRender itemProgressRender);
            bool OnlyClick(ItemProgressRender itemProgressRender);
            bool EnableDrag();
        }

        private enum StateType
        {
            None,
            Prepare,
            Drag
        }

        /// <summary>
        /// Set only when a press on a draggable item enters Prepare; the controller never clears
        /// it.
        /// </summary>
        public ItemProgressRender ItemProgressRender
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Taken from a scene object named EventSystem if one exists; used only to see whether UI
        /// holds the selection.
        /// </summary>
        private readonly EventSystem EventSystem;
        private readonly HogSceneHierarchy HogSceneHierarchy;
        private readonly RestrictionHogMode RestrictionHogMode;
        
        private IListener Listener;
        /// <summary>
        /// When false, a press never starts a drag: only items passing CanDragAndClick are clicked,
        /// at the moment of the press.
        /// </summary>
        public bool EnableDrag;

        /// <summary>
        /// Virtual screen position at the press, compared with the cursor each Prepare frame to
        /// measure movement.
        /// </summary>
        private XVector2<VirtualScreenSpace> ClickPosition;
        /// <summary>
        /// Offset from the cursor to the item in hog-center space, kept so the item does not jump
        /// to the cursor when the drag starts.
        /// </summary>
        private XVectorDelta3<HogCenterLinearSpace3> Delta;
        private StateType State;

        public HogDragController(HogSceneHierarchy hogSceneHierarchy, RestrictionHogMode restrictionHogMode)
        {
            HogSceneHierarchy = hogSceneHierarchy;
            RestrictionHogMode = restrictionHogMode;
            
            var eventSystemGameObject = RenderHelper.Find("EventSystem");
            if (eventSystemGameObject != null)
            {
                EventSystem = eventSystemGameObject.GetComponent<EventSystem>();
            }
        }
        
        public void SetListener(IListener listener)
        {
            Listener = listener;
        }

        public void OnUpdate(float elapse)
        {
            switch (State)
            {
                case StateType.None:
                    // A press is handled only on the frame the left button goes down, while the
                    // listener allows it and no UI object is selected.
                    if (Input.GetMouseButtonDown(0) && Listener.EnableDrag() && NoInterception())
                    {
                        var position = LinearSpaceHelper.GetMouseRealPosition();
                        if (EnableDrag)
                        {
                            var item = Listener.GetItemProgressRender(position);
                            if (item.IsJust)
                            {
                                // OnlyClick is checked first, so a click-only item never reaches
                                // the drag branch even when CanDragAndClick would also be true.
                                if (Listener.OnlyClick(item.Value))
                                {
                                    Listener.OnClick(item.Value);
                                }
                                else if (Listener.CanDragAndClick(item.Value))
                                {
                                    ItemProgressRender = item.Value;
                                    State = StateType.Prepare;
                            
                                    ClickPosition = LinearSpaceHelper.GetMouseVirtualPosition();
                            
                                    var objectPosition = ItemProgressRender.Position;
                                    var mousePosition = HogSceneHierarchy.CameraLinearSpace3.ToXVector3(position);
                                    var mousePositionHogCenterLinearSpace = HogSceneHierarchy.GlobalToHogCenter.Map(mousePosition);
                                    // For example, an item at (2, 1) pressed where the cursor maps
                                    // to (1.5, 0.5) gives Delta (0.5, 0.5); a later cursor at (3,
                                    // 2) then places the item at (3.5, 2.5).
                                    Delta = objectPosition - mousePositionHogCenterLinearSpace;

                                    Debug.Log("Start drag");
                                }
                                else
                                {
                                    Listener.OnClickUndragable(item.Value);
                                }
                            }
                        }
                        else
                        {
                            // Click-only branch: the click fires on the press itself, and items
                            // failing CanDragAndClick, such as blockers, are ignored without
                            // calling OnClickUndragable.
                            var item = Listener.GetItemProgressRender(position);
                            if (item.IsJust)
                            {
                                if (Listener.CanDragAndClick(item.Value))
                                {
                                    Listener.OnClick(item.Value);
                                }
                            }
                        }
                    }
                    break;
                case StateType.Prepare:
                    var prepareMousePosition = LinearSpaceHelper.GetMouseVirtualPosition();
                    // Distance is measured in virtual screen space. For example, a press at (100,
                    // 100) with the cursor now at (102, 103) gives a length of about 3.6, which is
                    // over 3, so the drag starts.
                    var prepareDelta = ClickPosition - prepareMousePosition;
                    float prepareDistance = prepareDelta.Vector2.magnitude;
                    
                    // Release is checked before distance, so a release on the same frame as a
                    // large move still counts as a click. Here the click fires on release, not on
                    // the press.
                    if (Input.GetMouseButtonUp(0))
                    {
                        Listener.OnClick(ItemProgressRender);
                        State = StateType.None;
                    }
                    else if (prepareDistance > 3)
                    {
                        State = StateType.Drag;
                    }
                    break;
                case StateType.Drag:
                {
                    var mousePosition = LinearSpaceHelper.GetMouseRealPosition();
                    var mousePositionGlobalLinearSpace = HogSceneHierarchy.CameraLinearSpace3.ToXVector3(mousePosition);
                    var mousePositionHogCenterLinearSpace = HogSceneHierarchy.GlobalToHogCenter.Map(mousePositionGlobalLinearSpace);
                    // The item follows the cursor plus Delta and is then clamped to the field: X
                    // between HogLeft and the restriction-dependent right edge, and Y between
                    // HogBottom and HogTop.
                    var position = mousePositionHogCenterLinearSpace + Delta;
                    if (position.X > HogHelper.GetHogRight(RestrictionHogMode))
                    {
                        position.X = HogHelper.GetHogRight(RestrictionHogMode);
                    }

                    if (position.X < HogHelper.HogLeft)
                    {
                        position.X = HogHelper.HogLeft;
                    }

                    if (position.Y > HogHelper.HogTop)
                    {
                        position.Y = HogHelper.HogTop;
                    }

                    if (position.Y < HogHelper.HogBottom)
                    {
                        position.Y = HogHelper.HogBottom;
                    }

                    // Reported on every Drag frame, including the release frame, so OnDragEnd
                    // always gets the same position the last OnDragProcess did.
                    Listener.OnDragProcess(ItemProgressRender, position);

                    if (Input.GetMouseButtonUp(0))
                    {
                        // The state is reset before OnDragEnd is called, so a listener that reacts
                        // to the drop sees the controller idle.
                        State = StateType.None;
                        Listener.OnDragEnd(ItemProgressRender, position);
                    }
                    break;
                }
            }
        }

        private bool NoInterception()
        {
            // Any currently selected UI object blocks new presses on items.
            return EventSystem.currentSelectedGameObject == null;
        }
    }

    /// <summary>
    /// Maps each FxProcess subclass to its renderer and exposes the GUI panels and managers those
    /// renderers work on through HogFxProcessRender.
    /// </summary>
    public class HogFxManager : FxController, IFireworkFxController
    {
        public readonly HogGridManager GridManager;
        public readonly LoseWindowPanelGui LoseWindowPanelGui;
        public readonly WinWindowPanelGui WinWindowPanelGui;
        public readonly FireworkManager FireworkManager;
        public readonly ZtmlPanelGui ZtmlPanelGui;
        public readonly InstructionWindowPanelGui InstructionWindowPanelGui;
        public readonly ScoreContainerGui ScoreContainerGui;
		public readonly PipelineController PipelineController;
            
        public HogFxManager(HogGridManager gridManager, LoseWindowPanelGui loseWindowPanelGui, WinWindowPanelGui winWindowPanelGui, FireworkManager fireworkManager, ZtmlPanelGui ztmlPanelGui, InstructionWindowPanelGui instructionWindowPanelGui, ScoreContainerGui scoreContainerGui, PipelineController pipelineController)
        {
            GridManager = gridManager;
            LoseWindowPanelGui = loseWindowPanelGui;
            WinWindowPanelGui = winWindowPanelGui;
            FireworkManager = fireworkManager;
            ZtmlPanelGui = ztmlPanelGui;
            InstructionWindowPanelGui = instructionWindowPanelGui;
            ScoreContainerGui = scoreContainerGui;
			PipelineController = pipelineController;
        }
        
        public override FxProcessRender GetFxProcessRender(FxProcess fxProcess)
        {
            // Checks run top to bottom and the first matching type wins, so a process type that
            // derives from another listed type must come before its base. TimeoutFxProcessRender
            // is the only renderer built without this manager.
            if (fxProcess is TimeoutFxProcess)
            {
                return new TimeoutFxProcessRender(fxProcess as TimeoutFxProcess);
            }

            if (fxProcess is HideQueueItemFxProcess)
            {
                return new HideQueueItemFxProcessRender(this, fxProcess as HideQueueItemFxProcess);
            }
            
            if (fxProcess is SetCounterHogFxProcess)
            {
                return new SetCounterHogFxProcessRender(this, fxProcess as SetCounterHogFxProcess);
            }

            if (fxProcess is SetScoreHogFxProcess)
            {
                return new SetScoreHogFxProcessRender(this, fxProcess as SetScoreHogFxProcess);
            }

            if (fxProcess is SelectHogFxProcess)
            {
                return new SelectHogFxProcessRender(this, fxProcess as SelectHogFxProcess);
            }

            if (fxProcess is CombineHogFxProcess)
            {
                return new CombineHogFxProcessRender(this, fxProcess as CombineHogFxProcess);
            }

            if (fxProcess is PickHogFxProcess)
            {
                return new PickHogFxProcessRender(this, fxProcess as PickHogFxProcess);
            }

            if (fxProcess is HideHogFxProcess)
            {
                return new HideHogFxProcessRender(this, fxProcess as HideHogFxProcess);
            }

            if (fxProcess is HideRestrictionHogFxProcess)
            {
                return new HideRestrictionHogFxProcessRender(this, fxProcess as HideRestrictionHogFxProcess);
            }

            if (fxProcess is ShowRestrictionHogFxProcess)
            {
                return new ShowRestrictionHogFxProcessRender(this, fxProcess as ShowRestrictionHogFxProcess);
            }
            
            if (fxProcess is SetVisibleWasteHogFxProcess)
            {
                return new SetVisibleWasteHogFxProcessRender(this, fxProcess as SetVisibleWasteHogFxProcess);
            }

            if (fxProcess is HintFlashFxProcess)
            {
                return new HintFlashFxProcessRender(this, fxProcess as HintFlashFxProcess);
            }
            
            if (fxProcess is RefreshHintFxProcess)
            {
                return new RefreshHintFxProcessRender(this, fxProcess as RefreshHintFxProcess);
            }
            
            if (fxProcess is PickStarFxProcess)
            {
                return new PickStarFxProcessRender(this, fxProcess as PickStarFxProcess);
            }

            if (fxProcess is HideStarFxProcess)
            {
                return new HideStarFxProcessRender(this, fxProcess as HideStarFxProcess);
            }

            if (fxProcess is ShowLoseWindowFxProcess)
            {
                return new ShowLoseWindowFxProcessRender(this, fxProcess as ShowLoseWindowFxProcess);
            }

            if (fxProcess is ShowWinWindowFxProcess)
            {
                return new ShowWinWindowFxProcessRender(this, fxProcess as ShowWinWindowFxProcess);
            }
            
            if (fxProcess is HideWinWindowFxProcess)
            {
                return new HideWinWindowFxProcessRender(this, fxProcess as HideWinWindowFxProcess);
            }

            if (fxProcess is StartFireworkFxProcess)
            {
                return new StartFireworkFxProcessRender(this, fxProcess as StartFireworkFxProcess);
            }

            if (fxProcess is InitHogFxProcess)
            {
                return new InitHogFxProcessRender(this, fxProcess as InitHogFxProcess);
            }

            if (fxProcess is HideAllHogFxProcess)
            {
                return new HideAllHogFxProcessRender(this, fxProcess as HideAllHogFxProcess);
            }

            if (fxProcess is ClickBlockerFxProcess)
            {
                return new ClickBlockerFxProcessRender(this, fxProcess as ClickBlockerFxProcess);
            }

            if (fxProcess is ShowInstructionFxProcess)
            {
                return new ShowInstructionFxProcessRender(this, fxProcess as ShowInstructionFxProcess);
            }

            if (fxProcess is HideInstructionFxProcess)
            {
                return new HideInstructionFxProcessRender(this, fxProcess as HideInstructionFxProcess);
            }
            
            if (fxProcess is ItemFlyawayFxProcess)
            {
                return new ItemFlyawayFxProcessRender(this, fxProcess as ItemFlyawayFxProcess);
            }
            
            if (fxProcess is ShuffleHogFxProcess)
            {
                return new ShuffleHogFxProcessRender(this, fxProcess as ShuffleHogFxProcess);
            }
            
            if (fxProcess is BurstBubbleFxProcess)
            {
                return new BurstBubbleFxProcessRender(this, fxProcess as BurstBubbleFxProcess);
            }
            
            if (fxProcess is SpawnBubbleFxProcess)
            {
                return new SpawnBubbleFxProcessRender(this, fxProcess as SpawnBubbleFxProcess);
            }

            // Any process type not listed above throws with its type name, so each new FxProcess
            // subclass needs its own branch here.
            throw new Exception($"Unknown fxProcess with type {fxProcess.GetType().Name}");
        }
        
        public override void Execute(FxProcess fxProcess)
        {
        }

        public void StartFirework()
        {
            // Fireworks are started through the same FireworkManager that HogController updates
            // every frame.
            FireworkManager.Start();
        }
        
        
    }

    /// <summary>
    /// Base for the renderers created by HogFxManager: it keeps the typed process, routes the
    /// shared managers through HogFxManager, and adds a wait phase that ends in SetNeedDestroy.
    /// </summary>
    public abstract class HogFxProcessRender<TFxProcess> : FxProcessRender where TFxProcess : FxProcess
    {
        protected readonly TFxProcess HogFxProcess;
        protected readonly HogFxManager HogFxManager;
        
        /// <summary>
        /// Built with a duration of 1.0, but the wait runs for the time given to FinishStartWait,
        /// which restarts it.
        /// </summary>
        private SimpleAnimator WaitAnimator = new SimpleAnimator(1.0f);

        protected HogFxProcessRender(HogFxManager hogFxManager, TFxProcess fxProcess) : base(fxProcess)
        {
            HogFxManager = hogFxManager;
            HogFxProcess = fxProcess;
        }

        protected HogSceneHierarchy SceneHierarchy
        {
            // The scene hierarchy is reached through the grid manager, since HogFxManager keeps no
            // direct reference to it.
            get { return HogFxManager.GridManager.SceneHierarchy; }
        }

        protected HogGridManager GridManager
        {
            get { return HogFxManager.GridManager; }
        }

        protected LoseWindowPanelGui LoseWindowPanelGui
        {
            get { return HogFxManager.LoseWindowPanelGui; }
        }

        protected WinWindowPanelGui WinWindowPanelGui
        {
            get { return HogFxManager.WinWindowPanelGui; }
        }

        protected FireworkManager FireworkManager
        {
            get { return HogFxManager.FireworkManager; }
        }

        protected ScoreContainerGui ScoreContainerGui
        {
            get { return HogFxManager.ScoreContainerGui; }
        }

        protected ZtmlPanelGui ZtmlPanelGui
        {
            get { return HogFxManager.ZtmlPanelGui; }
        }

        protected PipelineController PipelineController
        {
            get { return HogFxManager.PipelineController; }
        }
        
        public override void OnUpdateProcess(float elapse)
        {
            // Each frame the wait animator is advanced. While it runs, OnWaitUpdate gets its
            // progress; once it reports finished, OnWaitEnd runs and then the render asks to be
            // destroyed.
            WaitAnimator.OnUpdate(elapse);
            if (WaitAnimator.InProgress)
            {
                OnWaitUpdate(elapse, WaitAnimator.Progress);
            }

            if (WaitAnimator.Finished)
            {
                OnWaitEnd();
                SetNeedDestroy();
            }
        }

        /// <summary>
        /// Hook for subclasses, called every frame of the wait with the animator's progress.
        /// </summary>
        protected virtual void OnWaitUpdate(float elapse, float progress)
        {
        }
        
        /// <summary>
        /// Hook for subclasses, called once just before SetNeedDestroy.
        /// </summary>
        protected virtual void OnWaitEnd()
        {
        }

        protected void FinishStartWait(float time)
        {
            // Subclasses call this to end their main phase: Finish is called first, then the wait
            // starts for time seconds, and OnUpdateProcess drives OnWaitUpdate and OnWaitEnd from
            // there.
            Finish();
            WaitAnimator.Start(time);
        }
    }
}
