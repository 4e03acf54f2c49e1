/*
 * Controls the left and right arrow buttons of the level menu, plus a lock overlay on the right
 * arrow. The lock state fades through a MoveableBool. OnUpdate turns that value into the alpha of
 * the lock and disabled overlays and deactivates the lock object once the fade reaches zero. The
 * lock state is also kept in a static field, and each new panel starts from it. Clicks go to an
 * IListener and stop the right arrow's IdleJimJim animation. The Play methods turn animation
 * triggers into show, instant show or hide of each panel.
 */
using DataBaseLib;
using UnityEngine;
using UnityEngine.Events;
using Utils;

namespace GameLogic
{
    public class LevelArrowPanelGui : GameObjectGui
    {
        private LevelArrowPanelGui(IStateMachineShowTooltipPanel stateMachine, UnityEngine.GameObject gameObject) : base(gameObject)
        {
            LeftPanel = new AnimGameObjectGui(GetChild("LeftPanel"));
            RightPanel = new AnimGameObjectGui(GetChild("RightPanel"));

            LeftArrowButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipLevelMenuLeftArrow, stateMachine, LeftPanel.GetChild("LeftArrowButton"));
            RightArrowButton = new TooltipAnimButtonGui(LocalizedTextType.TooltipLevelMenuRightArrow, stateMachine, RightPanel.GetChild("RightArrowButton"));

            RightArrowLock = new GameObjectGui(RightArrowButton.GetChild("Lock"));
            RightArrowDisabled = new GameObjectGui(RightArrowButton.GetChild("Disabled"));
            RightArrowFramePart = new GameObjectGui(RightArrowButton.GetChild("FramePart"));

            // This animator is used only to play the lock's Show trigger when the right arrow is
            // shown.
            LockAnimator = RenderHelper.GetComponentReliable<Animator>(RightArrowLock.GameObject);

            // Sets the fade speed to 6. The stored lock state is then applied with Skip, so a new
            // panel starts in that state without fading.
            LockVisible.SetSpeed(6);
            LockVisible.Set(_lockVisible, MoveableProcessType.Skip);
        }

        public static LevelArrowPanelGui Find(IStateMachineShowTooltipPanel stateMachine)
        {
            var item = RenderHelper.Find("LevelArrowPanelGui");
            return new LevelArrowPanelGui(stateMachine, item);
        }

        /// <summary>
        /// Locking makes the right arrow unavailable and stops its IdleJimJim animation. Unlocking
        /// here only makes it available again; UnlockRightArrow also starts the animation.
        /// </summary>
        public void SetLockVisible(bool rightLock)
        {
            _lockVisible = rightLock;
            RightArrowButton.SetAvailable(!rightLock);
            LockVisible.Set(rightLock);

            if (rightLock)
            {
                RightArrowButton.SetBoolTrigger(AnimationTriggerType.IdleJimJim, false);
            }
        }

        public void OnUpdate(float elapse)
        {
            LockVisible.OnUpdate(elapse);
            LeftArrowButton.OnUpdate(elapse);
            RightArrowButton.OnUpdate(elapse);

            // Both overlays take their alpha from the fade value. The lock object is deactivated
            // only after it has fully faded out.
            RightArrowLock.SetCanvasGroupAlpha(LockVisible.ValueFloat);
            RightArrowLock.SetActive(LockVisible.NoZero());

            RightArrowDisabled.SetCanvasGroupAlpha(LockVisible.ValueFloat);
        }

        /// <summary>
        /// Must be called before any click, because the click handlers call Listener directly.
        /// </summary>
        public void SetListener(IListener listener)
        {
            Listener = listener;
            LeftArrowButton.SetClickAction(OnLeftArrowClick, SoundType.Click1);
            // The right arrow also gets a second action with the ButtonDisabled sound, used for
            // clicks while it is unavailable.
            RightArrowButton.SetClickAction(OnRightArrowClick, OnRightArrowClickInactive, SoundType.Click1, SoundType.ButtonDisabled);
        }

        private void OnLeftArrowClick()
        {
            Listener.OnLeftArrowButtonClick();
            StopJimJim();
        }

        private void OnRightArrowClick()
        {
            Listener.OnRightArrowButtonClick();
            StopJimJim();
        }

        private void OnRightArrowClickInactive()
        {
            Listener.OnRightArrowButtonClickInactive();
            StopJimJim();
        }

        private void LeftArrowButtonShow()
        {
            LeftPanel.Show();
            LeftArrowButton.ShowAnimation();
        }

        private void RightArrowButtonShow()
        {
            RightPanel.Show();
            RightArrowButton.ShowAnimation();
        }

        private void LeftArrowButtonHide()
        {
            LeftPanel.Hide();
        }

        private void RightArrowButtonHide()
        {
            RightPanel.Hide();
        }

        private void LeftArrowButtonShowInstantly()
        {
            LeftPanel.ShowInstantly();
        }

        private void RightArrowButtonShowInstantly()
        {
            RightPanel.ShowInstantly();
        }

        /// <summary>
        /// Public so callers can stop the right arrow's idle animation without a click.
        /// </summary>
        public void StopJimJim()
        {
            RightArrowButton.SetBoolTrigger(AnimationTriggerType.IdleJimJim, false);
        }


        private readonly AnimGameObjectGui LeftPanel;
        public readonly GameObjectGui RightArrowLock;
        private readonly AnimGameObjectGui RightPanel;
        private readonly TooltipAnimButtonGui LeftArrowButton;
        public readonly TooltipAnimButtonGui RightArrowButton;
        private readonly GameObjectGui RightArrowDisabled;
        private readonly GameObjectGui RightArrowFramePart;

        private IListener Listener;

        /// <summary>
        /// Static, so every instance shares the lock state, and a newly built panel reads it in its
        /// constructor.
        /// </summary>
        private static bool _lockVisible;

        /// <summary>
        /// Starts as true, but the constructor sets it from _lockVisible at once.
        /// </summary>
        private readonly MoveableBool LockVisible = new MoveableBool(true);
        private readonly Animator LockAnimator;

        public interface IListener
        {
            void OnLeftArrowButtonClick();
            void OnRightArrowButtonClick();
            void OnRightArrowButtonClickInactive();
        }

        /// <summary>
        /// Clears the lock with a fade and starts the right arrow's IdleJimJim animation, which the
        /// next arrow click stops.
        /// </summary>
        public void UnlockRightArrow()
        {
            RightArrowButton.SetBoolTrigger(AnimationTriggerType.IdleJimJim, true);
            RightArrowButton.SetActive(true);
            RightArrowButton.SetAvailable(true);
            LockVisible.Set(false);
            _lockVisible = false;
        }

        /// <summary>
        /// Triggers other than Show, ShowInstantly and Hide are ignored.
        /// </summary>
        public void LeftArrowButtonPlay(AnimationTriggerType animationTriggerType)
        {
            switch (animationTriggerType)
            {
                case AnimationTriggerType.Show:
                    LeftArrowButtonShow();
                    break;
                case AnimationTriggerType.ShowInstantly:
                    LeftArrowButtonShowInstantly();
                    break;
                case AnimationTriggerType.Hide:
                    LeftArrowButtonHide();
                    break;
            }
        }

        public void RightArrowButtonPlay(AnimationTriggerType animationTriggerType)
        {
            switch (animationTriggerType)
            {
                case AnimationTriggerType.Show:
                    RightArrowButtonShow();
                    // The lock plays its own Show animation only while ValueBool is true.
                    if (LockVisible.ValueBool)
                    {
                        LockAnimator.SetTrigger(AnimationTriggerType.Show);
                    }
                    break;
                case AnimationTriggerType.ShowInstantly:
                    RightArrowButtonShowInstantly();
                    break;
                case AnimationTriggerType.Hide:
                    RightArrowButtonHide();
                    break;
            }
        }
    }
}
