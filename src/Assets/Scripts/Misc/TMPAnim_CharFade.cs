/*
 * Fades every character of the text to EndAlpha over Duration, with character i starting after
 * Interval × i seconds.
 */
using CharTween;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Misc
{
    public class TMPAnim_CharFade : TMPAnimBase
    {
        public float Duration = 1;
        public float Interval;
        public float EndAlpha;

        public override void Activate()
        {
            base.Activate();

            for (int i = 0; i < Text.textInfo.characterCount; i++)
            {
                // For example, Interval 0.1 starts the fourth character (i = 3) fading at 0.3 s.
                CharTweener.DOFade(i, EndAlpha, Duration).SetDelay(Interval * i);
            }
        }
    }
}
