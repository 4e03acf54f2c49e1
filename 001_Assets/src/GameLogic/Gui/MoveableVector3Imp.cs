/*
 * Adds an impulse offset on top of a moveable vector. While the X component is moving, GetCurrent
 * adds Imp scaled by Helper.Impulse of that component's progress; when it stops, the plain value
 * is returned. MoveWithConstTime stores the offset and then starts the normal move.
 */
using System;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class MoveableVector3Imp : MoveableVector3
    {
        Vector3 Imp;

        protected override Vector3 GetCurrent()
        {
            if (PositionX.IsMoving)
                return base.GetCurrent() + Helper.Impulse(PositionX.Alpha) * Imp;
            return base.GetCurrent();
        }

        public void MoveWithConstTime(Vector3 position, Vector3 imp, float speed, Func<float, float> func, MoveableProcessType skipProcess)
        {
            // Imp is set before the move starts, so the first GetCurrent during the move already
            // uses the new offset.
            Imp = imp;
            MoveWithConstTime(position, speed, func, skipProcess);
        }
    }
}
