/*
 * VK back end that handles only sign-in and the game's paid status. It is always idle, discards
 * queued requests, and reports no achievements, stats or language. Construction creates a
 * persistent VKSDK object and starts phase 1 if the SDK already holds an access token, otherwise
 * phase 2. Phase 1 calls downloadedGames.getPaidStatus directly and falls back to phase 2 on
 * error. Phase 2 runs VK authorisation, then phase 3 repeats the paid-status call. Callers poll
 * AuthState through WaitForAuth and the IsAuth methods until it becomes AuthOk, AuthNotPaid or
 * AuthError.
 */
using System;
using UnityEngine;
using VK;
using VK.SDK;

namespace GameLogic
{
    public class VkPlatformController : PlatformController
    {
        readonly ApplicationConfig ApplicationConfig;
        readonly VKSDK VKSDK;
        readonly LogMessager LogMessager;

        /// <summary>
        /// Starts at WaitAuth, the enum's zero value, so polling reports waiting even before any
        /// phase sets it.
        /// </summary>
        AuthStateType AuthState;
        /// <summary>
        /// Assigned only by the phase 2 and phase 3 error handlers. A phase 1 error alone leaves it
        /// unset.
        /// </summary>
        BaseErrorModel Error;
        bool Paid;

        /// <summary>
        /// When true, ModifPaid turns every paid-status result into false, which sends both
        /// paid-status phases down the not-paid branch.
        /// </summary>
        const bool ModifPaidToFalse = false;

        public VkPlatformController(LogMessager logMessager, ApplicationConfig applicationConfig)
        {
            ApplicationConfig = applicationConfig;
            LogMessager = logMessager;
            var gO = RenderHelper.CreateGameObject("VK/VKSDK");
            VKSDK = RenderHelper.GetComponentReliable<VKSDK>(gO);
            VKSDK.Init(Logger, ApplicationConfig.VkAppId);
            UnityEngine.Object.DontDestroyOnLoad(gO);

            // A non-empty token held by the SDK after Init skips interactive login and goes
            // straight to the paid-status check.
            if (VKSDK.authentication.access_token != string.Empty)
            {
                StartPahse1();
            }
            else
            {
                StartPahse2();
            }
        }

        public int UserId
        {
            get { return VKSDK.authentication.user_id; }
        }

        void StartPahse1()
        {
            AuthState = AuthStateType.WaitAuth;
            var post = new WWWForm();
            post.AddField("user_id", VKSDK.authentication.user_id);
            VKSDK.Call("downloadedGames.getPaidStatus", post, OnPhase1Complete, OnPhase1Error);
        }

        /// <summary>
        /// A phase 1 failure is not final: it is logged and the flow restarts with full
        /// authorisation.
        /// </summary>
        void OnPhase1Error(BaseErrorModel error)
        {
            LogMessager.Log(LogMessageType.Platform, "VK PHASE1 ERROR: ", error.error_code, error.error_msg);
            StartPahse2();
        }

        /// <summary>
        /// Shapes for JsonUtility, which reads public fields of Serializable classes. The reply is
        /// expected as {"response":{"is_paid":...}}.
        /// </summary>
        [Serializable]
        public class IsPaidResponse
        {
            public IsPaid response;
        }

        [Serializable]
        public class IsPaid
        {
            public bool is_paid;
        }

        /// <summary>
        /// ModifPaid runs between parsing and the state change, so its override applies before
        /// AuthOk or AuthNotPaid is chosen. Phase 3 repeats these steps.
        /// </summary>
        void OnPhase1Complete(string jsonResponse)
        {
            var response = JsonUtility.FromJson<IsPaidResponse>(jsonResponse);
            Paid = response.response.is_paid;
            LogMessager.Log(LogMessageType.Platform, "VK PHASE1 RESULT: ", jsonResponse);
            ModifPaid();
            if (Paid)
            {
                AuthState = AuthStateType.AuthOk;
            }
            else
            {
                AuthState = AuthStateType.AuthNotPaid;
            }
        }

        void StartPahse2()
        {
            AuthState = AuthStateType.WaitAuth;
            VKSDK.Auth(OnPhase2Complete, OnPhase2Error);
        }

        void OnPhase2Error(BaseErrorModel error)
        {
            AuthState = AuthStateType.AuthError;
            Error = error;
            LogMessager.Log(LogMessageType.Platform, "VK PHASE2 ERROR: ", error.error_code, error.error_msg);
        }

        /// <summary>
        /// The token and user id are only logged; phase 3 reads the user id from
        /// VKSDK.authentication.
        /// </summary>
        void OnPhase2Complete(string accessToken, int userId)
        {
            LogMessager.Log(LogMessageType.Platform, "VK PHASE2 OK: ", accessToken, userId);
            StartPhase3();
        }

        void StartPhase3()
        {
            var post = new WWWForm();
            post.AddField("user_id", VKSDK.authentication.user_id);
            VKSDK.Call("downloadedGames.getPaidStatus", post, OnPhase3Complete, OnPhase3Error);            
        }

        /// <summary>
        /// Unlike phase 1, a failure here is final: AuthState becomes AuthError and the error is
        /// kept for GetAuthErrorCode.
        /// </summary>
        void OnPhase3Error(BaseErrorModel error)
        {
            AuthState = AuthStateType.AuthError;
            LogMessager.Log(LogMessageType.Platform, "VK PHASE3 ERROR: ", error.error_code, error.error_msg);
            Error = error;
        }

        void OnPhase3Complete(string jsonResponse)
        {
            var response = JsonUtility.FromJson<IsPaidResponse>(jsonResponse);
            Paid = response.response.is_paid;
            LogMessager.Log(LogMessageType.Platform, "VK PAHSE3 RESULT: ", jsonResponse);
            ModifPaid();
            if (Paid)
            {
                AuthState = AuthStateType.AuthOk;
            }
            else
            {
                AuthState = AuthStateType.AuthNotPaid;
            }
        }

        void ModifPaid()
        {
            if (ModifPaidToFalse)
            {
                Paid = false;
            }
        }

        public override bool IsIdle()
        {
            return true;
        }

        protected override void Execute(Request request)
        {
        }

        public override string GetDefaultLanguageId()
        {
            return null;
        }


        public bool WaitForAuth()
        {
            return AuthState == AuthStateType.WaitAuth;
        }

        public bool IsAuthOk()
        {
            return AuthState == AuthStateType.AuthOk;
        }

        public bool IsAuthNotPaid()
        {
            return AuthState == AuthStateType.AuthNotPaid;
        }

        public bool IsAuthError()
        {
            return AuthState == AuthStateType.AuthError;
        }

        /// <summary>
        /// Only meaningful when IsAuthError is true, since only the phase 2 and phase 3 error paths
        /// assign Error.
        /// </summary>
        public int GetAuthErrorCode()
        {
            return Error.error_code;
        }

        public override void SetAchievementState(Index1<EpisodeSet> achievementIndex)
        {
        }

        public override bool GetAchievementState(Index1<EpisodeSet> achievementIndex)
        {
            return false;
        }

        public override int GetStats()
        {
            return 0;
        }

        public override void SetStats(int value)
        {
        }


        /// <summary>
        /// Given to VKSDK.Init so that SDK messages are logged under the Platform type.
        /// </summary>
        void Logger(string text)
        {
            LogMessager.Log(LogMessageType.Platform, text);
        }

        enum AuthStateType
        {
            WaitAuth = 0,
            AuthError,
            AuthOk,
            AuthNotPaid,
        }
    }
}
