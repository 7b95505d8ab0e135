/*
 * Plays a character-by-character tween set on a TextMeshPro text, either on request or
 * automatically when the object is enabled, after an optional delay. Awake fetches the CharTweener
 * that every set is applied through, so Awake must run before any play call.
 */
using CharTween;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace TMPTweening
{
    public class TMPAnim : MonoBehaviour
    {
        public bool AutoPlayOnEnable = true;
        public TMP_Text Text;
        public TMPTweenSet TweenSet;
        public CharTweener CharTweener { get; private set; }

        public float AutoPlayDelay;
        public int LoopsCount;

        public UnityEvent OnAnimEnd;
        

        private void Awake()
        {
            CharTweener = Text.GetCharTweener();
        }

        private void OnEnable()
        {
            if (AutoPlayOnEnable)
            {
                if (AutoPlayDelay > 0.0f)
                {
                    this.After(AutoPlayDelay, PlayDefaultSet);
                }
                else
                {
                    PlayDefaultSet();
                }
            }
        }

        public void PlaySet(TMPTweenSet set)
        {
            // With ResetOnStart, each character is made transparent and given identity rotation,
            // zero offset and unit scale, then made opaque again on the next update; the set
            // itself is applied right away.
            if (set.ResetOnStart)
            {
                for (int i = 0; i < Text.textInfo.characterCount; i++)
                {
                    CharTweener.SetAlpha(i, 0);
                    CharTweener.SetRotation(i, Quaternion.identity);
                    CharTweener.SetPositionOffset(i, Vector3.zero);
                    CharTweener.SetLocalScale(i, Vector3.one);
                }


                this.NextUpdateAction(() =>
                {
                    for (int i = 0; i < Text.textInfo.characterCount; i++)
                    {
                        CharTweener.SetAlpha(i, 1);
                    }
                });
            }

            set.Apply(CharTweener, this, Text);
        }

        public void PlayDefaultSet()
        {
            PlaySet(TweenSet);
        }
    }
}
