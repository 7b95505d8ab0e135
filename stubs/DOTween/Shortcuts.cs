// Stand-in for DOTween (DG.Tweening): the shortcut extensions the game calls on engine objects.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Each shortcut builds a tweener through DOTween.Make, whose startup action records the value
    /// the target has when the tween first plays and whose setter receives the eased fraction, so
    /// the end value is reached at fraction 1; DOKill counts the top-level tweens it kills for the
    /// component.
    /// </summary>
    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float e) => a + (b - a) * e;
        static Color Lerp(Color a, Color b, float e)
            => new Color(Lerp(a.r, b.r, e), Lerp(a.g, b.g, e), Lerp(a.b, b.b, e), Lerp(a.a, b.a, e));

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return DOTween.Make(t, duration, () => from = t.position, e => t.position = from + (endValue - from) * e);
        }

        // Blendable tweens add only their own change since the last step, so several on one target sum up.
        public static Tweener DOBlendableMoveBy(this Transform t, Vector3 byValue, float duration)
        {
            Vector3 applied = Vector3.zero;
            return DOTween.Make(t, duration, null, e => { var v = byValue * e; t.position += v - applied; applied = v; });
        }

        public static Tweener DOBlendableScaleBy(this Transform t, Vector3 byValue, float duration)
        {
            Vector3 applied = Vector3.zero;
            return DOTween.Make(t, duration, null, e => { var v = byValue * e; t.localScale += v - applied; applied = v; });
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration)
        {
            Vector2 from = default;
            return DOTween.Make(t, duration, () => from = t.anchoredPosition, e => t.anchoredPosition = from + (endValue - from) * e);
        }

        public static Tweener DOFade(this SpriteRenderer sr, float endValue, float duration)
        {
            float from = 0f;
            return DOTween.Make(sr, duration, () => from = sr.color.a, e => { var c = sr.color; c.a = Lerp(from, endValue, e); sr.color = c; });
        }

        public static Tweener DOColor(this SpriteRenderer sr, Color endValue, float duration)
        {
            Color from = default;
            return DOTween.Make(sr, duration, () => from = sr.color, e => sr.color = Lerp(from, endValue, e));
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            float from = 0f;
            return DOTween.Make(g, duration, () => from = g.color.a, e => { var c = g.color; c.a = Lerp(from, endValue, e); g.color = c; });
        }

        public static Tweener DOFade(this CanvasGroup cg, float endValue, float duration)
        {
            float from = 0f;
            return DOTween.Make(cg, duration, () => from = cg.alpha, e => cg.alpha = Lerp(from, endValue, e));
        }

        public static Tweener DOValue(this Slider s, float endValue, float duration)
        {
            float from = 0f;
            return DOTween.Make(s, duration, () => from = s.value, e => s.value = Lerp(from, endValue, e));
        }

        public static Tweener DOSetFloat(this AudioMixer m, string floatName, float endValue, float duration)
        {
            float from = 0f;
            return DOTween.Make(m, duration, () => m.GetFloat(floatName, out from), e => m.SetFloat(floatName, Lerp(from, endValue, e)));
        }

        public static int DOKill(this Component target, bool complete = false) => DOTween.KillTarget(target, complete);
    }
}
