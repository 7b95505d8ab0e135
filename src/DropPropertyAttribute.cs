/*
 * Attribute that names which transform value a serialized field is tied to: world or local
 * position, rotation or scale.
 */
using System;
using UnityEngine;

public class DropPropertyAttribute : PropertyAttribute
{
    public enum Type
    {
        Position,
        Rotation,
        LossyScale,
        LocalPosition,
        LocalRotation,
        LocalScale
    }

    public Type type;

    /// <summary>
    /// Leaves type at its default value, Position.
    /// </summary>
    public DropPropertyAttribute() {}

    public DropPropertyAttribute(Type _type)
    {
        this.type = _type;
    }
}
