using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An asset holding an ordered list of sprites.
/// </summary>
public class SpriteList : ScriptableObject
{
    public List<Sprite> Sprites = new List<Sprite>();
}
