/*
 * Unity component that owns the Steam API lifetime. Init records whether SteamAPI.Init succeeded,
 * and only after success does each frame run callbacks and destruction shut the API down.
 */
using Steamworks;
using UnityEngine;

namespace GameLogic
{
    public class WinSteamMono : MonoBehaviour
    {
        public bool Initialized;

        public bool Init()
        {
            Initialized = SteamAPI.Init();
            return Initialized;
        }

        public void Update()
        {
            if (!Initialized) return;
            SteamAPI.RunCallbacks();
        }

        void OnDestroy()
        {
            if (!Initialized) return;
            SteamAPI.Shutdown();
        }
    }
}
