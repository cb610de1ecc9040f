using UnityEngine;

/// <summary>
/// Setters for a transform's values component by component.
/// </summary>
public static class TransformValueExtensions
{
    /// <summary>
    /// Sets the local scale to (x, y, z).
    /// </summary>
    public static void SetLocalScale(this Transform transform, float x, float y, float z)
    {
        transform.localScale = new Vector3(x, y, z);
    }

    /// <summary>
    /// Moves the transform to world (x, y), keeping its z.
    /// </summary>
    public static void SetPosition(this Transform transform, float x, float y)
    {
        transform.position = new Vector3(x, y, transform.position.z);
    }
}
