/*
 * Stats states: idle, or waiting on a current-stats request or a store.
 */
namespace GameLogic
{
    public enum SteamStateType
    {
        Idle,
        WaitRequestCurrentStats,
        WaitStoreStats
    }
}
