/*
 * Instruction window shown for a Hog level. It finds its caption, message panel and OK button once
 * and starts hidden. Each Show builds a bulleted rule list from the level's start settings and the
 * gameplay mode, in a fixed order: the set-mode rule, performance notes, shuffle, time bonus,
 * restriction, drag, action modes, then the score and penalty lines. It then fits the result into
 * the message text. RefreshLocalization updates only the caption, while the message is rebuilt on
 * each Show. OK clicks go to the listener given to SetListener.
 */
using System;
using UnityEngine;
using Utils;
using UnityEngine.UI;
using UnityEngine.Events;
using DataBaseLib;
using UnityEngine.EventSystems;

namespace GameLogic {
	public class InstructionWindowPanelGui : WindowPanelGui {
		/// <summary>
		/// Bullet prefix for lines that open a block; later bullets use a literal "\n• ", so a
		/// blank line separates them.
		/// </summary>
		private const String Point = "• ";
		readonly HogStartSettings StartSettings;
		private readonly GameplayMode GameplayMode;
		readonly InstructionWindowPanelGui.IListener Listener;
		readonly ILocalizer Localizer;
		readonly GameObjectGui CaptionFrame;
		readonly TextGui Caption;
		readonly GameObjectGui Panel;
		readonly TextGui MessageText;
		readonly AnimButtonGui OkButton;

		private InstructionWindowPanelGui(HogStartSettings startSettings, GameplayMode gameplayMode, ILocalizer localizer, GameObject gameObject) : base(gameObject) {
			StartSettings = startSettings;
			GameplayMode = gameplayMode;
			Localizer = localizer;
			// Child lookups use these exact object names under the panel, and Caption and
			// MessageText are looked up under CaptionFrame and Panel.
			CaptionFrame = new GameObjectGui(GetChild("CaptionFrame"));
			Caption = new TextGui(CaptionFrame.GetChild("Caption"));
			OkButton = new AnimButtonGui(GetChild("OkButton"));
			Panel = new GameObjectGui(GetChild("Panel"));
			MessageText = new TextGui(Panel.GetChild("MessageText"));
			// Starts inactive until Show is called.
			SetActive(false);
		}

		/// <summary>
		/// Only the caption is relocalized here; the message picks up a new language on the next
		/// Show, since it is built there.
		/// </summary>
		public void RefreshLocalization() {
			Caption.SetText(Localizer.GetLocalizedText(LocalizedTextType.InstructionCaption));
		}

		/// <summary>
		/// Looks up the panel object by its scene name and wraps it; the settings and mode stay
		/// fixed for this panel's lifetime.
		/// </summary>
		static public InstructionWindowPanelGui Find(HogStartSettings startSettings, GameplayMode gameplayMode, ILocalizer localizer) {
			GameObject gameObject = RenderHelper.Find("InstructionWindowPanelGui");
			return new InstructionWindowPanelGui(startSettings, gameplayMode, localizer, gameObject);
		}

		/// <summary>
		/// Wires the OK button to the listener's handler with the Click1 sound.
		/// </summary>
		public void SetListener(IListener listener) {
			OkButton.SetClickAction(listener.OnInstructionOkButtonClick, SoundType.Click1);
		}

		/// <summary>
		/// Base update first, then the OK button's own animation update.
		/// </summary>
		public override void OnUpdate(Single elapse) {
			base.OnUpdate(elapse);
			OkButton.OnUpdate(elapse);
		}

		/// <summary>
		/// Builds the whole instruction text from scratch on each call and then shows the panel;
		/// each block appends to localizedText, so the order of the blocks below is the order on
		/// screen.
		/// </summary>
		public void Show() {
			// Starts empty so the first block can append without a leading newline.
			String localizedText = String.Empty;

			//set mode
			if (StartSettings.SplitHogMode == SplitHogMode.Single) {
				switch (StartSettings.SetHogMode) {
					case ParamVariant.Single: {
						localizedText = GetBananamodeInstructionText(StartSettings, Localizer);

						break;
					}
					case ParamVariant.Pair: {
						if (StartSettings.ColorHogMode == ColorHogMode.InactiveItemIsTransparent) {
							localizedText += Point + Localizer.GetLocalizedText(LocalizedTextType.TransparentSplitSetHog) + "\n";
						} else {
							localizedText += Point + Localizer.GetLocalizedText(LocalizedTextType.ColorSplitSetHog) + "\n";
						}

						break;
					}
					case ParamVariant.Triple: {
						localizedText += Point + Localizer.GetLocalizedText(LocalizedTextType.SizeSplitSetHog) + "\n";

						break;
					}
					case ParamVariant.Quad: {
						localizedText += Point + Localizer.GetLocalizedText(LocalizedTextType.ColorAndSizeSplitSetHog) + "\n";

						break;
					}
					default:
						throw new ImpossibleCaseException();
				}
			} else {
				// Other split modes have no Single case, so a Single set here throws
				// ImpossibleCaseException, as does any unlisted value.
				switch (StartSettings.SetHogMode) {
					case ParamVariant.Pair: {
						localizedText += Point + Localizer.GetLocalizedText(LocalizedTextType.ColorHog) + "\n";

						break;
					}
					case ParamVariant.Triple: {
						localizedText += Point + Localizer.GetLocalizedText(LocalizedTextType.SizeHog) + "\n";

						break;
					}
					case ParamVariant.Quad: {
						localizedText += Point + Localizer.GetLocalizedText(LocalizedTextType.ColorAndSizeHog) + "\n";

						break;
					}
					default:
						throw new ImpossibleCaseException();
				}
			}

			//set hog prop mode

			if (StartSettings.SetHogMode != ParamVariant.Single) {
				String additionalLocalizedText = String.Empty;
				Boolean needShow = false;

				// Other SizeHogMode values add no text; the same holds for the color and mirror
				// switches below.
				switch (StartSettings.SizeHogMode) {
					case SizeHogMode.TotalPerformance1: {
						additionalLocalizedText += "\n• " + Localizer.GetLocalizedText(LocalizedTextType.SameSizeItems) + "\n";
						needShow = true;

						break;
					}
					case SizeHogMode.TotalPerformance2: {
						additionalLocalizedText += "\n• " + Localizer.GetLocalizedText(LocalizedTextType.SameSizeTiles) + "\n";
						needShow = true;

						break;
					}
				}

				switch (StartSettings.ColorHogMode) {
					case ColorHogMode.TotalPerformance1: {
						additionalLocalizedText += "\n• " + Localizer.GetLocalizedText(LocalizedTextType.SameColorItems) + "\n";
						needShow = true;

						break;
					}
					case ColorHogMode.TotalPerformance2: {
						additionalLocalizedText += "\n• " + Localizer.GetLocalizedText(LocalizedTextType.SameColorTiles) + "\n";
						needShow = true;

						break;
					}
				}
				
				switch (StartSettings.MirrorHogMode) {
					case MirrorHogMode.TotalPerformance1: {
						additionalLocalizedText += "\n• " + Localizer.GetLocalizedText(LocalizedTextType.MirrorItems) + "\n";
						needShow = true;

						break;
					}
					case MirrorHogMode.TotalPerformance2: {
						additionalLocalizedText += "\n• " + Localizer.GetLocalizedText(LocalizedTextType.MirrorTiles) + "\n";
						needShow = true;

						break;
					}
				}

				if (needShow) {
					// Header comes first, then the collected bullets, each preceded by a blank
					// line.
					localizedText += "\n• " + Localizer.GetLocalizedText(LocalizedTextType.PerformanceProblem) + "\n" + additionalLocalizedText;
				}
			}

			//ShuffleHogMode

			if (StartSettings.ShuffleHogMode == ShuffleHogMode.Shuffle) {
				// The {time} placeholder takes the shuffle timer for the current gameplay mode.
				String text = Localizer.GetLocalizedText(LocalizedTextType.InstructionShuffle).Replace("{time}", GameplayHelper.GetShuffleTimer(GameplayMode).ToString());
				localizedText += "\n• " + text + "\n";
			}

			//BonusHogMode

			if (StartSettings.BonusHogMode == BonusHogMode.TimeBonus && GameplayMode == GameplayMode.Expert) {
				String message = Localizer.GetLocalizedText(LocalizedTextType.InstructionTimeBonus).Replace("{time}", GameplayHelper.BonusTimer.ToString());
				localizedText += "\n• " + message + "\n";
			}

			//RestrictionHogMode
			if (StartSettings.RestrictionHogMode != RestrictionHogMode.No) {
				String message = Localizer.GetLocalizedText(LocalizedTextType.InstructionRestriction);
				localizedText += "\n• " + message + "\n";
			}

			// MoveTogether and Snake each get their own line. In the default branch only Draggable
			// adds text: the immovable warning when BlockerHogMode is AlwaysOne, otherwise the
			// move-ignoring-blanks line. Any other drag mode adds nothing.
			switch (StartSettings.DragHogMode) {
				case DragHogMode.MoveTogether: {
					String message = Localizer.GetLocalizedText(LocalizedTextType.MoveTogether);
					localizedText += "\n• " + message + "\n";
					break;
				}
				case DragHogMode.Snake: {
					String message = Localizer.GetLocalizedText(LocalizedTextType.InstructionSnake);
					localizedText += "\n• " + message + "\n";
					break;
				}
				default: {
					if (StartSettings.DragHogMode == DragHogMode.Draggable) {
						if (StartSettings.BlockerHogMode == BlockerHogMode.AlwaysOne) {
							localizedText += "\n• " + Localizer.GetLocalizedText(LocalizedTextType.ImmovableWarning) + "\n";
						} else {
							localizedText += "\n• " + Localizer.GetLocalizedText(LocalizedTextType.MoveIgnoringBlanks) + "\n";
						}
					}

					break;
				}
			}

			//ActionHogMode
			if (StartSettings.ActionHogMode == ActionHogMode.BombMatches) {
				String message = Localizer.GetLocalizedText(LocalizedTextType.ActionHog);
				localizedText += "\n• " + message + "\n";
			}

			if (StartSettings.ActionHogMode == ActionHogMode.WarningMatches) {
				String message = Localizer.GetLocalizedText(LocalizedTextType.WarningHog);
				localizedText += "\n• " + message + "\n";
			}

			if (StartSettings.ActionHogMode == ActionHogMode.HolesMatches) {
				String message = Localizer.GetLocalizedText(LocalizedTextType.HolesHog);
				localizedText += "\n• " + message + "\n";
			}

			// Blank lines set the score section apart from the rules above.
			localizedText += "\n\n";

			// Expert fills both the time and hint score values; Easy uses the second score text
			// with only the hint value; any other mode throws.
			switch (GameplayMode) {
				case GameplayMode.Expert: {
					String text = Localizer.GetLocalizedText(LocalizedTextType.InstructionScore);
					// Both placeholders take GameplayHelper values at the moment Show runs.
					text = text.Replace("{scoreByTime}", GameplayHelper.ScoreByTime.ToString()).Replace("{scoreByHint}", GameplayHelper.ScoreByHint.ToString());

					localizedText = localizedText + Point + text + "\n";

					break;
				}
				case GameplayMode.Easy: {
					String text = Localizer.GetLocalizedText(LocalizedTextType.InstructionScore2);
					text = text.Replace("{scoreByHint}", GameplayHelper.ScoreByHint.ToString());

					localizedText = localizedText + Point + text + "\n";

					break;
				}
				default:
					throw new ImpossibleCaseException();
			}

			// The penalty line is added for every level.
			localizedText = localizedText + "\n• " + Localizer.GetLocalizedText(LocalizedTextType.PenaltyScoreInstruction) + "\n";

			// Fits the built text into MessageText, passing 60 as given, then activates the text
			// and shows the panel.
			RenderHelper.SetTextFit(MessageText, localizedText, 60);
			MessageText.SetActive(true);
			SetVisible(true);
		}

		/// <summary>
		/// Maps BananaModeIndex 1 to 50 to a localized category name and puts it in place of
		/// {category} in the banana-mode text; for example, index 7 gives the Kitchen name. Index
		/// 0, negatives and anything above 50 throw ImpossibleCaseException.
		/// </summary>
		static private String GetBananamodeInstructionText(HogStartSettings startSettings, ILocalizer localizer) {
			String text = localizer.GetLocalizedText(LocalizedTextType.InstructionBananaMode);
			String pack = null;

			switch (startSettings.BananaModeIndex) {
				case 1: {
					pack = localizer.GetLocalizedText(LocalizedTextType.Cuisine);

					break;
				}
				case 2: {
					pack = localizer.GetLocalizedText(LocalizedTextType.RestaurantLounge);

					break;
				}
				case 3: {
					pack = localizer.GetLocalizedText(LocalizedTextType.RestaurantLoungePast);

					break;
				}
				case 4: {
					pack = localizer.GetLocalizedText(LocalizedTextType.CoffeeHouse);

					break;
				}
				case 5: {
					pack = localizer.GetLocalizedText(LocalizedTextType.BarPourDecant);

					break;
				}
				case 6: {
					pack = localizer.GetLocalizedText(LocalizedTextType.ModernBathroom);

					break;
				}
				case 7: {
					pack = localizer.GetLocalizedText(LocalizedTextType.Kitchen);

					break;
				}
				case 8: {
					pack = localizer.GetLocalizedText(LocalizedTextType.FighterJet1);

					break;
				}
				case 9: {
					pack = localizer.GetLocalizedText(LocalizedTextType.FighterJet2);

					break;
				}
				case 10: {
					pack = localizer.GetLocalizedText(LocalizedTextType.FighterJet3);

					break;
				}
				case 11: {
					pack = localizer.GetLocalizedText(LocalizedTextType.FighterJet4);

					break;
				}
				case 12: {
					pack = localizer.GetLocalizedText(LocalizedTextType.Helicopter1);

					break;
				}
				case 13: {
					pack = localizer.GetLocalizedText(LocalizedTextType.Helicopter2);

					break;
				}
				case 14: {
					pack = localizer.GetLocalizedText(LocalizedTextType.Warplane);

					break;
				}
				case 15: {
					pack = localizer.GetLocalizedText(LocalizedTextType.Warplane2);

					break;
				}
				case 16: {
					pack = localizer.GetLocalizedText(LocalizedTextType.WarshipOpenSea);

					break;
				}
				case 17: {
					pack = localizer.GetLocalizedText(LocalizedTextType.MilitaryWarship);

					break;
				}
				case 18: {
					pack = localizer.GetLocalizedText(LocalizedTextType.Missile);

					break;
				}
				case 19: {
					pack = localizer.GetLocalizedText(LocalizedTextType.Helicopter3);

					break;
				}
				case 20: {
					pack = localizer.GetLocalizedText(LocalizedTextType.MilitaryJetFighter2);

					break;
				}
				case 21: {
					pack = localizer.GetLocalizedText(LocalizedTextType.MilitaryJetFighter1);

					break;
				}
				case 22: {
					pack = localizer.GetLocalizedText(LocalizedTextType.FighterJet123);

					break;
				}
				case 23: {
					pack = localizer.GetLocalizedText(LocalizedTextType.SubmarineUnderwater);

					break;
				}
				case 24: {
					pack = localizer.GetLocalizedText(LocalizedTextType.MansionLivingRoom);

					break;
				}
				case 25: {
					pack = localizer.GetLocalizedText(LocalizedTextType.LordsCastleHollImperialImitation);

					break;
				}
				case 26: {
					pack = localizer.GetLocalizedText(LocalizedTextType.LordsCastleHollImperial);

					break;
				}
				case 27: {
					pack = localizer.GetLocalizedText(LocalizedTextType.RenaissanceLibrary);

					break;
				}
				case 28: {
					pack = localizer.GetLocalizedText(LocalizedTextType.ChurchCathedral);

					break;
				}
				case 29: {
					pack = localizer.GetLocalizedText(LocalizedTextType.ContemporaryArtInterior);

					break;
				}
				case 30: {
					pack = localizer.GetLocalizedText(LocalizedTextType.ModernArchitecture);

					break;
				}
				case 31: {
					pack = localizer.GetLocalizedText(LocalizedTextType.ModernCircularBuilding);

					break;
				}
				case 32: {
					pack = localizer.GetLocalizedText(LocalizedTextType.RenaissanceCastleEstate);

					break;
				}
				case 33: {
					pack = localizer.GetLocalizedText(LocalizedTextType.ModernArchitecture2);

					break;
				}
				case 34: {
					pack = localizer.GetLocalizedText(LocalizedTextType.Burj_Khalifa);

					break;
				}
				case 35: {
					pack = localizer.GetLocalizedText(LocalizedTextType.Shanghai);

					break;
				}
				case 36: {
					pack = localizer.GetLocalizedText(LocalizedTextType.Titanic);

					break;
				}
				case 37: {
					pack = localizer.GetLocalizedText(LocalizedTextType.Colosseum);

					break;
				}
				case 38: {
					pack = localizer.GetLocalizedText(LocalizedTextType.BlueWhale);

					break;
				}
				case 39: {
					pack = localizer.GetLocalizedText(LocalizedTextType.Fuji);

					break;
				}
				case 40: {
					pack = localizer.GetLocalizedText(LocalizedTextType.PalacePlateauTraditionalWhiteImitation);

					break;
				}
				case 41: {
					pack = localizer.GetLocalizedText(LocalizedTextType.PalacePlateauTraditionalWhite);

					break;
				}
				case 42: {
					pack = localizer.GetLocalizedText(LocalizedTextType.SydneyOperaHouse);

					break;
				}
				case 43: {
					pack = localizer.GetLocalizedText(LocalizedTextType.MarinaBaySands);

					break;
				}
				case 44: {
					pack = localizer.GetLocalizedText(LocalizedTextType.WaterVilla);

					break;
				}
				case 45: {
					pack = localizer.GetLocalizedText(LocalizedTextType.LibertyStatue);

					break;
				}
				case 46: {
					pack = localizer.GetLocalizedText(LocalizedTextType.Manhattan);

					break;
				}
				case 47: {
					pack = localizer.GetLocalizedText(LocalizedTextType.MajesticWoodenHumanoid);

					break;
				}
				case 48: {
					pack = localizer.GetLocalizedText(LocalizedTextType.HeartTheHeartCity);

					break;
				}
				case 49: {
					pack = localizer.GetLocalizedText(LocalizedTextType.MediterraneanHouse);

					break;
				}
				case 50: {
					pack = localizer.GetLocalizedText(LocalizedTextType.UnusualVilla);

					break;
				}
				default:
					throw new ImpossibleCaseException();
			}

			// If the text has no {category}, Replace leaves it unchanged.
			text = text.Replace("{category}", pack);

			return text;
		}

		/// <summary>
		/// Hides the panel; the built text stays in MessageText until the next Show replaces it.
		/// </summary>
		public void Hide() {
			SetVisible(false);
		}

		/// <summary>
		/// Pairs a spacing count with a localized text key.
		/// </summary>
		struct Record {
			public readonly Int32 SpaceBefore;
			public readonly LocalizedTextType Text;

			public Record(Int32 spaceBefore, LocalizedTextType text) {
				SpaceBefore = spaceBefore;
				Text = text;
			}
		}

		/// <summary>
		/// Implemented by the handler of the OK click, which is passed in through SetListener.
		/// </summary>
		public interface IListener {
			void OnInstructionOkButtonClick();
		}
	}
}
