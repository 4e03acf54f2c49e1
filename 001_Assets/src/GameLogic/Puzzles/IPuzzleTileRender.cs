/*
 * Read-only view of a tile's GameObject and its current position, rotation and scale.
 */
using UnityEngine;

namespace GameLogic
{
    public interface IPuzzleTileRender
    {
        GameObject GameObject { get; }

        Vector3 CurrentPosition { get; }

        Quaternion CurrentRotation { get; }

        Vector3 CurrentScale { get; }
    }
}
