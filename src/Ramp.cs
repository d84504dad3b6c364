using UnityEngine;

/// <summary>
/// Scenery (islands, ramps, wave ramps) that moves toward -z and is destroyed past destroyPoint.
/// </summary>
public class Ramp : MonoBehaviour
{
    public Transform destroyPoint;
    public float speed = 10f;

    private void FixedUpdate()
    {
        // Moved in FixedUpdate like Wave, so a wave ramp keeps its place in front of its wave.
        transform.position -= Vector3.forward * speed * Time.deltaTime;

        if (transform.position.z < destroyPoint.position.z)
        {
            Destroy(gameObject);
        }
    }
}
