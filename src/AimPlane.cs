using UnityEngine;

/// <summary>
/// The plane in front of the player that the aim point moves on, centred on this transform.
/// </summary>
public class AimPlane : Singleton<AimPlane>
{
    public GameObject aimPoint;

    [SerializeField]
    private float _halfWidth = 20f;
    [SerializeField]
    private float _halfHeight = 10f;

    public float GetLeftBound()
    {
        return transform.position.x - _halfWidth;
    }

    public float GetRightBound()
    {
        return transform.position.x + _halfWidth;
    }

    public float GetBottomBound()
    {
        return transform.position.y - _halfHeight;
    }

    public float GetTopBound()
    {
        return transform.position.y + _halfHeight;
    }
}
