/*
 * Controls the main-menu layer that holds the more-games button. It fades through a MoveableBool,
 * and it is deactivated once fully faded out. SetVisible only lets it show while the promo service
 * reports ready; otherwise any request fades it out. The button's click goes to the listener and
 * its text comes from the localizer.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
	public class UiMenuLayoutGui : GameObjectGui
	{
		public interface IListener
		{
			void OnMoreGamesClick();
		}

		private readonly ILocalizer Localizer;

		private readonly AnimButtonGui MoreGamesButton;

		private readonly MoveableBool Visible = new MoveableBool(true);

		public UiMenuLayoutGui(ILocalizer localizer, GameObject gameObject)
			: base(gameObject)
		{
			Localizer = localizer;
			MoreGamesButton = new AnimButtonGui(GetChild("MoreGamesButton"));
			Visible.SetSpeed(3f, 3f);
		}

		public void SetListener(IListener listener)
		{
			MoreGamesButton.SetClickAction(listener.OnMoreGamesClick, SoundType.Click1);
		}

		
		public static UiMenuLayoutGui Find(ILocalizer localizer)
		{
			var gameObject = RenderHelper.Find("UiMenuLayoutGui");
			return new UiMenuLayoutGui(localizer, gameObject);
		}

		public void RefreshLocalization()
		{
			MoreGamesButton.SetText(Localizer.GetLocalizedText(LocalizedTextType.MoreGamesMoreGames));
		}

		public void OnUpdate(float elapse)
		{
			MoreGamesButton.OnUpdate(elapse);
			Visible.OnUpdate(elapse);
			SetCanvasGroupAlpha(Visible.ValueFloat);
			SetActive(Visible.NoZero());
		}

		public void SetVisible(bool visible, MoveableProcessType processType = MoveableProcessType.Process)
		{
			if (visible && PromoService.Instance.IsReady)
				Visible.Set(true, processType);
			else
				Visible.Set(false, processType);
		}
	}
}
