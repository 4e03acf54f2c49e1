/*
 * A position mover that adds a decorative offset while it travels. The offset is taken from a
 * MoveableVector3Shifter at the X axis's progress and applied only while X is moving. Any Set,
 * SetEnd or new move drops the shifter, so SetShifter has to be called after MoveWithConstTime.
 */
using UnityEngine;

namespace Utils
{
    public class ShifterMoveableVector3: MoveableVector3
    {
        private MoveableVector3Shifter Shifter;

        protected override Vector3 GetCurrent()
        {
            // The offset needs both an active X move and a shifter. Once the move ends, the plain
            // position is returned even though the shifter is still set.
            if (PositionX.IsMoving && Shifter != null)
            {
                var shift = Shifter.GetShift(PositionX.Alpha);
                return new Vector3(PositionX.Current, PositionY.Current, PositionZ.Current) + shift;
            }
            else
            {
                return new Vector3(PositionX.Current, PositionY.Current, PositionZ.Current);
            }
        }

        public void SetShifter(MoveableVector3Shifter shifter)
        {
            Shifter = shifter;
        }

        /// <summary>
        /// Runs inside MoveWithConstTime before the move starts, so a shifter set earlier is
        /// discarded.
        /// </summary>
        protected override void Clear()
        {
            Shifter = null;
        }
    }
}
