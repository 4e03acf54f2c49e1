/*
 * Animates a color by keeping one MoveableFloat per channel. Each channel starts at 0, so the
 * initial color is transparent black. Set jumps all channels at once. MoveWithConstTime starts all
 * four moves with the same speed and easing and returns one combined status. OnUpdate must be
 * called each frame to advance them, and Current builds the color fresh from the channel values on
 * every read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
    public class MoveableColor
    {
        private readonly MoveableFloat Red = new MoveableFloat(0);
        private readonly MoveableFloat Green = new MoveableFloat(0);
        private readonly MoveableFloat Blue = new MoveableFloat(0);
        private readonly MoveableFloat Alpha = new MoveableFloat(0);

        public Color Current => new Color(Red.Current, Green.Current, Blue.Current, Alpha.Current);

        public void Set(Color color)
        {
            Red.Set(color.r);
            Green.Set(color.g);
            Blue.Set(color.b);
            Alpha.Set(color.a);
        }

        public void OnUpdate(float elapse)
        {
            Red.OnUpdate(elapse);
            Green.OnUpdate(elapse);
            Blue.OnUpdate(elapse);
            Alpha.OnUpdate(elapse);
        }


        /// <summary>
        /// Each channel moves from its own current value. The combined status lets a caller wait
        /// until all four channels have finished.
        /// </summary>
        public AllProcessStatus MoveWithConstTime(Color color, float speed, Func<float, float> func, 
            MoveableProcessType processType = MoveableProcessType.Process)
        {
            var statusR = Red.MoveToWithConstTime(color.r, speed, func, processType);
            var statusG = Green.MoveToWithConstTime(color.g, speed, func, processType);
            var statusB = Blue.MoveToWithConstTime(color.b, speed, func, processType);
            var statusA = Alpha.MoveToWithConstTime(color.a, speed, func, processType);

            return new AllProcessStatus(new List<IProcessStatus> { statusR, statusG, 
                statusB, statusA });
        }
    }
}
