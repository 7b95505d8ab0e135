// Stand-in for the game engine (Unity): UnityEngine.Tilemaps; the game only holds a reference to a tilemap.
namespace UnityEngine.Tilemaps
{
    public class Tilemap : Behaviour { }
}
