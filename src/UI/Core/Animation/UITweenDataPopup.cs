/*
 * Asset with fade and scale curves plus in and out durations for popup UI tweens, created from the
 * UITweens/TweenPopup menu; the fade curves default to an ease-in-out from 0 to 1.
 */
using Misc;
using UnityEngine;

namespace UI.Core.Animation
{
    [CreateAssetMenu(menuName = "UITweens/TweenPopup")]
    public class UITweenDataPopup : ScriptableObject
    {
        public AnimationCurve FadeInCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        public AnimationCurve FadeOutCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        public AxisCurveSet ScaleInCurve = AxisCurveSet.EaseInOut(0, 0, 1, 0);
        public AxisCurveSet ScaleOutCurve = AxisCurveSet.EaseInOut(0, 0, 1, 0);
        public float DurationIn = 0.5f;
        public float DurationOut = 0.5f;
        
    }
}
