/*
 * Wraps a GameObject and its RectTransform. Its setters cache the last value in VersionValue
 * trackers and touch Unity only when that value differs, which keeps per-frame calls cheap.
 * Position is set either as a local virtual anchoredPosition or as a global real world position.
 * Setting one form resets the other's cache, so switching back always writes. The class also adds
 * EventTrigger entries for hover and drag listeners, finds a CanvasGroup lazily for alpha, and
 * converts position to screen coordinates according to the parent Canvas render mode.
 */
namespace GameLogic
{
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.Events;
    using Utils;

    public class GameObjectGui
    {
        public readonly GameObject GameObject;

        private CanvasGroup CanvasGroup;

        /// <summary>
        /// Positions, sizes and rotation are cached as truncated ints, so sub-unit changes are
        /// ignored. Example: moving X from 10.2 to 10.8 caches 10 both times, and nothing is
        /// written.
        /// </summary>
        private VersionValue<int> VirtualPositionXVersion = new VersionValue<int>();
        private VersionValue<int> VirtualPositionYVersion = new VersionValue<int>();

        private VersionValue<int> GlobalRealPositionXVersion = new VersionValue<int>();
        private VersionValue<int> GlobalRealPositionYVersion = new VersionValue<int>();

        /// <summary>
        /// Seeded from activeSelf in the constructor. Code that calls GameObject.SetActive directly
        /// leaves this cache stale, and a later SetActive with the cached value is then skipped.
        /// </summary>
        protected VersionValue<bool> ActiveVersion = new VersionValue<bool>();

        private VersionValue<int> RotationVersion = new VersionValue<int>();

        private VersionValue<int> WidthVersion = new VersionValue<int>();
        private VersionValue<int> HeightVersion = new VersionValue<int>();

        private VersionFloat01 CanvasGroupAlphaVersion = new VersionFloat01();

        public GameObjectGui(GameObject gameObject)
        {
            this.GameObject = gameObject;
            RectTransformComponent = gameObject.GetComponent<RectTransform>();
            ActiveVersion.Set(this.GameObject.activeSelf);
        }

        public bool Destroyed { get; set; }

        protected readonly RectTransform RectTransformComponent;

        public void SetActive(bool active)
        {
            ActiveVersion.Set(active);
            if (ActiveVersion.Changed)
            {
                this.GameObject.SetActive(active);
            }
        }

        public GameObject GetChild(string name)
        {
            return RenderHelper.GetChild(GameObject, name);
        }

        public Maybe<GameObject> GetChildMaybe(string name)
        {
            return RenderHelper.GetChildMaybe(GameObject, name);
        }

        /// <summary>
        /// With worldPositionStays false, the object keeps its local position, rotation and scale
        /// relative to the new parent.
        /// </summary>
        public void SetParent(GameObject go)
        {
            this.GameObject.transform.SetParent(go.transform, false);
        }

        public void SetParent(GameObjectGui go)
        {
            this.SetParent(go.GameObject);
        }

        public virtual void Destroy()
        {
            RenderHelper.DestroyGameObject(GameObject);
            // Destroyed is set only through this method. DoesNotExist instead asks Unity whether
            // the object is gone.
            this.Destroyed = true;
        }

        public XVector3<GlobalLinearSpace3> GetWorldPosition()
        {
            return new XVector3<GlobalLinearSpace3>(this.RectTransformComponent.position);
        }

        public Vector3 GetWorldCorner1()
        {
            // Half of sizeDelta is carried into world space, with rotation and scale, and
            // subtracted from the pivot position. Example: sizeDelta (200,100), unit scale,
            // position (500,300) gives (400,250) here and (600,350) for corner 2. The result
            // matches the rect's corners only with a centred pivot and non-stretched anchors.
            var shift = this.RectTransformComponent.TransformVector(this.RectTransformComponent.sizeDelta / 2);
            return this.RectTransformComponent.position - shift;
        }

        public Vector3 GetWorldCorner2()
        {
            var shift = this.RectTransformComponent.TransformVector(this.RectTransformComponent.sizeDelta / 2);
            return this.RectTransformComponent.position + shift;
        }

        public void SetCanvasGroupAlpha(float alpha)
        {
            // The CanvasGroup is looked up on the first call and cached. An object without one
            // throws on every call until one is added.
            if (this.CanvasGroup == null)
            {
                this.CanvasGroup = GameObject.GetComponent<CanvasGroup>();
                if (this.CanvasGroup == null)
                {
                    throw new Exception(string.Format("There is no CanvasGroup component on gameObject '{0}'", this.GameObject.name));
                }
            }
            this.CanvasGroupAlphaVersion.Set(alpha);
            if (this.CanvasGroupAlphaVersion.Changed)
            {
                this.CanvasGroup.alpha = alpha;
            }
        }

        public void SetOverListener(IOverListener overListener)
        {
            // Each call adds new trigger entries, so registering twice makes every event fire the
            // listener twice. ButtonGui registers itself from its constructor.
            this.AddEventAction(EventTriggerType.PointerEnter, d => overListener.OnStartOver());
            this.AddEventAction(EventTriggerType.PointerExit, d => overListener.OnEndOver());
        }

        public void SetDragListener(IDragListener dragListener)
        {
            this.AddEventAction(EventTriggerType.BeginDrag, d => dragListener.OnStartDrag());
            this.AddEventAction(EventTriggerType.EndDrag, d => dragListener.OnEndDrag());
        }

        protected void AddEventAction(
            EventTriggerType type, UnityAction<BaseEventData> action)
        {
            // An existing EventTrigger is reused, so hover and drag entries share one component.
            var eventTrigger = this.GameObject.GetComponent<EventTrigger>();
            if (eventTrigger == null)
            {
                eventTrigger = this.GameObject.AddComponent<EventTrigger>();
            }
            var entry = new EventTrigger.Entry
            {
                eventID = type,
                callback = new EventTrigger.TriggerEvent()
            };
            entry.callback.AddListener(action);
            eventTrigger.triggers.Add(entry);
        }

        public void SetScale(float x, float y)
        {
            this.RectTransformComponent.localScale = new Vector3(x, y, 1);
        }

        public bool DoesNotExist()
        {
            // Unity's overloaded equality makes a destroyed GameObject compare equal to null, so
            // this also turns true after destruction.
            return this.GameObject == null;
        }

        public XVector2<VirtualScreenSpace> GetLocalVirtualPosition()
        {
            return new XVector2<VirtualScreenSpace>(this.RectTransformComponent.anchoredPosition);
        }

        public XVector2<RealScreenSpace> GetGlobalPositionReal()
        {
            var rectTransform = this.RectTransformComponent;
            Vector3 position = rectTransform.position;

            // GetComponentInParent checks this object first, then its ancestors. Overlay canvases
            // already place world position in screen pixels. World-space canvases are projected
            // through Camera.main. Any other mode, such as ScreenSpaceCamera, throws.
            UnityEngine.Canvas canvas = GameObject.GetComponentInParent<UnityEngine.Canvas>();
            RenderMode renderMode = canvas.renderMode;
            switch (renderMode)
            {
                case RenderMode.ScreenSpaceOverlay:
                    return new XVector2<RealScreenSpace>(position);
                case RenderMode.WorldSpace:
                    Vector3 screenPosition = Camera.main.WorldToScreenPoint(position);
                    return new XVector2<RealScreenSpace>(screenPosition);
                default:
                    throw new Exception("I do not know what to do");
            }
        }

        public void SetLocalPosition(XVector2<VirtualScreenSpace> position)
        {
            this.VirtualPositionXVersion.Set((int) position.X);
            this.VirtualPositionYVersion.Set((int) position.Y);
            // Resetting the global cache means a later SetGlobalPosition cannot be skipped as
            // unchanged after this call has moved the object.
            this.GlobalRealPositionXVersion.Reset();
            this.GlobalRealPositionYVersion.Reset();
            if (this.VirtualPositionXVersion.Changed || this.VirtualPositionYVersion.Changed)
            {
                this.RectTransformComponent.anchoredPosition = new Vector3(position.X, position.Y, 0);
            }
        }

        public void SetGlobalPosition(XVector2<RealScreenSpace> position)
        {
            this.GlobalRealPositionXVersion.Set((int) position.X);
            this.GlobalRealPositionYVersion.Set((int) position.Y);
            this.VirtualPositionXVersion.Reset();
            this.VirtualPositionYVersion.Reset();
            if (this.GlobalRealPositionXVersion.Changed || this.GlobalRealPositionYVersion.Changed)
            {
                // Assigning the Vector2 to the Vector3 position sets z to 0.
                this.RectTransformComponent.position = position.Vector2;
            }
        }

        public void SetSize(XVectorDelta2<VirtualScreenSpace> size)
        {
            this.WidthVersion.Set((int) size.X);
            this.HeightVersion.Set((int) size.Y);
            if (this.WidthVersion.Changed || this.HeightVersion.Changed)
            {
                this.RectTransformComponent.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.X);
                this.RectTransformComponent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.Y);
            }
        }

        public XVectorDelta2<VirtualScreenSpace> GetVirtualSize()
        {
            // sizeDelta equals the visible size only when the anchors meet. With stretched
            // anchors, it is the difference from the anchor rectangle.
            return new XVectorDelta2<VirtualScreenSpace>(this.RectTransformComponent.sizeDelta);
        }

        public void SetRotation(float angle)
        {
            // The angle is cached as whole degrees, so 45.2 followed by 45.7 writes nothing the
            // second time. This sets the world rotation about Z, not the local rotation.
            this.RotationVersion.Set((int) angle);
            if (this.RotationVersion.Changed)
            {
                this.RectTransformComponent.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }
        }
    }
}
