/*
 * Parameterless PropertyAttribute marker with no data of its own.
 */
using UnityEngine;

public class EnumFlagAttribute : PropertyAttribute
{
    public EnumFlagAttribute() {}
}
