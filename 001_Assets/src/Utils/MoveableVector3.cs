/*
 * Animates a 3D position with one MoveableFloat per axis. A protected Clear hook runs on every
 * Set, SetEnd and MoveWithConstTime, so subclasses can reset per-move state, and a virtual
 * GetCurrent lets them adjust the reported position. MoveableVector3Shifter computes a circular
 * offset that follows move progress and is scaled by Helper.Impulse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
    public class MoveableVector3
    {
        protected readonly MoveableFloat PositionX = new MoveableFloat(0);
        protected readonly MoveableFloat PositionY = new MoveableFloat(0);
        protected readonly MoveableFloat PositionZ = new MoveableFloat(0);

        public Vector3 Current => GetCurrent();

        /// <summary>
        /// Only the X channel's progress is reported. It is used as progress for the whole move,
        /// since all axes start together with the same speed and easing.
        /// </summary>
        public float Alpha => PositionX.Alpha;

        protected virtual Vector3 GetCurrent()
        {
            return new Vector3(PositionX.Current, PositionY.Current, PositionZ.Current);
        }

        /// <summary>
        /// Called before new axis moves start, so state cleared here never outlives the move it was
        /// set for.
        /// </summary>
        protected virtual void Clear() { }

        public void Set(Vector3 position)
        {
            PositionX.Set(position.x);
            PositionY.Set(position.y);
            PositionZ.Set(position.z);

            Clear();
        }

        public void SetEnd(Vector3 position)
        {
            PositionX.SetEnd(position.x);
            PositionY.SetEnd(position.y);
            PositionZ.SetEnd(position.z);

            Clear();
        }

        public void OnUpdate(float elapse)
        {
            PositionX.OnUpdate(elapse);
            PositionY.OnUpdate(elapse);
            PositionZ.OnUpdate(elapse);
        }

        public AllProcessStatus MoveWithConstTime(Vector3 position, float speed, Func<float, float> func, MoveableProcessType skipProcess = MoveableProcessType.Process)
        {
            Clear();

            var statusX = PositionX.MoveToWithConstTime(position.x, speed, func, skipProcess);
            var statusY = PositionY.MoveToWithConstTime(position.y, speed, func, skipProcess);
            var statusZ = PositionZ.MoveToWithConstTime(position.z, speed, func, skipProcess);

            // The combined status finishes only when all three axes have.
            return new AllProcessStatus(new List<IProcessStatus> { statusX, statusY, statusZ });
        }
    }

    public class MoveableVector3Shifter
    {
        private readonly float Amplitude;
        private readonly int PeriodCount;

        public MoveableVector3Shifter(float amplitude, int periodCount)
        {
            Amplitude = amplitude;
            PeriodCount = periodCount;
        }

        /// <summary>
        /// Traces a circle of radius Amplitude in the XY plane, making PeriodCount half turns as
        /// progress goes from 0 to 1. With PeriodCount 2 that is one full turn. Impulse(progress)
        /// scales the whole offset.
        /// </summary>
        public Vector3 GetShift(float progress)
        {
            return Helper.Impulse(progress) *
                new Vector3(Amplitude * Mathf.Cos(progress * PeriodCount * Mathf.PI),
                            Amplitude * Mathf.Sin(progress * PeriodCount * Mathf.PI), 0f);
        }
    }

}
