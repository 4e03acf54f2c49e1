/*
 * Holds the services that the state machine and its states share, built by the constructor in
 * dependency order. The config read from "config.txt" in streaming assets feeds analytics, the
 * asset bundle manager, the choice of resource loader, the platform controller and the settings.
 * Game data is created separately by InitData, so Data and the DataBase, ProfileManager and
 * SoundManager properties that read through it cannot be used before that call. StateMachine calls
 * OnFrameStart, OnUpdate and OnFrameEnd in that order each frame.
 */
using DataBaseLib;
using System;
using UnityEngine;

namespace GameLogic {
	public class StateMachineData : ILocalizer {
		public readonly System.Random Random;
		public readonly AssetBundleManager AssetBundleManager;
		public readonly IResourceLoader StreamingAssetsLoader;
		public readonly ApplicationConfig ApplicationConfig;
		public readonly SettingsManager SettingsManager;
		public readonly CursorManager CursorManager;
		public readonly LogMessager LogMessager;
		public readonly CheatManager CheatManager;
		public readonly IResourceLoader ResourceLoader;
		public readonly FocusManager FocusManager;
		public readonly PlatformController PlatformController;
		public Data Data;

		public StateMachineData() {
			LogMessager = new LogMessager();
			StreamingAssetsLoader = new SystemResourceLoader(Application.streamingAssetsPath + "/");
			Random = new System.Random();
			ApplicationConfig = new ApplicationConfig(StreamingAssetsLoader.ReadAllText("config.txt"));
			AnalyticsHelper.Init(ApplicationConfig);
			AssetBundleManager = new AssetBundleManager(ApplicationConfig, StreamingAssetsLoader);
			// With UseUnityResource, data loads through UnityResourceLoader; otherwise the
			// streaming-assets loader that read the config is reused.
			if (ApplicationConfig.UseUnityResource) {
				ResourceLoader = new UnityResourceLoader(string.Empty, LogMessager);
			} else {
				ResourceLoader = StreamingAssetsLoader;
			}
			PlatformController = CreatePlatformController(ApplicationConfig);
			// Settings receive two default language ids, one from the config and one from the
			// platform, so the platform controller must already exist.
			SettingsManager = new SettingsManager(ApplicationConfig.GetDefaultLanguageId(),
				PlatformController.GetDefaultLanguageId(), ApplicationConfig);
			CursorManager = new CursorManager(SettingsManager);
			CheatManager = new CheatManager();
			FocusManager = new FocusManager();
			PromoService.Create(ApplicationConfig);
		}

		public DataBase DataBase {
			get { return Data.DataBase; }
		}

		public ProfileManager ProfileManager {
			get { return Data.ProfileManager; }
		}

		public SoundManager SoundManager {
			get { return Data.SoundManager; }
		}

		public void OnFrameStart() {
			FocusManager.OnFrameStart();
		}

		public void OnUpdate(float elapse) {
			AssetBundleManager.OnUpdate();
			LogMessager.OnUpdate();
			CheatManager.OnUpdate(elapse);
			CursorManager.OnUpdate(elapse);
			PlatformController.OnUpdate();
			// Data stays null until InitData, so its update is skipped before then.
			if (Data != null) {
				Data.OnUpdate(elapse);
			}
		}

		public void OnFrameEnd() {
			FocusManager.OnFrameEnd();
		}

		private PlatformController CreatePlatformController(ApplicationConfig applicationConfig) {
			// Steam builds get the Steam controller, both VK platforms share the VK controller,
			// and any other platform gets an empty controller.
			switch (applicationConfig.Platform) {
				case ApplicationConfig.PlatformType.WindowsSteam:
					return new SteamPlatformController(ApplicationConfig);

				case ApplicationConfig.PlatformType.OsxVk:
				case ApplicationConfig.PlatformType.WindowsVk:
					return new VkPlatformController(LogMessager, ApplicationConfig);

				default:
					return new EmptyPlatformController();
			}
		}

		public void InitData() {
			Data = new Data(ApplicationConfig, ResourceLoader, StreamingAssetsLoader, AssetBundleManager,
				LogMessager, SettingsManager, Random);
			DeveloperHelper.OnInitData(this);
		}

		public string GetLocalizedText(LocalizedTextType type) {
			return DataBase.GetLocalizedText(type);
		}

		public string GetLocalizedNumber(int number) {
			return DataBase.GetLocalizedNumber(number);
		}

		public void SyncAchievement() {
			if (ProfileManager.CurrentProfile != null) {
				// Sets an achievement, keyed by episode index, for each unlocked episode the
				// platform does not already report as achieved; nothing happens without a current
				// profile.
				foreach (var episodeState in ProfileManager.CurrentProfile.EpisodeStateList) {
					if (episodeState.EpisodeItemStatus.Logic == EpisodeItemStatus.Unlocked &&
						!PlatformController.GetAchievementState(episodeState.EpisodeIndex)) {
						PlatformController.SetAchievementState(episodeState.EpisodeIndex);
					}
				}
			}
		}

		public void SyncScore() {
			if (ProfileManager.CurrentProfile != null) {
				var score = ProfileHelper.GetTotalScore(ProfileManager.CurrentProfile);
				PlatformController.SetStats(score.Value);
			}
		}
	}
}
