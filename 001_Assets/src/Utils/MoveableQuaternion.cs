/*
 * Rotates smoothly between two orientations. Progress Alpha rises by elapse * Speed each update,
 * and the easing Func maps it to a slerp parameter between Begin and End. A move therefore lasts
 * 1/Speed seconds regardless of the angle; at Speed 2 it takes 0.5 s.
 */
using System;
using UnityEngine;

namespace Utils
{
    public class MoveableQuaternion
    {
        private Quaternion Begin;
        private Quaternion End;
        private float Speed;
        private Func<float, float> Func;

        public MoveableQuaternion(Quaternion value)
        {
            Set(value);
        }

        public Quaternion Current { get; private set; }

        public float Alpha { get; private set; }

        public bool IsMoving { get; private set; }

        public void Set(Quaternion value)
        {
            Current = value;
            Begin = value;
            End = value;
            Alpha = 0;
            IsMoving = false;
        }

        /// <summary>
        /// When Alpha reaches 1, Current snaps exactly to End, so the easing does not need to
        /// return 1 at the end. While idle, Current is pinned to End.
        /// </summary>
        public void OnUpdate(float elapse)
        {
            if (IsMoving)
            {
                Alpha += elapse * Speed;
                if (Alpha >= 1f)
                {
                    Current = End;
                    IsMoving = false;
                    Begin = End;
                }
                else
                {
                    var value = Func(Alpha);
                    Current = UnityEngine.Quaternion.Slerp(Begin, End, value);
                }
            }
            else
            {
                Current = End;
            }
        }

        /// <summary>
        /// Skip jumps straight to the target. Otherwise the move starts from Current, so
        /// retargeting mid-rotation continues from the visible orientation without a jump.
        /// </summary>
        public void MoveToWithConstTime(Quaternion end, float speed, Func<float, float> func, MoveableProcessType processType = MoveableProcessType.Process)
        {
            if(processType == MoveableProcessType.Skip)
            {
                Current = end;
                Begin = end;
                End = end;
                Speed = 0;
                Func = null;
                IsMoving = false;
            }else
            { 
                Begin = Current;
                End = end;
                Speed = speed;
                Func = func;
                IsMoving = true;
                Alpha = 0f;
            }
        }
    }
}
