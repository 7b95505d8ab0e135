/*
 * Asset of per-character text animation settings. Apply builds one DOTween sequence per character
 * that moves, scales and rotates the character with the configured curves. It asks anim to pause
 * each sequence on its next update and to play it after CharInterval × the character's index.
 */
using CharTween;
using DG.Tweening;
using Misc;
using TMPro;
using UnityEngine;

namespace TMPTweening
{
    [CreateAssetMenu]
    public class TMPTweenSet : ScriptableObject
    {
        [Header("Animation Params")]
        public float Duration = 1;
        /// <summary>
        /// Only the X and Y curves are read by Apply.
        /// </summary>
        public AxisCurveSet MoveCurve = AxisCurveSet.EaseInOut(0, 0, 1, 0);
        public AxisCurveSet ScaleCurve = AxisCurveSet.EaseInOut(0, 0, 1, 0);
        public AnimationCurve RotateCurve = AnimationCurve.EaseInOut(0, 0, 1, 0);
        public float CharInterval;     // Delay between characters length.
        public float CharExtraDuration;
        public bool ResetOnStart;

        public void Apply(CharTweener ctweener, TMPAnim anim, TMP_Text text)
        {
            for (int i = 0; i < text.textInfo.characterCount; i++)
            {
                var seq = DOTween.Sequence();

                // Each axis is a separate blendable tween, so it can follow its own curve. The
                // unit vector is scaled by the curve value, so a MoveCurve.X that peaks at 3
                // pushes the character 3 local units right.
                seq.Append(ctweener.DOBlendableLocalMoveBy(i, Vector3.right, Duration).SetEase(MoveCurve.X).SetLoops(anim.LoopsCount));
                seq.Join(ctweener.DOBlendableLocalMoveBy(i, Vector3.up, Duration).SetEase(MoveCurve.Y).SetLoops(anim.LoopsCount));
                seq.Join(ctweener.DOBlendableScaleBy(i, Vector3.right, Duration).SetEase(ScaleCurve.X).SetLoops(anim.LoopsCount));
                seq.Join(ctweener.DOBlendableScaleBy(i, Vector3.up, Duration).SetEase(ScaleCurve.Y).SetLoops(anim.LoopsCount));
                // Rotation is about the Z axis, so the RotateCurve value acts as the angle in
                // degrees.
                seq.Join(ctweener.DOBlendableRotateBy(i, Vector3.forward, Duration, RotateMode.Fast).SetEase(RotateCurve).SetLoops(anim.LoopsCount));

                // The pause holds each sequence until its delayed Play.
                anim.NextUpdateAction(() => seq.Pause());
                // For example, CharInterval 0.05 starts the fifth character (i = 4) after 0.2 s.
                anim.After(CharInterval * i, () => seq.Play());
            }
        }
    }
}
