/*
 * Insets a RectTransform on narrow screens: on enable, a width-to-height ratio below MinRatio
 * applies the adapt offsets, and any other ratio clears the offsets to zero. The check runs only
 * in OnEnable.
 */
using UnityEngine;

namespace UI.Core.Utilities
{
    public class CanvasSafeZone : MonoBehaviour
    {
        public RectTransform RectTransform;

        public float MinRatio = 0.47f;
        public Vector2 AdaptOffsetMin;
        public Vector2 AdaptOffsetMax;
        
        private void Reset()
        {
            RectTransform = GetComponent<RectTransform>();
        }

        private void OnEnable()
        {
            // The float cast avoids integer division. For example, 1080×2400 gives 0.45, below
            // 0.47, so the adapt offsets apply; 1080×1920 gives 0.5625, so the offsets are zero.
            var ratio = Screen.width / (float) Screen.height;
            if (ratio < MinRatio)
            {
                RectTransform.offsetMin = AdaptOffsetMin;
                RectTransform.offsetMax = AdaptOffsetMax;
            }
            else
            {
                RectTransform.offsetMin = Vector2.zero;
                RectTransform.offsetMax = Vector2.zero;
            }
        }
    }
}
