/*
 * Reads application settings from the parameter dictionary that the Config base builds from a text
 * file, and turns named parameters into typed read-only fields. The text constructor reads the
 * database path and flags. It then requires one bundle name per asset type in AssetParam and one
 * per used language in AssetParamLanguage, keyed as name[languageId], and a missing entry throws.
 * It also reads the optional promo and bundle id values, parses the platform and app ids, and
 * checks that the platform's required app id is present. AssetBundleManager later reads the two
 * bundle maps to find its files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Utils;
using Helper = Utils.Helper;

namespace GameLogic
{
	[PublicAPI]
	public class ApplicationConfig : Config
	{
		private const string DataBasePathParam = "database_path";
		private const string UseUnityResourceParam = "use_unity_resource";

		public const int LocalizationAddonCount = 8;

		public const string UsedLanguageParam = "used_language";

		public const string AtlasBundleParam = "atlas_bundle";
		public const string BlueBackgroundBundleParam = "blue_background_bundle";

		public const string BackgroundsAssetsBundleParam = "backgrounds_assets_bundle";
		public const string BackgroundsScenesBundleParam = "backgrounds_scenes_bundle";

		public const string DatabaseBundleParam = "database_bundle";

		public const string LocalizationSequelDialogBundleParam = "localization_sequel_dialog_bundle";
		public const string LocalizationBaseBundleParam = "localization_base_bundle";
		/// <summary>
		/// Format pattern in which {0} gets the one-based addon number, so loop number 0 becomes
		/// localization_addon1_bundle.
		/// </summary>
		public const string LocalizationAddonBundleParam = "localization_addon{0}_bundle";
		public const string LocalizationFlagBundleParam = "localization_flag_bundle";

		public const string LogoBundleParam = "logo_bundle";

		public const string LevelTableBundleParam = "level_table_bundle";
		public const string StoreItemBundleParam = "store_item_bundle";

		public const string PuzzleTexturesBundleParam = "puzzle_textures_bundle";
		public const string PuzzleBackgroundsSmallBundleParam = "puzzle_backgrounds_small_bundle";
		public const string PuzzleBackgroundsOrigBundleParam = "puzzle_backgrounds_orig_bundle";
		public const string MusicBundleParam = "music_bundle";

		public const string PromoPortalParam = "promo_portal";
		public const string PromoLangParam = "promo_lang";
		public const string PromoGameNameParam = "promo_game_name";

		public const string PlatformParam = "platform";

		public const string SteamAppIdParam = "steamAppId";
		public const string VkAppIdParam = "vkAppId";

		public const string WindowsPlatformValue = "Windows";
		public const string OsxPlatformValue = "OSX";
		public const string WindowsSteamPlatformValue = "WindowsSteam";
		public const string OsxSteamPlatformValue = "OSXSteam";
		public const string WindowsVkPlatformValue = "WindowsVk";
		public const string OsxVkPlatformValue = "OSXVk";

		public const string BundleIdParam = "bundle_id";

		public const string UseAnalyticsParam = "use_analytics";

		public enum PlatformType
		{
			None = 0,
			Windows = 1,
			Osx = 2,
			WindowsSteam = 3,
			OsxSteam = 4,
			WindowsVk = 5,
			OsxVk = 6
		}

		public readonly string DataBasePath;
		public readonly bool UseUnityResource;
		public readonly bool UseAnalytics;

		public readonly List<string> UsedLanguageList = new List<string>();

		/// <summary>
		/// Maps an asset type to its bundle file name per language id; GetParamLanguage fills it
		/// for each type it is called with.
		/// </summary>
		public readonly Dictionary<AssetBundleManager.AssetType, Dictionary<string, string>> AssetParamLanguage =
			new Dictionary<AssetBundleManager.AssetType, Dictionary<string, string>>();

		/// <summary>
		/// Maps an asset type to its single bundle file name; GetParam fills it, and the text
		/// constructor makes every listed type required.
		/// </summary>
		public readonly Dictionary<AssetBundleManager.AssetType, string> AssetParam =
			new Dictionary<AssetBundleManager.AssetType, string>();

		public readonly string PromoPortal;
		public readonly string PromoLang;
		public readonly string PromoGameName;
		public readonly bool ExistPromoInfo;
		public readonly PlatformType Platform;
		public readonly uint SteamAppId;
		public readonly int VkAppId;
		public readonly string BundleId;

		/// <summary>
		/// Leaves every field at its default, so Inited returns false.
		/// </summary>
		public ApplicationConfig()
		{
		}

		/// <summary>
		/// Sets only the database path and resource flag; the bundle maps, language list and promo
		/// fields stay empty or default.
		/// </summary>
		public ApplicationConfig(string dataBasePath, bool useUnityResource)
		{
			DataBasePath = dataBasePath;
			UseUnityResource = useUnityResource;
		}

		public ApplicationConfig(string fileText)
			: base(fileText)
		{
			// Each parameter holds a list of values; single-valued settings take the first one, or
			// null when that list is empty.
			if (Dictionary.ContainsKey(DataBasePathParam))
			{
				DataBasePath = Dictionary[DataBasePathParam].FirstOrDefault();
			}

			if (Dictionary.ContainsKey(UseUnityResourceParam))
			{
				string bString = Dictionary[UseUnityResourceParam].FirstOrDefault();
				// Only the exact lower-case text true enables the flag; any other value, including
				// True, leaves it false.
				if (bString == "true")
				{
					UseUnityResource = true;
				}
			}

			if (Dictionary.ContainsKey(UseAnalyticsParam))
			{
				string bString = Dictionary[UseAnalyticsParam].FirstOrDefault();
				if (bString == "true")
				{
					UseAnalytics = true;
				}
			}

			if (Dictionary.ContainsKey(UsedLanguageParam))
			{
				// The language list must be read before the GetParamLanguage calls below, because
				// they iterate it. Without this parameter those calls register empty per-language
				// maps.
				UsedLanguageList = Dictionary[UsedLanguageParam];
			}

			GetParam(AssetBundleManager.AssetType.Atlas, AtlasBundleParam);
			GetParam(AssetBundleManager.AssetType.BlueBackground, BlueBackgroundBundleParam);

			GetParam(AssetBundleManager.AssetType.BackgroundsScene, BackgroundsScenesBundleParam);
			GetParam(AssetBundleManager.AssetType.BackgroundsAssets, BackgroundsAssetsBundleParam);
			GetParam(AssetBundleManager.AssetType.Logo, LogoBundleParam);
			GetParam(AssetBundleManager.AssetType.Music, MusicBundleParam);

			GetParam(AssetBundleManager.AssetType.StoreItem, StoreItemBundleParam);

			GetParam(AssetBundleManager.AssetType.PuzzleTextures, PuzzleTexturesBundleParam);
			GetParam(AssetBundleManager.AssetType.PuzzleBackgroundsSmall, PuzzleBackgroundsSmallBundleParam);
			GetParam(AssetBundleManager.AssetType.PuzzleBackgroundsOrig, PuzzleBackgroundsOrigBundleParam);

			GetParam(AssetBundleManager.AssetType.Database, DatabaseBundleParam);

			GetParam(AssetBundleManager.AssetType.LevelTable, LevelTableBundleParam);

			GetParamLanguage(AssetBundleManager.AssetType.LocalizationSequelDialog, LocalizationSequelDialogBundleParam);
			GetParamLanguage(AssetBundleManager.AssetType.LocalizationBase, LocalizationBaseBundleParam);

			// For each number from Helper.Traverse, the addon type is LocalizationAddon1 plus that
			// number, and the parameter name uses number + 1. For example, number 2 gives type
			// value 19 and localization_addon3_bundle.
			foreach (int number in Helper.Traverse(LocalizationAddonCount))
			{
				GetParamLanguage((AssetBundleManager.AssetType)((int)AssetBundleManager.AssetType.LocalizationAddon1 + number), string.Format(LocalizationAddonBundleParam, (number + 1)));
			}

			GetParamLanguage(AssetBundleManager.AssetType.LocalizationFlag, LocalizationFlagBundleParam);


			GetParam(ref PromoPortal, PromoPortalParam);
			GetParam(ref PromoLang, PromoLangParam);
			GetParam(ref PromoGameName, PromoGameNameParam);
			// Promo info counts as present only when all three promo parameters were found.
			ExistPromoInfo = PromoPortal != null && PromoLang != null && PromoGameName != null;

			{
				string platform = null;
				GetParam(ref platform, PlatformParam);
				// A missing platform parameter leaves the string null, and StringToPlatformType
				// rejects null by throwing, so platform is effectively required.
				Platform = StringToPlatformType(platform);
			}

			{
				string steamAppId = null;
				GetParam(ref steamAppId, SteamAppIdParam);
				if (steamAppId != null)
				{
					// uint.Parse throws on text that is not an unsigned integer; a missing
					// parameter leaves SteamAppId at 0.
					SteamAppId = uint.Parse(steamAppId);
				}
			}

			{
				string vkAppId = null;
				GetParam(ref vkAppId, VkAppIdParam);
				if (vkAppId != null)
				{
					VkAppId = int.Parse(vkAppId);
				}
			}

			// These checks run after parsing, so an id written as 0 in the text fails the same way
			// as a missing one.
			if (Platform == PlatformType.WindowsSteam && SteamAppId == 0)
			{
				throw new Exception("Platform == PlatformType.WindowsSteam && SteamAppId == 0");
			}
			if (Platform == PlatformType.WindowsVk || Platform == PlatformType.OsxVk)
			{
				if (VkAppId == 0)
				{
					throw new Exception("(Platform == PlatformType.WindowsVk || Platform == PlatformType.OsxVk) && VkAppId == 0");
				}
			}

			GetParam(ref BundleId, BundleIdParam);
		}

		/// <summary>
		/// Leaves the variable untouched when the parameter is absent, which keeps optional fields
		/// null.
		/// </summary>
		private void GetParam(ref string variable, string param)
		{
			if (Dictionary.ContainsKey(param))
			{
				variable = Dictionary[param].FirstOrDefault();
			}
		}

		/// <summary>
		/// Unlike the ref overload, a missing parameter here throws, so every asset type passed in
		/// must be configured.
		/// </summary>
		private void GetParam(AssetBundleManager.AssetType type, string param)
		{
			if (!Dictionary.ContainsKey(param))
			{
				throw new Exception("Dictionary.ContainsKey(param) == false");
			}
			AssetParam[type] = Dictionary[param].FirstOrDefault();
		}

		/// <summary>
		/// Registers the language map before the loop, so the type appears in AssetParamLanguage
		/// even when no languages are used. Each used language then needs its own param[languageId]
		/// entry, or an exception names the missing one.
		/// </summary>
		private void GetParamLanguage(AssetBundleManager.AssetType type, string param)
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			AssetParamLanguage[type] = dictionary;

			foreach (string languageId in UsedLanguageList)
			{
				string languageParam = ConfigParam(param, languageId);
				if (!Dictionary.ContainsKey(languageParam))
				{
					throw new Exception(string.Format("There is no param {0}", languageParam.Envelope()));
				}
				dictionary[languageId] = Dictionary[languageParam].FirstOrDefault();
			}
		}

		/// <summary>
		/// True once a database path is known: from the two-argument constructor when given a
		/// non-null path, and from the text constructor only when database_path is present with a
		/// value.
		/// </summary>
		public bool Inited()
		{
			return DataBasePath != null;
		}

		/// <summary>
		/// For example, localization_base_bundle and en give localization_base_bundle[en].
		/// </summary>
		public static string ConfigParam(string param, string languageId)
		{
			return string.Format("{0}[{1}]", param, languageId);
		}

		public string GetDefaultLanguageId()
		{
			// The first used language is the default; an empty list makes First throw
			// InvalidOperationException.
			return UsedLanguageList.First();
		}

		/// <summary>
		/// Inverse of StringToPlatformType; None has no text form, so it throws.
		/// </summary>
		public static string PlatformToString(PlatformType platformType)
		{
			switch (platformType)
			{
				case PlatformType.Osx: return OsxPlatformValue;
				case PlatformType.OsxSteam: return OsxSteamPlatformValue;
				case PlatformType.OsxVk: return OsxVkPlatformValue;
				case PlatformType.Windows: return WindowsPlatformValue;
				case PlatformType.WindowsSteam: return WindowsSteamPlatformValue;
				case PlatformType.WindowsVk: return WindowsVkPlatformValue;
				default: throw new Exception();
			}
		}

		/// <summary>
		/// Matches the exact, case-sensitive values; null or any other text throws.
		/// </summary>
		public static PlatformType StringToPlatformType(string platform)
		{
			switch (platform)
			{
				case OsxPlatformValue: return PlatformType.Osx;
				case OsxSteamPlatformValue: return PlatformType.OsxSteam;
				case OsxVkPlatformValue: return PlatformType.OsxVk;
				case WindowsPlatformValue: return PlatformType.Windows;
				case WindowsSteamPlatformValue: return PlatformType.WindowsSteam;
				case WindowsVkPlatformValue: return PlatformType.WindowsVk;
				default: throw new Exception();
			}
		}

		public bool ExistLanguage(string languageId)
		{
			return UsedLanguageList.Contains(languageId);
		}
	}
}
