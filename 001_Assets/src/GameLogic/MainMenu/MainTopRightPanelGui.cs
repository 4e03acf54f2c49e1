/*
 * Wraps the top-right corner panel, found by name in the scene, which holds one tooltip close
 * button. SetListener routes its click to IListener.OnCloseButtonClick. OnUpdate forwards the
 * frame time to the button, and Show plays the button's show animation after the base show.
 */
using UnityEngine.Events;

namespace GameLogic
{
    public class MainTopRightPanelGui : AnimGameObjectGui
    {
        #region Fields

        private readonly IListener Listener;

        private readonly TooltipAnimButtonGui CloseButton;

        #endregion

        #region Operation

        private MainTopRightPanelGui(IStateMachineShowTooltipPanel stateMachine, UnityEngine.GameObject gameObject)
            : base(gameObject)
        {
            this.CloseButton = new TooltipAnimButtonGui(DataBaseLib.LocalizedTextType.TooltipCloseApplication, stateMachine, this.GetChild("CloseButton"));
        }

        /// <summary>
        /// Builds a new wrapper around the scene object named MainTopRightPanelGui on every call.
        /// </summary>
        public static MainTopRightPanelGui Find(IStateMachineShowTooltipPanel stateMachine)
        {
            var gameObject = RenderHelper.Find("MainTopRightPanelGui");
            return new MainTopRightPanelGui(stateMachine, gameObject);
        }

        public void SetListener(IListener listener)
        {
            this.CloseButton.SetClickAction(listener.OnCloseButtonClick, DataBaseLib.SoundType.Click1);
        }

        /// <summary>
        /// Only the close button is updated; no base update is called.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            this.CloseButton.OnUpdate(elapse);
        }

        public override void Show()
        {
            base.Show();
            this.CloseButton.ShowAnimation();
        }

        #endregion

        #region Classes, Structs & Interface

        /// <summary>
        /// Receives the close button's click.
        /// </summary>
        public interface IListener
        {
            void OnCloseButtonClick();
        }

        #endregion
    }
}
