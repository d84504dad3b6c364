using UnityEngine;

/// <summary>
/// The rules every enemy shares, as the submarine has them: the player's bullets take its health
/// down, at zero it plays a death sound, scores and dies once, and touching it hurts the player.
/// </summary>
public class Enemy : MonoBehaviour
{
    [SerializeField]
    private GameObject _particlesOnHit;
    [SerializeField]
    private int _health = 1;
    [SerializeField]
    private int _scoreAmount = 100;

    private AudioSource _audioSource;

    protected bool _isDead = false;

    protected virtual void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        if (_health > 0 || _isDead) return;

        AudioClip[] clips = Singleton<AudioLibrary>.Instance.GetEnemyDeathSounds();
        if (clips != null && clips.Length > 0)
        {
            if (_audioSource == null)
            {
                _audioSource = gameObject.AddComponent<AudioSource>();
            }
            _audioSource.clip = clips[Random.Range(0, clips.Length)];
            _audioSource.Play();
        }

        Singleton<Score>.Instance.AddScore(_scoreAmount);
        _isDead = true;
        Die();
    }

    protected virtual void Die()
    {
        Destroy(gameObject);
    }

    private void OnCollisionEnter(Collision collision)
    {
        HandleCollision(collision.collider);
    }

    private void OnTriggerEnter(Collider collider)
    {
        HandleCollision(collider);
    }

    private void HandleCollision(Collider collider)
    {
        if (_isDead) return;

        Bullet bullet = collider.GetComponent<Bullet>();
        PlayerController controller = collider.GetComponent<PlayerController>();
        if (bullet != null && bullet.IsPlayerBullet())
        {
            _health--;
            if (_particlesOnHit != null)
            {
                Instantiate(_particlesOnHit, bullet.transform.position, Quaternion.identity);
            }
            Destroy(bullet.gameObject);
        }
        else if (controller != null)
        {
            controller.HitByEnemy();
        }
    }
}
