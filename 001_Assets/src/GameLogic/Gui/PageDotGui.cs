/*
 * Shows a page indicator dot that crossfades between two child images. State1 shows when the dot
 * is not current and State2 when it is, and both are scaled by whether the dot is enabled.
 * SetCurrent sets the targets, and OnUpdate advances both animated flags and writes the alphas
 * each frame.
 */
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class PageDotGui : AnimButtonGui
    {
        #region Fields

        private readonly MoveableBool Current = new MoveableBool(false);
        private readonly MoveableBool Enable = new MoveableBool(false);

        private readonly GameObjectGui State1;
        private readonly GameObjectGui State2;

        #endregion

        #region Operation

        public PageDotGui(GameObject gameObject) : base(gameObject)
        {
            // Only the current flag gets an explicit speed; Enable keeps MoveableBool's default.
            this.Current.SetSpeed(2);

            this.State1 = new GameObjectGui(GetChild("State1"));
            this.State2 = new GameObjectGui(GetChild("State2"));
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            this.Current.OnUpdate(elapse);
            this.Enable.OnUpdate(elapse);

            // Example: Current at 0.25 and Enable at 1 give State1 alpha 0.75 and State2 alpha
            // 0.25; Enable at 0 hides both.
            this.State1.SetCanvasGroupAlpha((1 - Current.ValueFloat) * Enable.ValueFloat);
            this.State2.SetCanvasGroupAlpha((Current.ValueFloat) * Enable.ValueFloat);
        }

        public void SetCurrent(bool enable, bool current, MoveableProcessType processType)
        {
            this.Enable.Set(enable, processType);
            this.Current.Set(current, processType);

            // Availability and interactivity switch at once, while the alpha fade plays out over
            // later updates.
            SetAvailable(enable);
            SetInteractable(enable);
        }

        #endregion
    }
}
