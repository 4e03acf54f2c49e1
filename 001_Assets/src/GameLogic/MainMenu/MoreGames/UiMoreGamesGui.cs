/*
 * Controls a fading more-games panel with a hide button and one button per more-games set entry,
 * each found as a Grid child named Button followed by its index. The buttons are filled lazily:
 * the first SetVisible(true) calls Init. Once the promo service is ready, Init gives each button
 * the texture and link of the game definition at its position and deactivates the buttons past the
 * end of the list. If the service is not ready, Inited stays false and the next show tries again.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
	public class UiMoreGamesGui : GameObjectGui
	{
		public interface IListener
		{
			void OnMoreGamesButtonClick(string url);

			void OnMoreGamesHideClick();
		}

		private readonly ILocalizer Localizer;

		private readonly GameObjectGui Panel;
		private readonly GameObjectGui Grid;
		private readonly AnimButtonGui HideButton;
		private readonly Array1<MoreGameSetInfo, MoreGamesButtonGui> ButtonList;

		private bool Inited = false;

		private readonly MoveableBool Visible = new MoveableBool(false);

		public UiMoreGamesGui(ILocalizer localizer, GameObject gameObject)
			: base(gameObject)
		{
			Localizer = localizer;
			Panel = new GameObjectGui(GetChild("Panel"));
			Grid = new GameObjectGui(Panel.GetChild("Grid"));
			HideButton = new AnimButtonGui(Panel.GetChild("HideButton"));

			ButtonList = new Array1<MoreGameSetInfo, MoreGamesButtonGui>(SetInfoHelper.MoreGameSetInfo);
			foreach (var index in ButtonList.SetInfo)
				ButtonList[index] = new MoreGamesButtonGui(Grid.GetChild(("Button" + (index))));

			Visible.SetSpeed(3f);

			// Starts hidden at once, without a fade.
			SetVisible(false, MoveableProcessType.Skip);
		}

		public void SetListener(IListener listener)
		{
			HideButton.SetClickAction(listener.OnMoreGamesHideClick, SoundType.Click1);

			foreach (var pair in ButtonList.TraverseWithIndex())
				pair.Object.SetListener(listener);
		}
		
		public static UiMoreGamesGui Find(ILocalizer localizer)
		{
			var gameObject = RenderHelper.Find("UiMoreGamesGui");
			return new UiMoreGamesGui(localizer, gameObject);
		}

		public void RefreshLocalization()
		{
		}

		public void SetVisible(bool visible, MoveableProcessType skip)
		{
			if (visible && !Inited)
				Init();
			
			Visible.Set(visible, skip);
		}

		public void OnUpdate(float elapse)
		{
			HideButton.OnUpdate(elapse);
			Visible.OnUpdate(elapse);
			SetCanvasGroupAlpha(Visible.ValueFloat);
			SetActive(Visible.NoZero());

			foreach (var button in ButtonList)
				button.OnUpdate(elapse);
		}

		public void Init()
		{
			var pService = PromoService.Instance;
			if (pService != null && pService.IsReady)
			{
				var defs = PromoService.Instance.GameDefinitions;


				foreach (var pair in Helper.TraverseWithIndex<MoreGamesButtonGui>(ButtonList))
				{
					var index = pair.Index;
					// Buttons beyond the definition count are hidden; for example, 6 buttons and 4
					// definitions show buttons 0 to 3 and hide 4 and 5.
					if (index < defs.Length)
					{
						pair.Object.SetActive(true);
						var def = defs[index];
						pair.Object.SetupTexture(def.LoadedTexture);
						pair.Object.Url = def.Link;
					}
					else
					{
						pair.Object.SetActive(false);
					}
				}

				Inited = true;
			}
		}
	}
}
