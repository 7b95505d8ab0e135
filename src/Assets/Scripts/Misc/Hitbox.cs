/*
 * Invokes OnHit when a 2D trigger is entered, by Player-tagged colliders only unless OnlyForPlayer
 * is off, and can then disable its own GameObject.
 */
using UnityEngine;
using UnityEngine.Events;
using CharTween;
using TMPTweening;
using DG.Tweening;

namespace Assets.Scripts.Misc
{
    public class Hitbox : MonoBehaviour
    {
        public UnityEvent OnHit;
        public bool OnlyForPlayer = true;
        public bool DeactivateOnHit;

        void OnTriggerEnter2D(Collider2D col)
        {
            if(OnlyForPlayer && !col.CompareTag("Player"))
                return;

            OnHit.Invoke();

            // This runs after OnHit, so listeners still see the object active.
            if(DeactivateOnHit)
                gameObject.SetActive(false);
        }
    }
}
