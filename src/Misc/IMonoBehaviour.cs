/*
 * Lets an interface reach a component's game object and transform.
 */
using UnityEngine;

namespace Misc
{
    public interface IMonoBehaviour
    {
        GameObject gameObject { get; }
        Transform transform { get; }
    }
}
