using UnityEngine;

/// <summary>
/// Converts world points into positions relative to an object.
/// </summary>
public static class PointConversion
{
    /// <summary>
    /// The point relative to obj's position, in world units.
    /// </summary>
    public static Vector2 ConvertWorldPoint(Vector2 point, GameObject obj)
    {
        return new Vector2(point.x - obj.transform.position.x, point.y - obj.transform.position.y);
    }
}
