// Stand-in for CharTween: per-character alpha, offset, rotation and scale of a text, tweened through the DOTween stand-in.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace CharTween
{
    public static class CharTweenerUtility
    {
        static readonly ConditionalWeakTable<TMP_Text, CharTweener> tweeners = new ConditionalWeakTable<TMP_Text, CharTweener>();

        // One tweener per text, made on first request.
        public static CharTweener GetCharTweener(this TMP_Text text) => tweeners.GetValue(text, t => new CharTweener(t));
    }

    public class CharTweener
    {
        class CharState { public float alpha = 1f; public Vector3 offset = Vector3.zero, scale = Vector3.one; public Quaternion rotation = Quaternion.identity; }

        /// <summary>
        /// The stub keeps each character's state only in this dictionary and never writes it to the
        /// text's mesh, so nothing changes on screen, unlike CharTween, which moves the character
        /// vertices.
        /// </summary>
        readonly Dictionary<int, CharState> chars = new Dictionary<int, CharState>();
        public TMP_Text Text { get; }
        public CharTweener(TMP_Text text) { Text = text; }

        CharState At(int i)
        {
            if (!chars.TryGetValue(i, out var c)) chars[i] = c = new CharState();
            return c;
        }

        // Read-back of a character's state (for the host and tests).
        public float GetAlpha(int i) => At(i).alpha;
        public Vector3 GetPositionOffset(int i) => At(i).offset;

        public void SetAlpha(int i, float alpha) => At(i).alpha = alpha;
        public void SetPositionOffset(int i, Vector3 offset) => At(i).offset = offset;
        public void SetLocalScale(int i, Vector3 scale) => At(i).scale = scale;
        public void SetRotation(int i, Quaternion rotation) => At(i).rotation = rotation;

        public Tweener DOFade(int i, float endValue, float duration)
        {
            var c = At(i); float from = 0f;
            return DOTween.Make(this, duration, () => from = c.alpha, e => c.alpha = from + (endValue - from) * e);
        }

        public Tweener DOLocalMove(int i, Vector3 endValue, float duration)
        {
            var c = At(i); Vector3 from = default;
            return DOTween.Make(this, duration, () => from = c.offset, e => c.offset = from + (endValue - from) * e);
        }

        // Blendable tweens add only their change since the last step, so several on one character sum up.
        public Tweener DOBlendableLocalMoveBy(int i, Vector3 byValue, float duration)
        {
            var c = At(i); Vector3 applied = Vector3.zero;
            return DOTween.Make(this, duration, null, e => { var v = byValue * e; c.offset += v - applied; applied = v; });
        }

        public Tweener DOBlendableScaleBy(int i, Vector3 byValue, float duration)
        {
            var c = At(i); Vector3 applied = Vector3.zero;
            return DOTween.Make(this, duration, null, e => { var v = byValue * e; c.scale += v - applied; applied = v; });
        }

        public Tweener DOBlendableRotateBy(int i, Vector3 byEuler, float duration, RotateMode mode = RotateMode.Fast)
        {
            var c = At(i); Vector3 applied = Vector3.zero;
            return DOTween.Make(this, duration, null, e => { var v = byEuler * e; c.rotation = Quaternion.Euler(v - applied) * c.rotation; applied = v; });
        }
    }
}
