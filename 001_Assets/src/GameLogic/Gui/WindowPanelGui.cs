/*
 * A canvas window that fades and slides in and out. A smoothed visibility value drives the
 * canvas-group alpha and a vertical offset from the window's layout position. The GameObject is
 * deactivated only once the value reaches zero. SetVisible sets the target and plays show or hide
 * sounds; the owner must call OnUpdate each frame for the animation to run.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class WindowPanelGui: GameObjectGui
    {
        /// <summary>
        /// Layout position at construction, taken as the resting base for the slide offset.
        /// </summary>
        private readonly XVector2<VirtualScreenSpace> StartPosition;
        protected readonly MoveableBool VisibleValue = new MoveableBool(false);

        public WindowPanelGui(GameObject gameObject) : base(gameObject)
        {
            VisibleValue.SetSpeed(3);

            StartPosition = GetLocalVirtualPosition();
        }

        public virtual void OnUpdate(float elapse)
        {
            VisibleValue.OnUpdate(elapse);
            SetCanvasGroupAlpha(VisibleValue.ValueFloat);      

            // SetActive is called only when the value crosses to or from zero. The window turns on
            // as soon as fading in starts and turns off only after it has fully faded out.
            if(VisibleValue.IsZeroVersion.Changed)
            {
                SetActive(VisibleValue.NoZero());
            }

            SetLocalPosition(GetPosition(StartPosition, VisibleValue.ValueFloat));
        }

        protected virtual XVector2<VirtualScreenSpace> GetPosition(XVector2<VirtualScreenSpace> startPosition, float visible)
        {
            // Vertical offset of 100 virtual units scaled by Helper.Cos of the hidden fraction.
            // This is virtual so subclasses can change the slide.
            return startPosition + new XVectorDelta2<VirtualScreenSpace>(0, 100 * Helper.Cos(1-visible));
        }

        /// <summary>
        /// Sounds depend on ValueBool before the Set. A repeated call with the same value plays
        /// nothing.
        /// </summary>
        public void SetVisible(bool visible)
        {
			if(!VisibleValue.ValueBool)
			{
				if(visible)
				{
					SoundManager.Instance.Play(SoundType.ShowWindow);
				}
            }
			
			if(VisibleValue.ValueBool && !visible)
			{
				SoundManager.Instance.Play(SoundType.HideWindow);
			}

            VisibleValue.Set(visible);
        }

        /// <summary>
        /// True only once fully faded out. IsVisible instead reports the requested state.
        /// </summary>
        public bool Hided()
        {
            return VisibleValue.IsZero();
        }

        public bool IsVisible()
        {
            return VisibleValue.ValueBool;
        }
    }
}
