/*
 * Shows dialog text in a panel that fades in and out. Find locates the scene object by name and
 * wraps it. Show fits the text and starts the fade towards visible, and Hide starts it towards
 * hidden; both return the fade's status. OnUpdate must run every frame to advance the fade and
 * apply it as canvas alpha.
 */
using Utils;

namespace GameLogic
{
    public class DialogTextPanelGui : GameObjectGui
    {
        readonly TextGui Text;
        readonly MoveableBool Visible = new MoveableBool(false);

        DialogTextPanelGui(UnityEngine.GameObject gameObject) : base(gameObject)
        {
            Text = new TextGui(GetChild("Text"));
            // The fade rate of 9 sets how fast Show and Hide reach their target alpha.
            Visible.SetSpeed(9);
        }

        public static DialogTextPanelGui Find()
        {
            var gameObject = RenderHelper.Find("DialogTextPanelGui");
            return new DialogTextPanelGui(gameObject);
        }

        public void OnUpdate(float elapse)
        {
            Visible.OnUpdate(elapse);
            SetCanvasGroupAlpha(Visible.ValueFloat);
            // SetActive is called only on frames where the zero state of the fade changed, not on
            // every update.
            if (Visible.IsZeroVersion.Changed)
                SetActive(Visible.NoZero());
        }

        public IProcessStatus Show(string text)
        {
            RenderHelper.SetTextFit(Text, text, 60);
            return Visible.SetWithProcessStatus(true);
        }

        public IProcessStatus Hide()
        {
            return Visible.SetWithProcessStatus(false);
        }
    }
}
