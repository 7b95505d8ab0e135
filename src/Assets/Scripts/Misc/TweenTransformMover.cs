/*
 * In Awake, starts an endlessly looping, Curve-eased tween that shifts MovingTransform by the
 * offset from this object to TargetPoint.
 */
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Misc
{
    public class TweenTransformMover : MonoBehaviour
    {
        public Transform MovingTransform;
        public Transform TargetPoint;
        public float Duration = 1;
        public AnimationCurve Curve = AnimationCurve.EaseInOut(0, 0, 1, 0);

        /// <summary>
        /// Reset runs when the component is added in the editor, so the mover defaults to its own
        /// transform.
        /// </summary>
        void Reset()
        {
            MovingTransform = transform;
        }

        void Awake()
        {
            // The offset is measured from this object, not from MovingTransform. For example, this
            // object at (0,0,0) and the target at (2,1,0) give a move of (2,1,0).
            Vector3 offset = TargetPoint.position - transform.position;

            MovingTransform.DOBlendableMoveBy(offset, Duration).SetEase(Curve).SetLoops(-1);
        }
    }
}
