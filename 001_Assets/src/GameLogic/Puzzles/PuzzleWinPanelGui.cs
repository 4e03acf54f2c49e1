/*
 * Win message window with one OK button. It is found in the scene by name and starts inactive,
 * Show makes it visible, and its description text is filled from the localizer only when
 * RefreshLocalization is called.
 */
using DataBaseLib;
using UnityEngine;
using UnityEngine.Events;
using Utils;

namespace GameLogic
{
    public class PuzzleWinPanelGui : WindowPanelGui
    {
        public interface IListener
        {
            void OnPuzzleWinOkButtonClick();
        }

        private readonly ILocalizer Localizer;
        private readonly IListener Listener;
        private readonly TooltipAnimButtonGui OkButton;
        private readonly TextGui Description;

        private PuzzleWinPanelGui(ILocalizer localizer, IStateMachineShowTooltipPanel stateMachine, GameObject gameObject) : base(gameObject)
        {
            Localizer = localizer;
            OkButton = new TooltipAnimButtonGui(LocalizedTextType.OkButton, stateMachine, GetChild("OkButton"));
            Description = new TextGui(GetChild("Description"));
            // Starts inactive, so the window stays hidden until Show is called.
            SetActive(false);
        }

        public void RefreshLocalization()
        {
            // Fetches PuzzleWinMessage again on every call, so a language change appears only
            // after this runs.
            Description.SetText(Localizer.GetLocalizedText(LocalizedTextType.PuzzleWinMessage));
        }

        public void Show()
        {
            SetVisible(true);
        }

        public static PuzzleWinPanelGui Find(ILocalizer localizer, IStateMachineShowTooltipPanel stateMachine)
        {
            var gameObject = RenderHelper.Find("PuzzleWinPanelGui");
            return new PuzzleWinPanelGui(localizer, stateMachine, gameObject);
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);
            OkButton.OnUpdate(elapse);
        }

        public void SetListener(IListener listener)
        {
            // Binds the listener's OK handler at this call with the Click1 sound.
            OkButton.SetClickAction(listener.OnPuzzleWinOkButtonClick, SoundType.Click1);
        }
    }
}
