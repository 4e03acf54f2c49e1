/*
 * Wraps the scene object named StoreTopRightPanelGui and its CloseButton child, a tooltip button
 * using the TooltipStoreClose text. SetListener binds the button's click to
 * listener.OnCloseButtonClick with the Click1 sound. Show runs the base show and then the button's
 * show animation.
 */
using UnityEngine.Events;

using UnityEngine;
using Utils;
using DataBaseLib;

namespace GameLogic
{
    public class StoreTopRightPanelGui : AnimGameObjectGui
    {
        public interface IListener
        {
            void OnCloseButtonClick();
        }

        private readonly IListener Listener;

        private readonly TooltipAnimButtonGui CloseButton;

        private StoreTopRightPanelGui(
            IStateMachineShowTooltipPanel stateMachine,
            GameObject gameObject) : base(gameObject)
        {
            // Needs a child named "CloseButton" under the panel object.
            CloseButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipStoreClose, stateMachine, GetChild("CloseButton"));
        }

        public void OnUpdate(float elapse)
        {
            this.CloseButton.OnUpdate(elapse);
        }
        
        /// <summary>
        /// Finds the panel by its scene object name and wraps it.
        /// </summary>
        public static StoreTopRightPanelGui Find(IStateMachineShowTooltipPanel stateMachine)
        {
            GameObject gameObject = RenderHelper.Find("StoreTopRightPanelGui");
            return new StoreTopRightPanelGui(stateMachine, gameObject);
        }

        public void SetListener(IListener listener)
        {
            CloseButton.SetClickAction(new UnityAction(listener.OnCloseButtonClick), SoundType.Click1);
        }

        public override void Show()
        {
            base.Show();

            this.CloseButton.ShowAnimation();
        }
    }
}
