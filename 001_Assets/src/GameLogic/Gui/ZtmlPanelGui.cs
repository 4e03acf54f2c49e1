/*
 * Base for a panel that fades in and out and starts inactive and hidden. OnUpdate drives alpha and
 * active state from the fade. It also calls the overridable OnShow whenever the fade has just
 * become fully visible.
 */
using UnityEngine;
using Utils;

namespace GameLogic
{
	public class ZtmlPanelGui : GameObjectGui
	{
		protected readonly MoveableBool VisibleValue = new MoveableBool(false);

		protected ZtmlPanelGui(GameObject gameObject)
			: base(gameObject)
		{
			VisibleValue.SetSpeed(3f);
			SetActive(false);
		}

		public static ZtmlPanelGui Find()
		{
			var gameObject = RenderHelper.Find("ZtmPanelGui");
			return new ZtmlPanelGui(gameObject);
		}
		
		public void OnUpdate(float elapse)
		{
			VisibleValue.OnUpdate(elapse);
			SetCanvasGroupAlpha(VisibleValue.ValueFloat);
			SetActive(VisibleValue.NoZero());

			if (VisibleValue.IsOneVersion.BecomeTrue())
				OnShow();
		}

		public void SetVisible(bool visible, MoveableProcessType processType = MoveableProcessType.Process)
		{
			VisibleValue.Set(visible, processType);
		}

		protected virtual void OnShow()
		{
		}
	}
}
