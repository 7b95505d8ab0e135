/*
 * Moves every character of the text to MoveOffset over Duration, eased by MoveCurve. Each
 * character's start is delayed by Interval × its index, and the move repeats LoopsCount times.
 */
using CharTween;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Misc
{
    public class TMPAnim_CharMove : TMPAnimBase
    {
        public Vector3 MoveOffset = Vector3.up;
        public float Duration;
        public float Interval;
        public AnimationCurve MoveCurve = AnimationCurve.EaseInOut(0, 0, 1, 0);
        public int LoopsCount;

        public override void Activate()
        {
            base.Activate();

            for (int i = 0; i < Text.textInfo.characterCount; i++)
            {
                // LoopsCount goes straight to DOTween, where -1 loops forever. With Interval 0.2,
                // character 5 starts after 1 s.
                CharTweener.DOLocalMove(i, MoveOffset, Duration).SetEase(MoveCurve).SetDelay(Interval * i).SetLoops(LoopsCount);
            }
        }
    }
}
