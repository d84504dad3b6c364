using UnityEngine;

/// <summary>
/// Flies forward; an enemy bullet that reaches the player hurts it and is used up. KillYourself on
/// the prefab ends its life.
/// </summary>
public class Bullet : MonoBehaviour
{
    [SerializeField]
    private float _speed = 50f;
    [SerializeField]
    private bool _isPlayerBullet = true;

    private void Update()
    {
        transform.position += transform.forward * _speed * Time.deltaTime;
    }

    public bool IsPlayerBullet()
    {
        return _isPlayerBullet;
    }

    private void OnTriggerEnter(Collider collider)
    {
        var controller = collider.GetComponent<PlayerController>();
        if (!_isPlayerBullet && controller != null)
        {
            controller.HitByEnemy();
            Destroy(gameObject);
        }
    }
}
