/*
 * Steam back end for the platform controller. It drives SteamUserStats through a small state
 * machine: each executed request moves State from Idle to a waiting state, and the matching
 * Steamworks callback moves it back to Idle, which is what IsIdle reports to the base queue. The
 * constructor registers both callbacks. It quits the application if Steam asks for a relaunch or
 * the native library is missing, otherwise it creates a persistent WinSteamMono that initialises
 * Steam and runs its callbacks each frame. Achievements are addressed by episode index, one int
 * stat is used under a fixed name, and OnGui draws a debug panel.
 */
using System;
using DataBaseLib;
using Steamworks;
using UnityEngine;

namespace GameLogic
{
    public class SteamPlatformController : PlatformController
    {
        /// <summary>
        /// Name of the single int stat, used by both GetStats and SetStats.
        /// </summary>
        const string LeaderboardId = "stat_1";
        readonly ApplicationConfig ApplicationConfig;
        readonly WinSteamMono WinSteamMono;
        readonly CSteamID PlayerId;
        Callback<UserStatsReceived_t> UserStatsReceivedCallback;
        Callback<UserStatsStored_t> UserStatsStoredCallback;

        public SteamPlatformController(ApplicationConfig applicationConfig):base()
        {
            ApplicationConfig = applicationConfig;
            // These handlers are invoked from SteamAPI.RunCallbacks, which WinSteamMono.Update
            // calls each frame, so a request's completion is seen on a later frame.
            UserStatsReceivedCallback = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
            UserStatsStoredCallback = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
            // State is set before the Steam checks, so it is Idle even when setup returns early.
            // The current-stats request queued by the base constructor runs on the first OnUpdate.
            State = SteamStateType.Idle;
            try
            {
                // When this returns true, Steam is expected to relaunch the game itself, so this
                // process quits and the rest of setup is skipped.
                if (SteamAPI.RestartAppIfNecessary(new AppId_t(ApplicationConfig.SteamAppId)))
                {
                    Application.Quit();
                    return;
                }
            }
            catch (System.DllNotFoundException e)
            {
                Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e + this);
                Application.Quit();
                return;
            }
 
            // The DontDestroyOnLoad object keeps the component that owns Steam init, the per-frame
            // callbacks and shutdown alive across scene loads.
            var go = new GameObject("WinSteamMono");
            go.AddComponent<WinSteamMono>();
            UnityEngine.Object.DontDestroyOnLoad(go);
            WinSteamMono = go.GetComponent<WinSteamMono>(); 
            WinSteamMono.Init();

            // On init failure the error is only logged and the constructor returns, leaving
            // PlayerId unassigned.
            if (!WinSteamMono.Initialized)
            {
                Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the comment above this line for more information." + this);
                return;
            }
            PlayerId = SteamUser.GetSteamID();
        }

        public SteamStateType State { get; private set; }

        /// <summary>
        /// Guards every transition: a request or callback that arrives in an unexpected state
        /// throws instead of changing State.
        /// </summary>
        void CheckState(SteamStateType stateType)
        {
            if (State != stateType)
            {
                throw new Exception("state != " + stateType);
            }
        }

        void ExecuteRequestCurrentStats()
        {
            CheckState(SteamStateType.Idle);
            SteamUserStats.RequestCurrentStats();
            State = SteamStateType.WaitRequestCurrentStats;
        }

        void OnUserStatsReceived(UserStatsReceived_t result)
        {
            CheckState(SteamStateType.WaitRequestCurrentStats);
            State = SteamStateType.Idle;
        }

        void ExecuteStoreStats()
        {
            CheckState(SteamStateType.Idle);
            var storeStats = SteamUserStats.StoreStats();
            if (storeStats == false)
            {
                throw new Exception("result == false");
            }
            State = SteamStateType.WaitStoreStats;
        }

        void OnUserStatsStored(UserStatsStored_t result)
        {
            CheckState(SteamStateType.WaitStoreStats);
            State = SteamStateType.Idle;
        }

        /// <summary>
        /// Reset also waits in WaitStoreStats, so OnUserStatsStored is what returns State to Idle
        /// afterwards.
        /// </summary>
        void ExecuteResetAllStats()
        {
            CheckState(SteamStateType.Idle);
            SteamUserStats.ResetAllStats(true);
            State = SteamStateType.WaitStoreStats;
        }

        /// <summary>
        /// Throws when SetAchievement returns false. The achievement id is built the same way as in
        /// GetAchievementState and OnGui.
        /// </summary>
        public override void SetAchievementState(Index1<EpisodeSet> achievementIndex)
        {
            var result = SteamUserStats.SetAchievement(GetAchievementId(achievementIndex));
            if (result == false)
            {
                throw new Exception("result == false");
            }
        }

        /// <summary>
        /// Only the achieved flag written by GetAchievement is returned to the caller.
        /// </summary>
        public override bool GetAchievementState(Index1<EpisodeSet> achievementIndex)
        {
            var achievementId = GetAchievementId(achievementIndex);
            bool achievementIsSet = false;
            var result = SteamUserStats.GetAchievement(achievementId, out achievementIsSet);
            return achievementIsSet;
        }
        
        /// <summary>
        /// Returns whatever GetStat writes to pData, which starts at 0.
        /// </summary>
        public override int GetStats()
        {
            var pData = 0;
            SteamUserStats.GetStat(LeaderboardId, out pData);
            return pData;
        }

        public override void SetStats(int value)
        {
            SteamUserStats.SetStat(LeaderboardId, value);
        }

        /// <summary>
        /// Maps Steam's language name to the game's language id; for example, "brazilian" gives
        /// "ptBr". Any language not listed yields null, the same value the other controllers
        /// return.
        /// </summary>
        public override string GetDefaultLanguageId()
        {
            var gameLanguage = SteamApps.GetCurrentGameLanguage();
            switch (gameLanguage)
            {
                case "english":
                    return "en";
                case "russian":
                    return "ru";
                case "german":
                    return "de";
                case "spanish":
                    return "es";
                case "french":
                    return "fr";
                case "italian":
                    return "it";
                case "dutch":
                    return "nl";
                case "brazilian":
                    return "ptBr";
                case "japanese":
                    return "jp";                    
            }
            return null;
        }

        /// <summary>
        /// Static, so the text typed into the debug score field survives between OnGui calls and is
        /// shared by all instances.
        /// </summary>
        static string _Score = string.Empty;
        /// <summary>
        /// For each episode, the debug panel shows the achievement id, the success of the lookup
        /// call and the achieved flag, plus a Set button. Below that it shows the current stat and
        /// a score field. Store and Reset go through the request queue, while Set and the
        /// achievement buttons call Steam directly.
        /// </summary>
        public override void OnGui()
        {
            GUILayout.Label(State.ToString());
            foreach (var episodeIndex in SetInfoHelper.EpisodeSet)
            {
                var achievementId = GetAchievementId(episodeIndex);
                bool achievementIsSet = false;
                var result = SteamUserStats.GetAchievement(achievementId, out achievementIsSet);

                GUILayout.BeginHorizontal();
                GUILayout.Label(achievementId + " " + result + " " + achievementIsSet);
                if (GUILayout.Button("Set"))
                {
                    SetAchievementState(episodeIndex);
                }
                GUILayout.EndHorizontal();
            }

            GUILayout.Label(GetStats().ToString());
            _Score = GUILayout.TextField(_Score);
            // The stat is only set when the field parses as an int. For example, "42" sets 42,
            // while "4x" does nothing.
            if (GUILayout.Button("set") && int.TryParse(_Score, out var score))
            {
                SetStats(score);
            }
            if (GUILayout.Button("Store"))
            {
                StoreStats();
            }
            if (GUILayout.Button("Reset"))
            {
                ResetAllStats();
            }
        }

        /// <summary>
        /// Builds the achievement name from the index's string form; an index whose ToString is "3"
        /// gives "ACHIEVEMENT_3".
        /// </summary>
        static string GetAchievementId(Index1<EpisodeSet> episodeIndex)
        {
            return "ACHIEVEMENT_" + episodeIndex;
        }


        public override bool IsIdle()
        {
            return State == SteamStateType.Idle;
        }


        /// <summary>
        /// Dispatches by request type. An unknown Request subclass throws with its type name.
        /// </summary>
        protected override void Execute(Request request)
        {
            if (request is StoreStatsRequest)
            {
                ExecuteStoreStats();
                return;
            }
            if (request is RequestCurrentStatsRequest)
            {
                ExecuteRequestCurrentStats();
                return;
            }
            if (request is ResetAllStatsRequest)
            {
                ExecuteResetAllStats();
                return;
            }
            throw new Exception(request.GetType().ToString());
        }
    }
}
