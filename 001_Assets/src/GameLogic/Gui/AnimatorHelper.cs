/*
 * Extension methods that drive Animator parameters by AnimationTriggerType, so callers pass an
 * enum member instead of a string.
 */
using UnityEngine;

namespace GameLogic
{
	public static class AnimatorHelper
	{
		public static Animator GetAnimator(this GameObject gameObject)
		{
			return gameObject.GetComponent<Animator>();
		}

		public static Animator GetAnimator(this GameObjectGui gameObjectGui)
		{
			return gameObjectGui.GameObject.GetAnimator();
		}

		public static void SetTrigger(this Animator animator, AnimationTriggerType type)
		{
			animator.SetTrigger(GetName(type));
		}

		public static void ResetTrigger(this Animator animator, AnimationTriggerType type)
		{
			animator.ResetTrigger(GetName(type));
		}

		public static void SetBool(this Animator animator, AnimationTriggerType type, bool value)
		{
			animator.SetBool(GetName(type), value);
		}

		/// <summary>
		/// Lowercases only the first letter of the enum member name, so a member ShowPanel maps to
		/// the parameter showPanel. Controller parameter names must follow that form.
		/// </summary>
		private static string GetName(AnimationTriggerType type)
		{
			var name = type.ToString();
			return char.ToLowerInvariant(name[0]) + name.Substring(1);
		}
	}
}
