/*
 * Extension helpers for vectors in the XY plane: magnitude clamps, distance, angles in degrees
 * from +X, polar offsets, rotation about Z, random jitter and Z edits. Vector2 and Vector3 are
 * structs, so methods that assign fields change a copy and return it, leaving the caller's vector
 * as it was.
 */
using UnityEngine;

public static class VectorExtensions
{
    public static Vector3 ClampTop(this Vector3 v, float maxLength) => Vector3.ClampMagnitude(v, maxLength);

    public static Vector3 ClampBottom(this Vector3 v, float minLength)
    {
        var vMagnitude = v.magnitude;
        // A zero vector normalizes to zero, so it stays zero whatever minLength is.
        return v.normalized * vMagnitude.ClampBottom(minLength);
    }

    public static float DistTo(this Vector3 v, Vector3 targetVector) => Vector3.Distance(v, targetVector);

    public static float GetAngleTo(this Vector3 v1, Vector3 v2)
    {
        var vTemp = v2 - v1;
        // Atan2 gives the direction from v1 to v2 in degrees within (-180, 180], ignoring z. For
        // example, from (0,0) to (0,1) the result is 90.
        return Mathf.Atan2(vTemp.y, vTemp.x) * Mathf.Rad2Deg;
    }

    public static Quaternion GetQAngleTo(this Vector3 v1, Vector3 v2)
    {
        var angle = v1.GetAngleTo(v2);
        // Rotates about Z only, so an object facing +X turns to point at v2.
        return Quaternion.Euler(0, 0, angle);
    }

    public static float GetAngle(this Vector3 v) => Vector3.zero.GetAngleTo(v);

    public static Vector3 GetAngularOffset(this Vector3 v, float dist, float angle)
    {
        angle *= Mathf.Deg2Rad;
        // For example, a distance of 2 at 90 degrees adds about (0,2,0).
        return v + new Vector3(dist * Mathf.Cos(angle), dist * Mathf.Sin(angle), 0);
    }

    public static Vector2 Rotate(this Vector2 v, float degrees)
    {
        var sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
        var cos = Mathf.Cos(degrees * Mathf.Deg2Rad);

        var tx = v.x;
        var ty = v.y;
        // The original x and y are kept in tx and ty, so y is computed from the unrotated x. For
        // example, (1,0) rotated by 90 gives about (0,1).
        v.x = (cos * tx) - (sin * ty);
        v.y = (sin * tx) + (cos * ty);
        return v;
    }

    public static Vector3 Rotate2D(this Vector3 v, float degrees)
    {
        var sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
        var cos = Mathf.Cos(degrees * Mathf.Deg2Rad);

        var tx = v.x;
        var ty = v.y;
        // Same rotation as the Vector2 version; z is carried through unchanged.
        v.x = (cos * tx) - (sin * ty);
        v.y = (sin * tx) + (cos * ty);
        return v;
    }

    /// <summary>
    /// Each component is replaced by a random value between its own negation and itself, so a zero
    /// component stays zero.
    /// </summary>
    public static Vector3 Randomize(this Vector3 v) =>
        new Vector3(
            UnityEngine.Random.Range(-v.x, v.x),
            UnityEngine.Random.Range(-v.y, v.y),
            UnityEngine.Random.Range(-v.z, v.z)
        );

    public static Vector3 SetZ(this Vector3 v, float z)
    {
        v.z = z;
        return v;
    }

    // Returns vector with added Z coordinate
    public static Vector3 AddZ(this Vector3 v, float addZ)
    {
        v.z += addZ;
        return v;
    }
}
