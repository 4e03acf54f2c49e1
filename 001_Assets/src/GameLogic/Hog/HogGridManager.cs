/*
 * Builds and drives the on-screen view of one hidden-object round from a HogProgress model. The
 * constructor looks up the frame, panels and buttons, and one restriction box per restriction
 * index in the scene. It also picks a level background and loads an optional bubble texture. Init
 * rebuilds one ItemProgressRender per entry of Progress.ItemProgressList in the same order, so an
 * integer index given to FlyAway or ShowAtStart addresses the model list too. OnUpdate advances a
 * shared snake shift during gameplay and ticks every render and GUI element each frame. As
 * IMaterialStorage it caches materials per atlas for the item renders it creates.
 */
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using UnityEngine;
using UnityEngine.Events;
using Utils;

namespace GameLogic
{
    public class HogGridManager : IMaterialStorage
    {
        /// <summary>
        /// Callback target for the close and instruction buttons; because it extends
        /// HintButtonGui.IListener, the same object also receives the hint button callbacks.
        /// </summary>
        public interface IListener : HintButtonGui.IListener
        {
            void OnCloseButtonClick();

            void OnInstructionButtonClick();
        }

        /// <summary>
        /// Item renders in the same order as Progress.ItemProgressList once Init has run; each Init
        /// destroys and rebuilds them.
        /// </summary>
        private readonly List<ItemProgressRender> ItemProgressRenderList = new List<ItemProgressRender>();

        /// <summary>
        /// Materials created by GetSharedMaterial, reused for every later request with an equal
        /// MaterialPair.
        /// </summary>
        private readonly Dictionary<MaterialPair, Material> SharedMaterialDict = new Dictionary<MaterialPair, Material>();

        private readonly ILocalizer Localizer;
        private readonly AssetBundleManager AssetBundleManager;
        private readonly HogProgress Progress;
        public readonly HogSceneHierarchy SceneHierarchy;
        public readonly ScorePanelGui ScorePanelGui;
        public readonly CounterPanelGui CounterPanelGui;
        public readonly TimerPanelGui TimerPanelGui;
        public readonly HintButtonGui HintButtonGui;
        public readonly PipelineGameobject PipelineGameobject;
        public readonly GameObjectGui HogFrame;
        public readonly GameObjectGui HogFrame2;
        public readonly ImageGui BlueBackground;

        public readonly TooltipAnimButtonGui CloseButton;
        public readonly TooltipAnimButtonGui InstructionButton;

        private readonly GlobalSettings GlobalSettings;

        /// <summary>
        /// One restriction box render per RestrictionSet index, all created in the constructor.
        /// </summary>
        private readonly Array1<RestrictionSet, RestrictionProgressRender> RestrictionRenderArray;

        /// <summary>
        /// Gameplay time summed by OnUpdate and passed to every item render and to FlyAway to find
        /// an item's current spot; Init sets it back to zero.
        /// </summary>
        private float SnakeTotalShift;

        /// <summary>
        /// Empty when the puzzle bundle has no bubble texture; handed unchanged to each item
        /// render.
        /// </summary>
        private Maybe<Texture> BubbleTextureMaybe;

        public HogGridManager(ILocalizer localizer, AssetBundleManager assetBundleManager, IStateMachineShowTooltipPanel stateMachine, HogProgress progress, HogSceneHierarchy sceneHierarchy, GlobalSettings globalSettings)
        {
            AssetBundleManager = assetBundleManager;
            Localizer = localizer;
            Progress = progress;
            SceneHierarchy = sceneHierarchy;
            GlobalSettings = globalSettings;

            HogFrame = new GameObjectGui(RenderHelper.Find("HogFrame"));
            HogFrame2 = new GameObjectGui(RenderHelper.Find("HogFrame2"));
            BlueBackground = new ImageGui(HogFrame2.GetChild("BlueBackground"));

            CloseButton = new TooltipAnimButtonGui(LocalizedTextType.Close, stateMachine, HogFrame.GetChild("CloseButton"));
            InstructionButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipHogInstruction, stateMachine, HogFrame.GetChild("InstructionButton"));

            ScorePanelGui = ScorePanelGui.Find(localizer);
            CounterPanelGui = CounterPanelGui.Find();
            TimerPanelGui = TimerPanelGui.Find(Progress);
            HintButtonGui = HintButtonGui.Find(Progress.HintProgress, stateMachine);
            PipelineGameobject = PipelineGameobject.Find();

            var boxContainer = sceneHierarchy.SceneCanvas3.GameObject.GetChild("BoxContainer");

            RestrictionRenderArray = new Array1<RestrictionSet, RestrictionProgressRender>(SetInfoHelper.RestrictionSet);

            // Each index is bound to the child named "Box" plus that index and to the restriction
            // progress with the same index. The boxes use shape restrictions only in
            // ShapeRestriction mode and stay hidden when the mode is No.
            foreach (var index in RestrictionRenderArray.TraverseIndex())
            {
                var box = boxContainer.GetChild("Box" + index);
                RestrictionRenderArray[index] = new RestrictionProgressRender(progress.RestrictionArray[index], box, Progress.StartSettings.RestrictionHogMode == RestrictionHogMode.ShapeRestriction, this);
                RestrictionRenderArray[index].SetVisible(Progress.StartSettings.RestrictionHogMode != RestrictionHogMode.No);
            }

            SetLevelBackground();

            // The pipeline object is shown only in Expert mode; every other mode disables it.
            if (progress.GameplayMode == GameplayMode.Expert)
            {
                PipelineGameobject.Show();
            }
            else
            {
                PipelineGameobject.Disable();
            }

            BubbleTextureMaybe = AssetBundleManager.LoadIfExist<Texture>(
                AssetBundleManager.AssetType.PuzzleTextures,
                "bubble");
        }

        public bool Inited { get; private set; }

        /// <summary>
        /// Wires the hint, close and instruction buttons to one listener; both frame buttons play
        /// Click1.
        /// </summary>
        public void SetListener(IListener listener)
        {
            HintButtonGui.SetListener(listener);
            CloseButton.SetClickAction(listener.OnCloseButtonClick, SoundType.Click1);
            InstructionButton.SetClickAction(listener.OnInstructionButtonClick, SoundType.Click1);
        }

        /// <summary>
        /// Call once the model is ready and before ShowAtStart. It rebuilds all item renders from
        /// the current progress, destroying renders from an earlier round first so they are not
        /// left in the scene.
        /// </summary>
        public void Init()
        {
            Inited = true;
            SnakeTotalShift = 0f;

            HintButtonGui.Refresh(MoveableProcessType.Skip);
            ScorePanelGui.Set(Progress.Score, MoveableProcessType.Skip);
            CounterPanelGui.Set(Progress.MatchCount);

            foreach (var itemProgressRender in ItemProgressRenderList)
            {
                itemProgressRender.Destroy();
            }

            ItemProgressRenderList.Clear();

            // Renders are added in model order, which keeps list indices aligned with
            // Progress.ItemProgressList.
            foreach (var itemProgress in Progress.ItemProgressList)
            {
                ItemProgressRenderList.Add(new ItemProgressRender(SceneHierarchy, itemProgress, this, Progress.StartSettings, BubbleTextureMaybe, GlobalSettings.BubbleScale));
            }

            if (Progress.StartSettings.RestrictionHogMode != RestrictionHogMode.No)
            {
                foreach (var restriction in RestrictionRenderArray)
                {
                    restriction.Show(restriction.RestrictionProgress.ItemTemplate);
                }
            }

            // Items start hidden with Skip, so they appear only when ShowAtStart fades them in.
            foreach (var itemProgressRender in ItemProgressRenderList)
            {
                itemProgressRender.SetVisible(false, 2f, MoveableProcessType.Skip);
            }
        }

        /// <summary>
        /// Marks the grid uninitialised and fades every item out with Process; the renders stay in
        /// the list until the next Init destroys them.
        /// </summary>
        public void HideAll()
        {
            Inited = false;

            foreach (var itemProgressRender in ItemProgressRenderList)
            {
                itemProgressRender.StopPipelineAnimation();
                itemProgressRender.SetVisible(false, 2f, MoveableProcessType.Process);
            }
        }

        public int GetCount()
        {
            return ItemProgressRenderList.Count;
        }

        /// <summary>
        /// Snaps the item to where the snake shift has carried it, then sends it outward to three
        /// times that position from the origin while its bubble bursts and it fades. Example: a
        /// true position of (100, 50) flies towards x 300, y 150 at its layer depth.
        /// </summary>
        public void FlyAway(int index)
        {
            var itemProgressRender = ItemProgressRenderList[index];
            var truePosition = itemProgressRender.GetTruePosition(SnakeTotalShift);
            var position = HogHelper.GetItemPosition(truePosition, itemProgressRender.ItemProgress.Layer);
            var outerPosition = HogHelper.GetItemPosition(truePosition * 3f, itemProgressRender.ItemProgress.Layer);
            itemProgressRender.Position = position;
            itemProgressRender.MoveTo(outerPosition, 4f, Helper.Square);
            itemProgressRender.BurstBubble();
            itemProgressRender.SetVisible(false, 2f, MoveableProcessType.Process);
        }

        /// <summary>
        /// Entry animation with shift zero, the value Init sets. The item starts at twice its true
        /// position and slides in to it. It becomes visible only if its model says Visible;
        /// otherwise it moves while hidden.
        /// </summary>
        public void ShowAtStart(int index)
        {
            var itemProgressRender = ItemProgressRenderList[index];
            var truePosition = itemProgressRender.GetTruePosition(0f);
            var position = HogHelper.GetItemPosition(truePosition, itemProgressRender.ItemProgress.Layer);
            var outerPosition = HogHelper.GetItemPosition(truePosition * 2f, itemProgressRender.ItemProgress.Layer);

            itemProgressRender.Position = outerPosition;
            itemProgressRender.MoveTo(position, 4f, Helper.Slow);
            if (itemProgressRender.ItemProgress.Visible)
            {
                itemProgressRender.SetVisible(true, 4f, MoveableProcessType.Process);
            }
        }

        private void SetLevelBackground()
        {
            // Taking the episode index modulo BlueBackgroundCount cycles through the backgrounds;
            // the asset name uses the image index plus one, formatted by Digit2.
            var episodeIndex = SetInfoHelper.GetEpisodeIndex(Progress.StartSettings.LevelIndex);
            var imageIndex = episodeIndex.Value % GameplayHelper.BlueBackgroundCount;
            var sprite = AssetBundleManager.Load<Sprite>(AssetBundleManager.AssetType.BlueBackground, $"00_blue_background_{(imageIndex + 1).Digit2()}");
            BlueBackground.SetSprite(sprite);
        }

        public void OnUpdate(float elapse)
        {
            // The shift grows only while the model is in Gameplay, so items hold their place in
            // other states while their animations keep ticking.
            if (Progress.State == HogProgress.StateType.Gameplay)
            {
                SnakeTotalShift += elapse;
            }

            foreach (var restrictionRender in RestrictionRenderArray)
            {
                restrictionRender.OnUpdate(elapse);
            }

            foreach (var itemRender in ItemProgressRenderList)
            {
                itemRender.OnUpdate(elapse, SnakeTotalShift);
            }

            CounterPanelGui.OnUpdate(elapse);
            TimerPanelGui.OnUpdate(elapse);
            ScorePanelGui.OnUpdate(elapse);
            HintButtonGui.OnUpdate(elapse);
            CloseButton.OnUpdate(elapse);
            InstructionButton.OnUpdate(elapse);
        }

        public IProcessStatus HideRestriction(Index1<RestrictionSet> restrictionIndex)
        {
            return RestrictionRenderArray[restrictionIndex].Hide();
        }

        public IProcessStatus ShowRestriction(Index1<RestrictionSet> restrictionIndex, ItemTemplate itemTemplate)
        {
            return RestrictionRenderArray[restrictionIndex].Show(itemTemplate);
        }

        /// <summary>
        /// Returns Nothing when no render claims the object, because FirstOrDefault yields null and
        /// ToMaybe turns null into Nothing.
        /// </summary>
        public Maybe<ItemProgressRender> GetItem(GameObject go)
        {
            return Traverse().FirstOrDefault(i => i.IsItem(go)).ToMaybe();
        }

        /// <summary>
        /// Stops the hint flash only on renders whose item uses the given template; the overload
        /// below stops it on all of them.
        /// </summary>
        public void StopHintFlash(ItemTemplate itemTemplate)
        {
            foreach (var itemProgressRender in ItemProgressRenderList)
            {
                if (itemProgressRender.ItemProgress.ItemInfo.ItemTemplate == itemTemplate)
                {
                    itemProgressRender.StopHintFlash();
                }
            }
        }

        public void StopHintFlash()
        {
            foreach (var itemProgressRender in ItemProgressRenderList)
            {
                itemProgressRender.StopHintFlash();
            }
        }

        /// <summary>
        /// Unlike the GameObject overload, First throws when no render matches the given progress.
        /// </summary>
        public ItemProgressRender GetItem(ItemProgress itemProgress)
        {
            return Traverse().First(i => i.IsItem(itemProgress));
        }

        public IEnumerable<ItemProgressRender> Traverse()
        {
            return ItemProgressRenderList;
        }

        /// <summary>
        /// Looks up a MaterialPair holding only the atlas name. On a miss it instantiates a copy of
        /// the universal template material, sets the atlas texture as _MainTex and caches it, so
        /// renders sharing an atlas share one material instance.
        /// </summary>
        public Material GetSharedMaterial(string atlasName, bool monochrome)
        {
            var materialPair = new MaterialPair
            {
                AtlasName = atlasName,
            };
            if (SharedMaterialDict.ContainsKey(materialPair))
            {
                return SharedMaterialDict[materialPair];
            }

            var material = Object.Instantiate(RenderHelper.LoadMaterial("HogGameplay/Object_universal_template"));
            material.SetTexture("_MainTex", AssetBundleManager.Load<Texture>(AssetBundleManager.AssetType.Atlas, atlasName));
            SharedMaterialDict.Add(materialPair, material);
            return material;
        }

        /// <summary>
        /// The star GUI position is the hint button's position.
        /// </summary>
        public XVector3<GlobalLinearSpace3> GetStarGuiPosition()
        {
            return HintButtonGui.GetHintButtonPosition();
        }
    }
}
