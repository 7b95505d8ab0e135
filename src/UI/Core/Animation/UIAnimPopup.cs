/*
 * Pops an element in and out by fading canvas groups and images while scaling a transform. VAwake
 * records each target's starting alpha and optionally hides it. The open sequence joins the fades
 * with two relative scale tweens, one per axis and each with its own curve, then puts OpenDelay in
 * front. The close sequence has no delay and fades to zero. A new trigger kills the running
 * sequence, and EndInstantly completes it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Core.Animation
{
    public class UIAnimPopup : UIAnimation
    {
        public UITweenDataPopup Data;
        public float            OpenDelay;
        public Transform        ScaleTransform;
        public CanvasGroup[]    CanvasGroups;
        public Image[]          Images;
        public bool             ZeroAlphaFromStart = true;

        /// <summary>
        /// Read by indexer in AnimateOpen, so every target must be registered here in VAwake.
        /// </summary>
        Dictionary<CanvasGroup, float> _standardCanvasGroupAlphas = new();
        Dictionary<Image, float>       _standardImageAlphas       = new();

        Sequence _seq;


        protected override void VAwake()
        {
            base.VAwake();

            foreach (var image in Images)
            {
                _standardImageAlphas.Add(image, image.color.a);

                if (ZeroAlphaFromStart)
                    image.color = image.color.SetAlpha(0);
            }

            foreach (var canvasGroup in CanvasGroups)
            {
                _standardCanvasGroupAlphas.Add(canvasGroup, canvasGroup.alpha);

                if (ZeroAlphaFromStart)
                    canvasGroup.alpha = 0;
            }
        }

        public override void EndInstantly()
        {
            _seq?.Complete();
        }

        protected override void HandleTrigger(UIAnimationTrigger trigger)
        {
            // Killing the old sequence stops a running open or close, so the new one starts from
            // the current alpha and scale.
            _seq?.Kill();

            switch (trigger)
            {
                case UIAnimationTrigger.Open:
                    AnimateOpen();
                    break;
                case UIAnimationTrigger.Close:
                    AnimateClose();
                    break;
            }

            // Clearing the field on completion turns later Kill and Complete calls into no-ops.
            _seq.OnComplete(() => { _seq = null; });
        }

        public void AnimateOpen()
        {
            _seq = DOTween.Sequence();

            foreach (var cg in CanvasGroups)
            {
                _seq.Join(cg.DOFade(_standardCanvasGroupAlphas[cg], Data.DurationIn).SetEase(Data.FadeInCurve));
            }

            foreach (var image in Images)
            {
                _seq.Join(image.DOFade(_standardImageAlphas[image], Data.DurationIn).SetEase(Data.FadeInCurve));
            }

            // A blendable tween adds to the current scale instead of setting it; the X change is
            // Vector3.right scaled by the curve's output, so the curve's end value sets the final
            // X offset.
            _seq.Join(ScaleTransform.DOBlendableScaleBy(Vector3.right, Data.DurationIn).SetEase(Data.ScaleInCurve.X));
            // A separate tween per axis lets X and Y follow different curves, for example a
            // stretch that settles on one axis before the other.
            _seq.Join(ScaleTransform.DOBlendableScaleBy(Vector3.up, Data.DurationIn).SetEase(Data.ScaleInCurve.Y));

            // The interval goes before every joined tween, fades included, so the visible open
            // lasts OpenDelay + DurationIn, e.g. 0.2 + 0.3 = 0.5 s.
            _seq.PrependInterval(OpenDelay);
        }

        public void AnimateClose()
        {
            _seq = DOTween.Sequence();

            foreach (var cg in CanvasGroups)
            {
                _seq.Join(cg.DOFade(0, Data.DurationOut).SetEase(Data.FadeOutCurve));
            }

            foreach (var image in Images)
            {
                _seq.Join(image.DOFade(0, Data.DurationOut).SetEase(Data.FadeOutCurve));
            }

            // Runs with no delay, so a close takes effect in the same frame it is triggered.
            _seq.Join(ScaleTransform.DOBlendableScaleBy(Vector3.right, Data.DurationOut).SetEase(Data.ScaleOutCurve.X));
            _seq.Join(ScaleTransform.DOBlendableScaleBy(Vector3.up, Data.DurationOut).SetEase(Data.ScaleOutCurve.Y));
        }
    }
}
