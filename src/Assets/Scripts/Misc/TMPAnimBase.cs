/*
 * Base for text animations. Awake fetches the CharTweener for the assigned TMP text, then calls
 * the overridable Activate if ActivateOnInit is set. Activate does nothing here.
 */
using CharTween;
using TMPTweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Misc
{
    public class TMPAnimBase : MonoBehaviour
    {
        public TMP_Text Text;
        public CharTweener CharTweener { get; private set; }
        public bool ActivateOnInit;
        public UnityEvent OnAnimEnd;

        void Awake()
        {
            // This must come before Activate, because subclasses tween through CharTweener.
            CharTweener = CharTweenerUtility.GetCharTweener(Text);

            if (ActivateOnInit) Activate();
        }

        public virtual void Activate()
        {
        }
    }
}
