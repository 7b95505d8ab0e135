/*
 * Bundles one AnimationCurve per axis so that a single time value yields a Vector3. The factory
 * builds all three curves with the same ease-in-out endpoints.
 */
using System;
using UnityEngine;

namespace Misc
{
    [Serializable]
    public class AxisCurveSet
    {
        /// <summary>
        /// By default each curve runs from value 0 to value 0 over time 0 to 1.
        /// </summary>
        public AnimationCurve X = AnimationCurve.EaseInOut(0, 0, 1, 0);
        public AnimationCurve Y = AnimationCurve.EaseInOut(0, 0, 1, 0);
        public AnimationCurve Z = AnimationCurve.EaseInOut(0, 0, 1, 0);

        public static AxisCurveSet EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AxisCurveSet()
            {
                X = AnimationCurve.EaseInOut(timeStart, valueStart, timeEnd, valueEnd),
                Y = AnimationCurve.EaseInOut(timeStart, valueStart, timeEnd, valueEnd),
                Z = AnimationCurve.EaseInOut(timeStart, valueStart, timeEnd, valueEnd),
            };
        }

        public Vector3 Evaluate(float time)
        {
            // Each axis is evaluated on its own at the same time. For example, with X =
            // EaseInOut(0,0,1,1) and Y and Z left at their defaults, Evaluate(0.5) gives (0.5, 0,
            // 0).
            return new Vector3(X.Evaluate(time), Y.Evaluate(time), Z.Evaluate(time));
        }
    }
}
