/*
 * Fades a set of canvas groups and images between their authored alpha and zero when an element
 * opens or closes. VAwake records each target's starting alpha and, with ZeroAlphaFromStart, hides
 * it at once. HandleTrigger kills any running sequence and builds a new one through FadeIn or
 * FadeOut, where every tween is joined so all targets fade together. Durations and curves come
 * from Data unless CustomMode is set, in which case the Custom fields are used.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Core.Animation
{
    public class UIAnimFade : UIAnimation
    {
        public UITweenDataFade                    Data;
        public CanvasGroup[]                      CanvasGroups;
        public Image[]                            Images;
        public bool                               ZeroAlphaFromStart = true;
        public bool                               CustomMode;
        public float                              CustomDurationIn;
        public float                              CustomDurationOut;
        public AnimationCurve                     CustomFadeIn  = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        public AnimationCurve                     CustomFadeOut = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        /// <summary>
        /// Filled once in VAwake; FadeIn reads it by indexer, so every canvas group to be faded
        /// must already be in CanvasGroups when VAwake runs.
        /// </summary>
        Dictionary<CanvasGroup, float> _standardCanvasGroupAlphas = new();
        Dictionary<Image, float>       _standardImageAlphas       = new();
        Sequence                       _seq;


        protected override void VAwake()
        {
            base.VAwake();

            foreach (var image in Images)
            {
                // Add throws if the same image appears twice in Images, so each entry must be
                // unique.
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

        protected override void HandleTrigger(UIAnimationTrigger trigger)
        {
            // Killing the old sequence stops a half-finished fade, so the new fade starts from the
            // current alpha instead of competing with the old tweens.
            _seq?.Kill();

            switch (trigger)
            {
                case UIAnimationTrigger.Open:
                    FadeIn();
                    break;
                case UIAnimationTrigger.Close:
                    FadeOut();
                    break;
            }

            // Clearing the field on completion turns later Kill or Complete calls into no-ops.
            _seq.OnComplete(() => { _seq = null; });
        }

        public override void EndInstantly()
        {
            // Complete jumps every joined tween to its end value, e.g. alpha 0 right after a
            // close.
            _seq?.Complete();
        }

        public override float GetInDuration()
        {
            // The owning element also reads this value to time its open transition, so it must
            // match the length of the sequence FadeIn builds.
            if (!CustomMode)
                return Data.FadeInDuration;
            else
                return CustomDurationIn;
        }

        public override float GetOutDuration()
        {
            if (!CustomMode)
                return Data.FadeOutDuration;
            else
                return CustomDurationOut;
        }

        public void FadeIn()
        {
            // Each call chooses its curve again, so switching CustomMode takes effect on the next
            // trigger.
            var fadeInCurve = CustomMode ? CustomFadeIn : Data.FadeInCurve;

            _seq = DOTween.Sequence();

            foreach (var cg in CanvasGroups)
            {
                // Join starts every tween at time zero, so the sequence lasts exactly
                // GetInDuration, whatever the number of targets.
                _seq.Join(cg.DOFade(_standardCanvasGroupAlphas[cg], GetInDuration()).SetEase(fadeInCurve));
            }

            foreach (var image in Images)
            {
                _seq.Join(image.DOFade(_standardImageAlphas[image], GetInDuration()).SetEase(fadeInCurve));
            }
        }

        public void FadeOut()
        {
            var fadeOutCurve = CustomMode ? CustomFadeOut : Data.FadeOutCurve;

            _seq = DOTween.Sequence();

            foreach (var cg in CanvasGroups)
            {
                // Fades to 0 whatever ZeroAlphaFromStart is set to, so a closed element is always
                // fully transparent.
                _seq.Join(cg.DOFade(0, GetOutDuration()).SetEase(fadeOutCurve));
            }

            foreach (var image in Images)
            {
                _seq.Join(image.DOFade(0, GetOutDuration()).SetEase(fadeOutCurve));
            }
        }
    }
}
