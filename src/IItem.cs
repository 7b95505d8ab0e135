/*
 * Item contract exposing only a read-only string Id.
 */
using UnityEngine;

public interface IItem
{
    string Id { get; }
}
