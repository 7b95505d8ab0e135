/*
 * Extends IEntity, and a MonoBehaviour implementer satisfies gameObject with its inherited
 * Component.gameObject property.
 */
using UnityEngine;

public interface ICharacter : IEntity
{
    GameObject gameObject { get; }
}
