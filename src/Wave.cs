/*
 * Moves its object toward negative z at the same speed that GetSpeed reports.
 */
using UnityEngine;

public class Wave : MonoBehaviour
{
    [SerializeField]
    private float _waveSpeed;

    public float GetSpeed()
    {
        return _waveSpeed;
    }

    void FixedUpdate()
    {
        this.transform.position -= Vector3.forward * _waveSpeed * Time.deltaTime;
    }
}
