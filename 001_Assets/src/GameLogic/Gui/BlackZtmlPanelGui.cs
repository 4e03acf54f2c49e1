/*
 * Wraps the scene's black overlay panel, which starts fully shown, fades out, and can be faded
 * back in.
 */
using DataBaseLib;
using Utils;
using UnityEngine;
using UnityEngine.Events;

namespace GameLogic
{
	public class BlackZtmlPanelGui : ZtmlPanelGui
	{
		protected BlackZtmlPanelGui(GameObject gameObject)
			:
			base(gameObject)
		{
			// Jumping to visible first and then targeting hidden makes the panel begin fully shown
			// and fade toward hidden at speed 4.
			this.VisibleValue.Set(true, MoveableProcessType.Skip);
			this.VisibleValue.Set(false);
			this.VisibleValue.SetSpeed(4f);
		}

		public static BlackZtmlPanelGui Find()
		{
			var gameObject = RenderHelper.Find(TransformName.BlackZtmPanelGui);
			return new BlackZtmlPanelGui(gameObject);
		}

		public void Show()
		{
			this.SetVisible(true, MoveableProcessType.Process);
		}

		public bool Showed()
		{
			return this.VisibleValue.IsOne();
		}
	}
}
