/*
 * A clickable element that lives in the 3D scene rather than on a UI canvas. Each frame its two
 * world corners are projected through Camera.main, and the mouse is tested against that screen
 * rectangle. Hover is arbitrated through a shared FocusManager. A button under the mouse requests
 * focus only while active, and it reports itself as hovered only while the manager says it is
 * focused. Clicks are not detected here; FireClick must be called by outside code.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GameLogic
{
    public class SceneButtonGui : ClickableGui
    {
        private readonly FocusManager FocusManager;
        private UnityAction OnClickAction;

        private bool Interactable = true;

        private Vector2 Corner1ScreenPosition;
        private Vector2 Corner2ScreenPosition;

        protected bool MouseOver;

        public SceneButtonGui(FocusManager focusManager, GameObject gameObject)
            : base(gameObject)
        {
            FocusManager = focusManager;
            // Fills the corner positions at construction so they are valid before the first
            // OnUpdate.
            RefreshData();
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            RefreshData();

            var mousePosition = Input.mousePosition;
            // Strict comparisons that assume corner 1 projects to the lower-left and corner 2 to
            // the upper-right on screen. With the corners swapped on either axis, the test is
            // never true.
            var over = mousePosition.x > Corner1ScreenPosition.x && mousePosition.x < Corner2ScreenPosition.x &&
                mousePosition.y > Corner1ScreenPosition.y && mousePosition.y < Corner2ScreenPosition.y;

            if (over && ActiveVersion.CurrentValue)
            {
                FocusManager.SetFocused(this);
            }

            // Hover is read back from the manager rather than from the rectangle test, so the
            // manager decides which button counts as hovered when several share it.
            MouseOver = FocusManager.IsFocused(this);
        }

        private void RefreshData()
        {
            var world1 = GetWorldCorner1();
            var world2 = GetWorldCorner2();
            Corner1ScreenPosition = Camera.main.WorldToScreenPoint(world1);
            Corner2ScreenPosition = Camera.main.WorldToScreenPoint(world2);
        }

        /// <summary>
        /// Keeps only the latest action. Each call replaces the previous listener instead of adding
        /// to it.
        /// </summary>
        protected override void AddListener(UnityAction action)
        {
            OnClickAction = action;
        }
			
        public override void SetInteractable(bool interactable)
        {
            Interactable = interactable;
        }

        public override bool GetInteractable()
        {
			return Interactable;
        }

        public override bool GetOver()
        {
            return MouseOver;
        }

		public void FireClick()
		{
			if(OnClickAction != null)
				OnClickAction();
		}
    }
}
