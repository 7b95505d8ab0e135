/*
 * Tells a swimming-capable character when it enters or leaves this trigger, looking up its
 * CharacterSwim on each contact; colliders without one are ignored.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;

public class Water : MonoBehaviour
{
    protected CharacterSwim _characterSwim;

    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        _characterSwim = collider.gameObject.GetComponent<CharacterSwim>();
        if (_characterSwim != null) _characterSwim.EnterWater();
    }

    protected virtual void OnTriggerExit2D(Collider2D collider)
    {
        _characterSwim = collider.gameObject.GetComponent<CharacterSwim>();
        if (_characterSwim != null) _characterSwim.ExitWater();
    }
}
