/*
 * Holds the row of page dots, one per episode, and fades the dot panel with its Visible value.
 * LevelMenuFxController reads PageDotGui to refresh each dot, and SetListener forwards dot clicks
 * together with their episode index.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class LevelPanelGui : GameObjectGui
    {
        readonly GameObjectGui DotPanel;
        public readonly Array1<EpisodeSet, PageDotGui> PageDotGui;
        readonly MoveableBool Visible = new MoveableBool(true);

        LevelPanelGui(IStateMachineShowTooltipPanel stateMachine, GameObject gameObject) : base(gameObject)
        {
            DotPanel = new GameObjectGui(GetChild("DotPanel"));

            PageDotGui = new Array1<EpisodeSet, PageDotGui>(SetInfoHelper.EpisodeSet);
            foreach (var i in PageDotGui.TraverseIndex())
            {
                // Dots are bound by name, "PageDot_" plus the episode index, in episode order.
                PageDotGui[i] = new PageDotGui(DotPanel.GetChild("PageDot_" + i));
            }

            foreach (var i in Helper.TraverseWithIndex(PageDotGui.Traverse()))
            {
                // Dots spread along x between -874 and 874 by their position out of the episode
                // count, all at y 0.
                i.Object.SetLocalPosition(new XVector2<VirtualScreenSpace>(
                    Helper.Interpolate(i.Index, PageDotGui.SetInfo.Count, -874f, 874f),
                    0
                ));
            }

            Visible.SetSpeed(1);
        }

        public static LevelPanelGui Find(IStateMachineShowTooltipPanel stateMachine)
        {
            var gameObject = RenderHelper.Find("LevelPanelGui");
            return new LevelPanelGui(stateMachine, gameObject);
        }

        public void OnUpdate(float elapse)
        {
            Visible.OnUpdate(elapse);
            foreach (var i in PageDotGui)
            {
                i.OnUpdate(elapse);
            }

            // The dot panel's alpha follows Visible after it advances; the dots update separately
            // in the loop above.
            DotPanel.SetCanvasGroupAlpha(Visible.ValueFloat);
        }

        public void SetListener(IListener listener)
        {
            foreach (var i in PageDotGui.TraverseWithIndex())
            {
                // Each click callback keeps its own episodeIndex.
                var episodeIndex = i.Index;
                i.Object.SetClickAction(
                    () => listener.OnDotClick(episodeIndex),
                    SoundType.Click1);
            }
        }

        public void Show()
        {
            Visible.Set(true);
        }

        public void Hide()
        {
            Visible.Set(false);
        }

        public void ShowInstantly()
        {
            Visible.Set(true);
        }

        public interface IListener
        {
            void OnDotClick(Index1<EpisodeSet> episodeIndex);
        }
    }
}
