/*
 * Asset that describes a surface by its type (hard, soft or liquid) plus grip and drag values.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Surface/SurfaceMaterial")]
public class SurfaceMaterial : ScriptableObject
{    
    public enum SurfaceTypes
    {
        Hard,
        Soft,
        Liquid
    }

    public SurfaceTypes SurfaceType;
    public float Grip;
    public float Drag;
}
