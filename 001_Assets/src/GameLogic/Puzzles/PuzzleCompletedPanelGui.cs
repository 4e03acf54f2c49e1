/*
 * Fades the completed-puzzle panel in and out. Find locates the scene object by name and wraps it.
 * Show and Hide only set the target. OnUpdate, which must be called each frame, advances the fade,
 * sets the canvas alpha, and activates or deactivates the object. RefreshLocalization picks one of
 * two messages, depending on whether the panel was created for the puzzle menu or for a scenario.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class PuzzleCompletedPanelGui : GameObjectGui
    {
        private readonly ILocalizer Localizer;
        private readonly TextGui Message;
        private readonly bool IsPuzzle;
        private readonly MoveableBool Visible = new MoveableBool(false);

        private PuzzleCompletedPanelGui(ILocalizer localizer, bool isPuzzle, GameObject gameObject) : base(gameObject)
        {
            Localizer = localizer;
            IsPuzzle = isPuzzle;
            Message = new TextGui(GetChild("Message"));
            Visible.SetSpeed(3f);
            // Starts inactive; it only becomes active through OnUpdate after Show.
            SetActive(false);
        }

        public void RefreshLocalization()
        {
            if (IsPuzzle)
            {
                RenderHelper.SetTextFit(Message,
                    Localizer.GetLocalizedText(LocalizedTextType.PuzzleMenuCompletedPanel), 80);
            }
            else
            {
                RenderHelper.SetTextFit(Message,
                    Localizer.GetLocalizedText(LocalizedTextType.ScenarioPuzzleCompletedPanel), 80);
            }
        }

        public static PuzzleCompletedPanelGui Find(ILocalizer localizer, bool isPuzzle)
        {
            var gameObject = RenderHelper.Find("PuzzleCompletedPanelGui");
            return new PuzzleCompletedPanelGui(localizer, isPuzzle, gameObject);
        }

        public void Show()
        {
            Visible.Set(true);
        }

        public void Hide()
        {
            Visible.Set(false);
        }

        public void OnUpdate(float elapse)
        {
            Visible.OnUpdate(elapse);
            SetCanvasGroupAlpha(Visible.ValueFloat);
            
            // Activity is toggled only when the zero state of the fade has changed, so the object
            // turns active as a fade-in leaves zero and inactive once a fade-out reaches zero.
            if (Visible.IsZeroVersion.Changed)
            {
                SetActive(Visible.NoZero());
            }
        }
    }
}
