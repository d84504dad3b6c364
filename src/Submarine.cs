/*
 * An enemy that waits underwater, rises to the surface, then bobs until player bullets bring its
 * health to zero. Start begins a coroutine chain: Wait holds 60 seconds, Rise lifts it along the
 * animation curve over 4 seconds, and VerticalBob then moves it up and down with no end. Collision
 * and trigger entries both go through HandleCollision, and Update detects the death and calls the
 * virtual Die.
 */
using System.Collections;
using UnityEngine;

public class Submarine : MonoBehaviour {

    [SerializeField]
    private Transform _missilPrefab;

    [SerializeField]
    private AnimationCurve _animationCurve;

    private Renderer _renderer;

    private AudioSource _audioSource;

    [SerializeField]
    private GameObject _particlesOnHit;

    [SerializeField]
    private GameObject _explosion;

    /// <summary>
    /// Rise travels between these two heights, a distance of 69 units.
    /// </summary>
    private float _underWaterY = -70f;
    private float _risenY = -1;

    [SerializeField]
    private int _health = 1;

    [SerializeField]
    private int _scoreAmount = 100;

    protected bool _isDead = false;

    private void Awake() {

        transform.position = new Vector3(0, _underWaterY, 35f);
    }

    // Use this for initialization
    private void Start() {
        StartCoroutine("Wait");
    }

    // Update is called once per frame
    protected virtual void Update() {

        // The flag makes the sound, the score and Die run once, even though health stays at or
        // below zero on later frames.
        if (_health <= 0 && !_isDead) {

            AudioClip[] clips = Singleton<AudioLibrary>.Instance.GetEnemyDeathSounds();

            if (clips != null && clips.Length > 0) {
                if (_audioSource == null) {
                    _audioSource = gameObject.AddComponent<AudioSource>();
                }
                _audioSource.clip = clips[Random.Range(0, clips.Length)];
                _audioSource.Play();
            }

            Singleton<Score>.Instance.AddScore(_scoreAmount);
            _isDead = true;
            Die();
        }
    }

    IEnumerator ClearObject() {

        var vector = GetComponent<VectorGridForce>();
        // Doubling the grid force's scale and radius enlarges its effect for the 3 seconds before
        // the object is destroyed.
        vector.m_ForceScale *= 2;
        vector.m_Radius *= 2;

        yield return new WaitForSeconds(3f);

        Destroy(gameObject);
    }

    protected virtual void Die() {
        Instantiate(_explosion, transform.position, Quaternion.identity);

        StartCoroutine("ClearObject");
    }

    void OnCollisionEnter(Collision collision) {
        HandleCollision(collision.collider);
    }

    void OnTriggerEnter(Collider collider) {
        HandleCollision(collider);
    }

    void HandleCollision(Collider collider) {

        // Once dead, hits are ignored, so a dead submarine neither loses health again nor hurts
        // the player.
        if (IsDead())
            return;

        Bullet bullet = collider.GetComponent<Bullet>();
        // Only player bullets do damage, and each is destroyed on impact; any other collider that
        // has a PlayerController is told it was hit.
        if (bullet != null && bullet.IsPlayerBullet()) {

            _health--;
            Instantiate(_particlesOnHit, bullet.transform.position, Quaternion.identity);
            Destroy(bullet.gameObject);
        }
        else {
            var controller = collider.GetComponent<PlayerController>();
            if (controller != null) {
                controller.HitByEnemy();
            }
        }
    }

    IEnumerator Wait() {
        
        yield return new WaitForSeconds(60f);

        StartCoroutine("Rise");
    }

    IEnumerator Rise() {
        
        yield return new WaitForSeconds(0.25f);

        float distance = Mathf.Abs(_underWaterY - _risenY);

        float timeElapsed = 0;
        float risingTime = 4;

        while (timeElapsed < risingTime) {

            timeElapsed += Time.deltaTime;

            // With a curve value of 0.5 this gives 0.5 * 69 - 70 = -35.5.
            transform.SetY(_animationCurve.Evaluate(timeElapsed / risingTime) * distance + _underWaterY);
            yield return new WaitForEndOfFrame();
        }

        // The last frame can stop short of or pass the curve's end, so the height is set exactly.
        transform.SetY(_risenY);

        yield return new WaitForSeconds(0.25f);

        StartCoroutine("VerticalBob");
    }

    IEnumerator VerticalBob() {

        float distance = 1.5f;
        int multiplier = -1;


        float legTime = 1.5f;

        float timeElapsed = 0;
        float yBase;

        while (true) {

            timeElapsed = 0;
            // Each leg is measured from the current height; the first leg goes down, since
            // multiplier starts at -1, and the next goes back up.
            yBase = transform.position.y;

            while (timeElapsed < legTime) {
                timeElapsed += Time.deltaTime;

                transform.SetY(_animationCurve.Evaluate(timeElapsed / legTime) * distance * multiplier + yBase);
                yield return new WaitForEndOfFrame();
            }

            multiplier *= -1;
        }
    }

    public bool IsDead() {
        return _isDead;
    }
}
