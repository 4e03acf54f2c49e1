/*
 * Hog state that exposes one operation, SyncScore.
 */
using UnityEngine;

namespace GameLogic
{
    public interface IHogState
    {
        void SyncScore();
    }
}
