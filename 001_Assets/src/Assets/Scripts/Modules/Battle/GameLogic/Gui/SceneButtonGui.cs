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

        private Vector2 Coner1ScreenPosition;
        private Vector2 Coner2ScreenPosition;

        protected bool MouseOver;

        public SceneButtonGui(FocusManager focusManager, GameObject gameObject)
            : base(gameObject)
        {
            FocusManager = focusManager;
            RefreshData();
        }

        public override void OnUpdate(float elapse)
        {
            base.OnUpdate(elapse);

            RefreshData();

            var mousePosition = Input.mousePosition;
            var over = mousePosition.x > Coner1ScreenPosition.x && mousePosition.x < Coner2ScreenPosition.x &&
                mousePosition.y > Coner1ScreenPosition.y && mousePosition.y < Coner2ScreenPosition.y;

            if (over && ActiveVersion.CurrentValue)
            {
                FocusManager.SetFocused(this);
            }

            MouseOver = FocusManager.IsFocused(this);
        }

        private void RefreshData()
        {
            var world1 = GetWorldConer1();
            var world2 = GetWorldConer2();
            Coner1ScreenPosition = Camera.main.WorldToScreenPoint(world1);
            Coner2ScreenPosition = Camera.main.WorldToScreenPoint(world2);
        }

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
