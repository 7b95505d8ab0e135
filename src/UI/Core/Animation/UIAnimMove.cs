/*
 * Slides a RectTransform in and out. On open it snaps to From and tweens back to the anchored
 * position captured in VAwake. On close it tweens from wherever it currently is to To. Durations
 * and curves come from Data, or from the Custom fields in CustomMode, and only one tween is kept:
 * each trigger kills the previous one.
 */
using DG.Tweening;
using UnityEngine;

namespace UI.Core.Animation
{
    public class UIAnimMove : UIAnimation
    {
        public RectTransform  RectTransform;
        
        public UITweenDataMove Data;
        public Vector2          From, To;

        public                 bool  CustomMode;
        public                 float CustomDurationIn  = -1;
        public                 float CustomDurationOut = -1;
        public AnimationCurve CustomCurveIn  = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
        public AnimationCurve CustomCurveOut = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

        /// <summary>
        /// The resting position captured in VAwake; every open ends here, so From and To are
        /// positions relative to the parent, not offsets from this value.
        /// </summary>
        Vector2 _defaultAnchorPos;
        Tween _tween;

        /// <summary>
        /// Unity calls Reset in the editor when the component is added or reset, so the target
        /// defaults to this object's own RectTransform.
        /// </summary>
        void Reset()
        {
            RectTransform = GetComponent<RectTransform>();
        }

        protected override void VAwake()
        {
            base.VAwake();
            _defaultAnchorPos = RectTransform.anchoredPosition;
        }

        protected override void HandleTrigger(UIAnimationTrigger trigger)
        {
            _tween?.Kill();

            // Nullable locals let CustomMode overwrite them; the .Value calls below need either
            // Data assigned or CustomMode on.
            var inDur = Data?.DurationIn;
            var outDur = Data?.DurationOut;
            var inCur = Data?.CurveIn;
            var outCur = Data?.CurveOut;

            if (CustomMode)
            {
                inDur = CustomDurationIn;
                outDur = CustomDurationOut;
                inCur = CustomCurveIn;
                outCur = CustomCurveOut;
            }

            switch (trigger)
            {
                case UIAnimationTrigger.Open:
                    // Snapping first makes every open start from From, even if a close was
                    // interrupted halfway.
                    RectTransform.anchoredPosition = From;
                    _tween = RectTransform.DOAnchorPos(_defaultAnchorPos, inDur.Value).SetEase(inCur);
                    break;
                case UIAnimationTrigger.Close:
                    // No snap here, so a close that interrupts an open continues from the current
                    // position.
                    _tween = RectTransform.DOAnchorPos(To, outDur.Value).SetEase(outCur);
                    break;
            }

            _tween.OnComplete(() => { _tween = null; });
        }

        public override void EndInstantly()
        {
            // Completing jumps the RectTransform to the tween's target: the rest position after an
            // open, or To after a close.
            _tween?.Complete();
        }

        public override float GetInDuration()
        {
            if (!CustomMode)
                return Data.DurationIn;
            else
                return CustomDurationIn;
        }

        public override float GetOutDuration()
        {
            if (!CustomMode)
                return Data.DurationOut;
            else
                return CustomDurationOut;
        }
    }
}
