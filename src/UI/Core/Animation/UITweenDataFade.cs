/*
 * Asset with fade-in and fade-out curves and durations for UI tweens; both curves default to an
 * ease-in-out from 0 to 1.
 */
using UnityEngine;

namespace UI.Core.Animation
{
    [CreateAssetMenu(menuName = "UITweens/TweenFade")]
    public class UITweenDataFade : ScriptableObject
    {
        public AnimationCurve FadeInCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        public AnimationCurve FadeOutCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        public float FadeInDuration = 0.5f;
        public float FadeOutDuration = 0.5f;
    }
}
