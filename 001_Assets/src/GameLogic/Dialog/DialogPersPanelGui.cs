/*
 * Drives a character portrait panel for dialogs. Find wraps the scene object and its "PersPanel"
 * child. Show turns the panel to the requested side, loads the character's sprite from the Logo
 * asset bundle and fires the "show" animator trigger; Hide fires "hide", and the animator handles
 * appearing and disappearing.
 */
using AssetType = GameLogic.AssetBundleManager.AssetType;
using UnityEngine;
using DataBaseLib;
using Utils;

namespace GameLogic {
	public class DialogPersPanelGui : GameObjectGui {
		private readonly AssetBundleManager AssetBundleManager;
		private readonly ImageGui PersPanel;

		private DialogPersPanelGui(AssetBundleManager assetBundleManager, GameObject gameObject)
			: base(gameObject) {
			AssetBundleManager = assetBundleManager;
			PersPanel = new ImageGui(GetChild("PersPanel"));
		}

		/// <summary>
		/// Looks up the scene object named "DialogPersPanelGui" and builds a new wrapper on every
		/// call; the constructor then resolves the "PersPanel" child.
		/// </summary>
		public static DialogPersPanelGui Find(AssetBundleManager assetBundleManager) {
			var gameObject = RenderHelper.Find("DialogPersPanelGui");
			return new DialogPersPanelGui(assetBundleManager, gameObject);
		}

		public void OnUpdate(float elapse) {
		}

		public void Show(DialogPersType dialogPersType, DialogDirectionType dialogDirectionType) {
			// Right keeps scale (1, 1), and Left mirrors the whole panel with x scale -1, so one
			// portrait sprite serves both sides; any other direction throws.
			switch (dialogDirectionType) {
				case DialogDirectionType.Right:
					SetScale(1.0f, 1.0f);
					break;
				case DialogDirectionType.Left:
					SetScale(-1.0f, 1.0f);
					break;
				default:
					throw new ImpossibleCaseException();
			}
			PersPanel.SetSprite(GetCharacterSprite(dialogPersType, AssetBundleManager));
			PersPanel.GetAnimator().SetTrigger("show");
		}

		/// <summary>
		/// Static, so a portrait can be fetched without a panel. Each of the seven characters maps
		/// to its own Logo sprite name, and an unlisted value throws.
		/// </summary>
		public static Sprite GetCharacterSprite(DialogPersType dialogPersType, AssetBundleManager assetBundleManager) {
			switch (dialogPersType) {
				case DialogPersType.GreenHog:
					return assetBundleManager.Load<Sprite>(AssetType.Logo, "00_character_dialog_01");
				case DialogPersType.YellowHog:
					return assetBundleManager.Load<Sprite>(AssetType.Logo, "00_character_dialog_02");
				case DialogPersType.Sheep:
					return assetBundleManager.Load<Sprite>(AssetType.Logo, "00_character_dialog_03");
				case DialogPersType.Seal:
					return assetBundleManager.Load<Sprite>(AssetType.Logo, "00_character_dialog_04");
				case DialogPersType.Polar:
					return assetBundleManager.Load<Sprite>(AssetType.Logo, "00_character_dialog_05");
				case DialogPersType.Fox:
					return assetBundleManager.Load<Sprite>(AssetType.Logo, "00_character_dialog_06");
				case DialogPersType.Raccoon:
					return assetBundleManager.Load<Sprite>(AssetType.Logo, "00_character_dialog_07");
				default:
					throw new ImpossibleCaseException();
			}
		}

		public void Hide() {
			PersPanel.GetAnimator().SetTrigger("hide");
		}
	}
}
