/*
 * Drives a GUI object's Animator by firing Show, Hide or ShowInstantly triggers.
 */
using UnityEngine;

namespace GameLogic
{
	public class AnimGameObjectGui : GameObjectGui
	{
		private readonly Animator Animator;

		public AnimGameObjectGui(GameObject gameObject)
			:
			base(gameObject)
		{
			this.Animator = AnimatorHelper.GetAnimator(this);
		}

		public virtual void Show()
		{
			AnimatorHelper.SetTrigger(this.Animator, AnimationTriggerType.Show);
		}

		public void Hide()
		{
			AnimatorHelper.SetTrigger(this.Animator, AnimationTriggerType.Hide);
		}

		public void ShowInstantly()
		{
			AnimatorHelper.SetTrigger(this.Animator, AnimationTriggerType.ShowInstantly);
		}

		public void Play(AnimationTriggerType animationTriggerType)
		{
			// Only Show and ShowInstantly are dispatched and any other trigger type is ignored;
			// Show goes through the virtual method, so subclass overrides run.
			switch (animationTriggerType)
			{
			case AnimationTriggerType.Show:
				this.Show();
				break;
			case AnimationTriggerType.ShowInstantly:
				this.ShowInstantly();
				break;
			}
		}
	}
}
