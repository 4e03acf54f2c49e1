/*
 * Checks ApplicationConfig against config text built in memory. ConfigText writes the header keys,
 * maps every bundle param to its own name, and gives each localization param an en entry and a ru
 * entry with the language appended. One test reads the parsed values back; the other expects
 * incomplete or unknown settings to throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameLogic;
using Xunit;

namespace Game.Tests
{
	public class ConfigTests
	{
		static readonly string[] BundleParams =
		{
			ApplicationConfig.AtlasBundleParam, ApplicationConfig.BlueBackgroundBundleParam, ApplicationConfig.BackgroundsScenesBundleParam,
			ApplicationConfig.BackgroundsAssetsBundleParam, ApplicationConfig.LogoBundleParam, ApplicationConfig.MusicBundleParam,
			ApplicationConfig.StoreItemBundleParam, ApplicationConfig.PuzzleTexturesBundleParam, ApplicationConfig.PuzzleBackgroundsSmallBundleParam,
			ApplicationConfig.PuzzleBackgroundsOrigBundleParam, ApplicationConfig.DatabaseBundleParam, ApplicationConfig.LevelTableBundleParam
		};

		static IEnumerable<string> LanguageParams()
		{
			// Three fixed params come first, then LocalizationAddonCount addon params, made by
			// formatting the numbers from 1 upward into LocalizationAddonBundleParam.
			return new[] { ApplicationConfig.LocalizationSequelDialogBundleParam, ApplicationConfig.LocalizationBaseBundleParam, ApplicationConfig.LocalizationFlagBundleParam }
				.Concat(Enumerable.Range(1, ApplicationConfig.LocalizationAddonCount).Select(i => string.Format(ApplicationConfig.LocalizationAddonBundleParam, i)));
		}

		static string ConfigText(string usedLanguage, string platform)
		{
			var lines = new List<string> { "database_path = Database", "used_language = " + usedLanguage, "platform = " + platform, "" };
			// Bundle lines have no spaces around =, while language lines do, so the parser must
			// accept both forms.
			lines.AddRange(BundleParams.Select(p => p + "=" + p));
			foreach (var languageId in new[] { "en", "ru" })
				lines.AddRange(LanguageParams().Select(p => ApplicationConfig.ConfigParam(p, languageId) + " = " + p + "_" + languageId));
			return string.Join("\r\n", lines);
		}

		[Fact]
		public void ReadsTheValuesTheGameUses()
		{
			var config = new ApplicationConfig(ConfigText("en, ru", ApplicationConfig.WindowsPlatformValue));

			Assert.True(config.Inited());
			Assert.Equal("Database", config.DataBasePath);
			Assert.Equal(new[] { "en", "ru" }, config.UsedLanguageList);
			// The default language is the first one listed in used_language.
			Assert.Equal("en", config.GetDefaultLanguageId());
			Assert.True(config.ExistLanguage("ru"));
			Assert.False(config.ExistLanguage("de"));
			Assert.Equal(ApplicationConfig.PlatformType.Windows, config.Platform);
			Assert.Equal("database_bundle", config.AssetParam[AssetBundleManager.AssetType.Database]);
			Assert.Equal("localization_base_bundle_ru", config.AssetParamLanguage[AssetBundleManager.AssetType.LocalizationBase]["ru"]);
			Assert.False(config.UseUnityResource);
			Assert.False(config.ExistPromoInfo);
		}

		[Fact]
		public void RefusesAnIncompleteConfig()
		{
			// Assert.Throws<Exception> passes only for the exact Exception type. Here de is
			// listed, but ConfigText writes bundles only for en and ru; in the last case Linux is
			// no known platform.
			Assert.Throws<Exception>(() => new ApplicationConfig(ConfigText("en, ru, de", ApplicationConfig.WindowsPlatformValue)));
			Assert.Throws<Exception>(() => new ApplicationConfig(ConfigText("en", ApplicationConfig.WindowsSteamPlatformValue)));
			Assert.Throws<Exception>(() => new ApplicationConfig(ConfigText("en", "Linux")));
		}
	}
}
