/*
 * Shows a localized greeting with the player's name substituted and widens the panel to fit the
 * text. It fades in and out through a MoveableBool, whose value OnUpdate applies as canvas group
 * alpha. Setting or clearing the name re-runs RefreshLocalization, which can also be called on its
 * own after a language change.
 */
using UnityEngine;
using System;
using DataBaseLib;
using Utils;

namespace GameLogic
{
	public class GreetingPanel : GameObjectGui
	{
		private readonly ILocalizer Localizer;
		private readonly TextGui GreetingText;
		private readonly XVectorDelta2<VirtualScreenSpace> Size;
		private readonly MoveableBool Visible = new MoveableBool(false);

		private Maybe<string> NameMaybe;

		public GreetingPanel(
			ILocalizer localizer,
			GameObject gameObject)
			:
			base(gameObject)
		{
			this.Localizer = localizer;
			this.GreetingText = new TextGui(this.GetChild(TransformName.GreetingText));
			this.Visible.SetSpeed(3f);

			// The initial size is captured once, and its height is reused on every resize.
			this.Size = this.GetVirtualSize();
			this.NameMaybe = Maybe<string>.Nothing();
		}

		public static GreetingPanel Find(ILocalizer localizer)
		{
			var gameObject = RenderHelper.Find(TransformName.GreetingPanel);
			return new GreetingPanel(localizer, gameObject);
		}

		public void OnUpdate(float elapse)
		{
			this.Visible.OnUpdate(elapse);
			this.SetCanvasGroupAlpha(this.Visible.ValueFloat);
		}

		public void SetGreetingText(string name)
		{
			this.NameMaybe = new Maybe<string>(name);
			this.RefreshLocalization();
		}

		public void HideGreetingText()
		{
			this.NameMaybe = Maybe<string>.Nothing();
			this.RefreshLocalization();
		}

		public void SetVisible(bool visible)
		{
			this.Visible.Set(visible);
		}

		public Font GetFont()
		{
			return this.GreetingText.GetFont();
		}

		public void RefreshLocalization()
		{
			if (this.NameMaybe.IsJust)
			{
				this.GreetingText.SetActive(true);
				var text = this.Localizer.GetLocalizedText(LocalizedTextType.MainMenuGreeting).Replace("{name}", this.NameMaybe.Value);
				this.GreetingText.SetText(text);
				var preferredWidth = this.GreetingText.GetPreferredWidth();
				// Width is the text's preferred width plus 400, so 320 gives 720; the height stays
				// the original.
				var size = new XVectorDelta2<VirtualScreenSpace>(preferredWidth + 400f, this.Size.Y);
				this.SetSize(size);
			}
			else
			{
				// With no name, the text is hidden but the panel keeps its last size.
				this.GreetingText.SetActive(false);
			}
		}
	}
}
