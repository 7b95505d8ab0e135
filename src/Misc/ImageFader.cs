/*
 * Fades a list of UI Images in or out with DOTween. Awake records each image's starting color, so
 * fading in restores that alpha rather than full opacity. Fade tweens over the set duration and
 * curve, while FadeImmediate sets alpha at once. Both first kill the tweens already running on
 * each image, so a call made mid-fade takes over from the earlier one.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Misc
{
    public class ImageFader : MonoBehaviour
    {
        public float FadeInDuration = .5F;
        public float FadeOutDuration = .5F;
        public AnimationCurve FadeInCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        public AnimationCurve FadeOutCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
        public List<Image> Images;
        /// <summary>
        /// This is filled once in Awake. The lookups in Fade and FadeImmediate need every image to
        /// have been in Images when Awake ran.
        /// </summary>
        private Dictionary<Image, Color> _defaultColors = new Dictionary<Image, Color>();
        /// <summary>
        /// Only the last image's tween is kept here, because the loop overwrites it. The DOKill on
        /// each image covers the others.
        /// </summary>
        private Tween _twFade;

        void Awake()
        {
            foreach (Image i in Images)
            {
                _defaultColors.Add(i, i.color);
            }
        }

        public void Fade(bool fadeIn)
        {
            _twFade?.Kill();

            foreach (Image img in Images)
            {
                img.DOKill();
                // Fading in returns to the remembered alpha. For example, an image that started at
                // alpha 0.8 returns to 0.8, not 1.
                if (fadeIn) _twFade = img.DOFade(_defaultColors[img].a, FadeInDuration).SetEase(FadeInCurve);
                else _twFade = img.DOFade(0, FadeOutDuration).SetEase(FadeOutCurve);
            }
        }
        /// <summary>
        /// Sets alpha at once and kills the running tweens of every image so they cannot overwrite
        /// the result.
        /// </summary>
        public void FadeImmediate(bool fadeIn)
        {
            _twFade?.Kill();

            foreach (Image img in Images)
            {
                img.DOKill();
                if (fadeIn) img.color = img.color.SetAlpha(_defaultColors[img].a);
                else img.color = img.color.SetAlpha(0);
            }
        }
    }
}
