/*
 * Spawn point contract exposing a read-only Position and Direction, both as Vector3.
 */
using UnityEngine;

public interface ISpawnPoint
{
    Vector3 Position { get; }
    Vector3 Direction { get; }
}
