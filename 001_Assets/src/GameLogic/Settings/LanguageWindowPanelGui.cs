/*
 * Runs the language picker, where one flag button per configured language sits in a row on a
 * scroll panel, with an arrow on each side and an OK button. Two animated indices drive the view:
 * CurrentLanguageIndex is the slot centred in the visible area, and SelectedLanguageIndex is where
 * the selection highlight sits. Clicks change those indices, and OnUpdate turns them into
 * positions and alphas each frame. After construction, SetListener wires the clicks and
 * RefreshSelectedLanguage takes the selection from the settings; OK then reports the selected
 * button's language id.
 */
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using Utils;
using UnityEngine;
using UnityEngine.Events;

namespace GameLogic
{
	public class LanguageWindowPanelGui : WindowPanelGui
	{
		private readonly ILocalizer Localizer;
		private readonly SettingsManager SettingsManager;
		private readonly GameObjectGui ScrollArea;
		private readonly GameObjectGui ScrollPanel;
		private readonly AnimButtonGui LeftButton;
		private readonly AnimButtonGui RightButton;
		private readonly GameObjectGui Selection;
		private readonly AnimButtonGui OkButton;
		private readonly TextGui Caption;

		private IListener Listener;
		/// <summary>
		/// Null until RefreshSelectedLanguage or a language click sets it; OnOkClick reads it.
		/// </summary>
		private LanguageButtonGui SelectedLanguageButtonGui;

		/// <summary>
		/// Centre slot of the scroll view; the arrow handlers keep it between 1 and count - 2, so
		/// slots exist on either side of it.
		/// </summary>
		private readonly MoveableInt CurrentLanguageIndex = new MoveableInt();
		private readonly MoveableInt SelectedLanguageIndex = new MoveableInt();
		private readonly MoveableBool LeftButtonVisible = new MoveableBool(false);
		private readonly MoveableBool RightButtonVisible = new MoveableBool(false);	

		private readonly List<LanguageButtonGui> LanguageButtonGuiList = new List<LanguageButtonGui>();

		public LanguageWindowPanelGui(
			ILocalizer localizer,
			ApplicationConfig applicationConfig,
			SettingsManager settingsManager,
			AssetBundleManager assetBundleManager,
			GameObject gameObject)
			:
			base(gameObject)
		{
			this.Localizer = localizer;
			this.SettingsManager = settingsManager;
			this.ScrollArea = new GameObjectGui(this.GetChild("ScrollArea"));
			this.ScrollPanel = new GameObjectGui(this.ScrollArea.GetChild("ScrollPanel"));
			this.LeftButton = new AnimButtonGui(this.ScrollArea.GetChild("LeftButton"));
			this.RightButton = new AnimButtonGui(this.ScrollArea.GetChild("RightButton"));
			this.Selection = new GameObjectGui(this.ScrollPanel.GetChild("Selection"));
			this.OkButton = new AnimButtonGui(this.GetChild("OkButton"));
			this.Caption = new TextGui(this.GetChild("Caption"));

			// Buttons take their index from the configured language order, which fixes both their
			// slot position and the values the two indices are compared with.
			foreach (var objectIndexPair in applicationConfig.UsedLanguageList.TraverseWithIndex())
			{
				var languageId = objectIndexPair.Object;
				this.LanguageButtonGuiList.Add(LanguageButtonGui.Create(objectIndexPair.Index, languageId, LanguageButtonGui.GetPosition(objectIndexPair.Index), this.ScrollPanel));
			}

			foreach (var languageButtonGui in this.LanguageButtonGuiList)
			{
				var sprite = assetBundleManager.Load<Sprite>(AssetBundleManager.AssetType.LocalizationFlag, languageButtonGui.LanguageId, "flag");
				languageButtonGui.SetSprite(sprite);
			}

			// Starting the centre at slot 1 puts slot 0 one step left of it, so CanMoveLeft starts
			// false.
			this.CurrentLanguageIndex.Set(1);
		}

		public void SetListener(IListener listener)
		{
			this.Listener = listener;
			this.LeftButton.SetClickAction(new UnityAction(this.OnLeftClick), SoundType.Click1);
			this.RightButton.SetClickAction(new UnityAction(this.OnRightClick), SoundType.Click1);
			this.OkButton.SetClickAction(new UnityAction(this.OnOkClick), SoundType.Click1);
			foreach (var languageButtonGui in this.LanguageButtonGuiList)
			{
				var languageButtonGuiLocal = languageButtonGui;
				// Copied into a local so each click lambda captures its own button rather than the
				// loop variable.
				languageButtonGui.SetClickAction(new UnityAction(() => this.OnLanguageClick(languageButtonGuiLocal)), SoundType.Click1);
			}
		}

		public void RefreshLocalization()
		{
			this.Caption.SetText(this.Localizer.GetLocalizedText(LocalizedTextType.SettingsSelectLanguage));
			this.OkButton.SetText(this.Localizer.GetLocalizedText(LocalizedTextType.SettingsLanguageOk));
		}

		public void RefreshSelectedLanguage()
		{
			// First throws if no configured language matches the saved setting.
			this.SelectedLanguageButtonGui = this.LanguageButtonGuiList.First(l => l.LanguageId == this.SettingsManager.LanguageId.Value);
			this.SelectedLanguageIndex.Set(this.SelectedLanguageButtonGui.Index);
			// Set jumps without animation. The loop then moves the centre right one slot at a time
			// until the selection is at most one slot to its right; for example, with selection 4
			// and centre 1, the centre goes to 2 and then 3.
			while (this.SelectedLanguageIndex.CurrentInt - this.CurrentLanguageIndex.CurrentInt > 1)
			{
				this.CurrentLanguageIndex.Set(this.CurrentLanguageIndex.CurrentInt + 1);
			}
			this.RefreshButtonVisible();
		}

		private void OnLanguageClick(LanguageButtonGui languageButtonGui)
		{
			this.SelectedLanguageButtonGui = languageButtonGui;
			// The highlight glides to the clicked slot over one second, while the centre is
			// stepped through the arrow handlers toward the clicked slot.
			this.SelectedLanguageIndex.MoveTo(languageButtonGui.Index, 1f, Helper.Slow, true);

			while (this.SelectedLanguageButtonGui.Index - this.CurrentLanguageIndex.CurrentInt > 1)
			{
				this.OnRightClick();
			}
			while (this.SelectedLanguageButtonGui.Index - this.CurrentLanguageIndex.CurrentInt < -1)
			{
				this.OnLeftClick();
			}
		}

		private void OnOkClick()
		{
			this.Listener.OnSelectLanguage(this.SelectedLanguageButtonGui.LanguageId);
		}

		private void OnLeftClick()
		{
			if (this.CanMoveLeft())
			{
				this.CurrentLanguageIndex.Shift(-1, 1f, Helper.Slow, false);
				this.RefreshButtonVisible();
			}
		}

		private void OnRightClick()
		{
			if (this.CanMoveRight())
			{
				this.CurrentLanguageIndex.Shift(1, 1f, Helper.Slow, false);
				this.RefreshButtonVisible();
			}
		}

		private bool CanMoveLeft()
		{
			return this.CurrentLanguageIndex.CurrentInt > 1;
		}

		private bool CanMoveRight()
		{
			// True while centre < count - 2; with five languages the centre can go up to 3, which
			// keeps slot 4 one step to its right.
			return this.CurrentLanguageIndex.CurrentInt - this.LanguageButtonGuiList.Count < -2;
		}

		private void RefreshButtonVisible()
		{
			var leftButtonVisibleBool = this.CanMoveLeft();
			var rightButtonVisibleBool = this.CanMoveRight();
			this.LeftButtonVisible.Set(leftButtonVisibleBool);
			this.LeftButton.SetInteractable(leftButtonVisibleBool);
			this.RightButtonVisible.Set(rightButtonVisibleBool);
			this.RightButton.SetInteractable(rightButtonVisibleBool);

			foreach (var lang in this.LanguageButtonGuiList)
			{
				// Buttons more than two slots from the centre are made non-interactable, matching
				// GetAlpha, which fades them to zero by 2.4 slots.
				var interactable = Mathf.Abs(lang.Index - this.CurrentLanguageIndex.CurrentInt) <= 2;
				lang.SetInteractable(interactable);
			}
		}

		public override void OnUpdate(float elapse)
		{
			base.OnUpdate(elapse);

			if (this.VisibleValue.IsZero())
			{
				return;
			}

			this.LeftButtonVisible.OnUpdate(elapse);
			this.RightButtonVisible.OnUpdate(elapse);

			this.LeftButton.OnUpdate(elapse);
			this.RightButton.OnUpdate(elapse);
			this.CurrentLanguageIndex.OnUpdate(elapse);
			this.SelectedLanguageIndex.OnUpdate(elapse);

			// The highlight uses the animated float index, so it slides between slots, and its
			// alpha follows the same distance-from-centre fade as the buttons.
			this.Selection.SetLocalPosition(new XVector2<VirtualScreenSpace>(LanguageButtonGui.GetPosition(this.SelectedLanguageIndex.CurrentFloat)));
			this.Selection.SetCanvasGroupAlpha(this.GetAlpha(this.SelectedLanguageIndex.CurrentFloat));

			if (this.LanguageButtonGuiList.Count > 3)
			{
				// With more than three languages, the panel shifts left by the centre's position;
				// for example, centre 2 moves it to -460, so slot 2 sits at x = 0.
				this.ScrollPanel.SetLocalPosition(new XVector2<VirtualScreenSpace>(LanguageButtonGui.GetPosition(-this.CurrentLanguageIndex.CurrentFloat)));
			}
			else
			{
				// With three or fewer, the panel stays fixed and centred: three buttons give an
				// offset of -230, placing them at -230, 0 and 230.
				this.ScrollPanel.SetLocalPosition(new XVector2<VirtualScreenSpace>(LanguageButtonGui.GetPosition(-(this.LanguageButtonGuiList.Count - 1f) * .5f)));
			}
			this.OkButton.OnUpdate(elapse);

			this.LeftButton.SetCanvasGroupAlpha(this.LeftButtonVisible.ValueFloat);
			this.RightButton.SetCanvasGroupAlpha(this.RightButtonVisible.ValueFloat);
			foreach (var languageButtonGui in this.LanguageButtonGuiList)
			{
				languageButtonGui.SetCanvasGroupAlpha(this.GetAlpha(languageButtonGui.Index));
			}
		}

		public float GetAlpha(float index)
		{
			// Alpha depends on distance from the animated centre. It is 1 within one slot, Helper
			// interpolation between 1 and .3 from one to two slots, and between .3 and 0 from two
			// to 2.4 slots. Beyond that it is 0.
			var delta = Mathf.Abs(index - this.CurrentLanguageIndex.CurrentFloat);
			if (delta < 1f)
			{
				return 1f;
			}

			if (delta < 2f)
			{
				return Helper.Interpolate(Helper.BackInterpolate(delta, 1f, 2f), 1f, .3f);
			}

			if (delta < 2.4f)
			{
				return Helper.Interpolate(Helper.BackInterpolate(delta, 2f, 2.4f), .3f, 0f);
			}

			return 0f;
		}

		public interface IListener
		{
			void OnSelectLanguage(string languageId);
		}
	}
}
