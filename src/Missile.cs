using UnityEngine;

/// <summary>
/// Flies forward and, while it can track, turns toward the player; reaching the player hurts it
/// and destroys the missile.
/// </summary>
public class Missile : MonoBehaviour
{
    [SerializeField]
    private float _speed = 15f;
    [SerializeField]
    private float _turnSpeed = 2f;

    protected virtual void Start()
    {
        InitPosition();
    }

    private void Update()
    {
        if (CanTrack())
        {
            var target = Singleton<PlayerController>.Instance.transform.position;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(target - transform.position, Vector3.up), _turnSpeed * Time.deltaTime);
        }

        transform.position += transform.forward * _speed * Time.deltaTime;
    }

    protected virtual bool CanTrack()
    {
        return true;
    }

    protected virtual void InitPosition()
    {
    }

    private void OnTriggerEnter(Collider collider)
    {
        var controller = collider.GetComponent<PlayerController>();
        if (controller != null)
        {
            controller.HitByEnemy();
            Destroy(gameObject);
        }
    }
}
