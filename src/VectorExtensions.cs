/*
 * Drops the height, so a Vector3 (x, y, z) becomes a Vector2 (x, z).
 */
using UnityEngine;

public static class VectorExtensions
{
    public static Vector2 GetXZ(this Vector3 v)
    {
        return new Vector2(v.x, v.z);
    }
}
