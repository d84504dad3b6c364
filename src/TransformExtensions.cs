using UnityEngine;

/// <summary>
/// Sets one coordinate of a transform and leaves the rest as they are.
/// </summary>
public static class TransformExtensions
{
    public static void SetY(this Transform transform, float y)
    {
        var position = transform.position;
        position.y = y;
        transform.position = position;
    }

    public static void SetLocalY(this Transform transform, float y)
    {
        var position = transform.localPosition;
        position.y = y;
        transform.localPosition = position;
    }

    /// <summary>
    /// Yaw in degrees.
    /// </summary>
    public static void SetRotationY(this Transform transform, float y)
    {
        var angles = transform.localEulerAngles;
        angles.y = y;
        transform.localEulerAngles = angles;
    }
}
