/*
 * Holds a tilemap, a parent, and collider height and offset values.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class TileMapBoxColliders : MonoBehaviour
{
	public Tilemap _tileMap;
	public Transform _parent;
	public float _colliderHeight;
	public float _colliderOffsetY;
}
