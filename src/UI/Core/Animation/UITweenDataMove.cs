/*
 * Asset with move-in and move-out durations and curves for UI tweens, created from the
 * UITweens/TweenMove menu.
 */
using UnityEngine;

namespace UI.Core.Animation
{
    [CreateAssetMenu(menuName = "UITweens/TweenMove")]
    public class UITweenDataMove : ScriptableObject
    {
        public float DurationIn = 0.5f;
        public float DurationOut = 0.5f;
        public AnimationCurve CurveIn = AnimationCurve.EaseInOut(0, 0, 1, 1);
        public AnimationCurve CurveOut = AnimationCurve.EaseInOut(0, 0, 1, 1);
    }
}
