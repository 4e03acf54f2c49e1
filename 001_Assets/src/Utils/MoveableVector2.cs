/*
 * Animates a 2D position with one MoveableFloat per axis. Both axes start at 0, are driven
 * together by MoveWithConstTime, and advance on OnUpdate. Unlike the 3D version, processType has
 * no default here and no completion status is returned.
 */
using System;
using UnityEngine;

namespace Utils
{
    public class MoveableVector2
    {
        private readonly MoveableFloat PositionX = new MoveableFloat(0);
        private readonly MoveableFloat PositionY = new MoveableFloat(0);

        /// <summary>
        /// Built from both axes on each read, so it reflects the most recent OnUpdate.
        /// </summary>
        public Vector2 Current => new Vector2(PositionX.Current, PositionY.Current);

        public void Set(Vector2 position)
        {
            PositionX.Set(position.x);
            PositionY.Set(position.y);
        }

        public void OnUpdate(float elapse)
        {
            PositionX.OnUpdate(elapse);
            PositionY.OnUpdate(elapse);
        }

        public void MoveWithConstTime(Vector2 position, float speed, Func<float, float> func, MoveableProcessType processType)
        {
            PositionX.MoveToWithConstTime(position.x, speed, func, processType);
            PositionY.MoveToWithConstTime(position.y, speed, func, processType);
        }
    }
}
