/*
 * Lock state: none, or locked by level, by purchase or temporarily.
 */
namespace GameLogic
{
    public enum LockStatus
    {
        None,
        LockedByLevel,
        LockedByPurchase,
        LockedTemporary
    }
}
