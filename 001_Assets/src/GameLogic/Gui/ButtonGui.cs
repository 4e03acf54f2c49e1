/*
 * Wraps a UI Button. The wrapper registers itself as its own pointer enter/exit listener to track
 * Over, and reports hover to CursorManager. Click listeners are forwarded to Button.onClick. The
 * interactable flag is cached, so the Button component is written only when it changes.
 */
namespace GameLogic
{
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using Utils;

    public class ButtonGui : ClickableGui, IOverListener
    {
        public VersionBool InteractableVersion = new VersionBool(true);

        private readonly Button ButtonComponent;
        protected bool Over;

        public ButtonGui(GameObject gameObject) : base(gameObject)
        {
            ButtonComponent = RenderHelper.GetComponentReliable<Button>(GameObject);
            this.SetOverListener(this);
        }

        public static ButtonGui Find(string gameObjectName)
        {
            return new ButtonGui(GameObject.Find(gameObjectName));
        }

        public override void OnUpdate(float elapse)
        {
            // A deactivated object may never receive PointerExit, so Over is cleared while the
            // object is inactive in the hierarchy. Otherwise the control would stay hovered after
            // it is shown again.
            if (!this.GameObject.activeInHierarchy)
            {
                this.Over = false;
            }
        }

        protected override void AddListener(UnityAction action)
        {
            this.ButtonComponent.onClick.AddListener(action);
        }

        public override void SetInteractable(bool interactable)
        {
            InteractableVersion.Set(interactable);
            if (InteractableVersion.Changed)
            {
                ButtonComponent.interactable = InteractableVersion.CurrentValue;
            }
        }

        public override bool GetInteractable()
        {
            return this.InteractableVersion.CurrentValue;
        }

        public override bool GetOver()
        {
            // On mobile, Over counts only while mouse button 0 (the touch) is held. A lifted
            // finger therefore does not leave the control hovered.
            if (PlatformHelper.IsMobile() && !Input.GetMouseButton(0))
            {
                return false;
            }
            return this.Over;
        }

        public void OnStartOver()
        {
            // Hover start is reported to the cursor manager only for available buttons. Hover end
            // is always reported, and Over is set in both cases.
            if (this.Available)
            {
                CursorManager.EventSystemSingleton.OnButtonStartOver(this);
            }
            this.Over = true;
        }

        public void OnEndOver()
        {
            CursorManager.EventSystemSingleton.OnButtonEndOver(this);
            this.Over = false;
        }
    }
}
