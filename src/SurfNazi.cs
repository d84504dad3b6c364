/*
 * An enemy that travels along its negative forward at a set speed, swinging its heading between
 * -20 and 20 degrees and firing at the player until it comes close. Start places it at a random x
 * between -20 and 20 at z 50 and starts the Carve and Shooting coroutines, while Update applies
 * the current heading and moves it. Its Die stops both coroutines, plays the death animation,
 * hides the gun and later enables gravity.
 */
using System.Collections;
using UnityEngine;

public class SurfNazi : Enemy {

    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private Renderer _gunRenderer;

    [SerializeField]
    private Transform _enemyBulletPrefab;

    [SerializeField]
    private Transform _bulletSpawn;

    private float _currentRotation = 30f;
    private float _minRotation = -20f;
    private float _maxRotation = 20f;

    [SerializeField]
    private float _speed = 10f;

    private float _minX = -20f;
    private float _maxX = 20f;

    protected override void Awake() {
        base.Awake();
    }

    protected override void Start() {

        base.Start();

        StartCoroutine("Carve");
        StartCoroutine("Shooting");

        // This random heading replaces the initial 30 degrees before the first carve reads it.
        _currentRotation = Random.Range(_minRotation, _maxRotation);
        transform.position = new Vector3(Random.Range(_minX, _maxX), 0, 50f);
    }

    protected override void Update() {
        
        base.Update();

        transform.localEulerAngles = new Vector3(0, _currentRotation, 0);
        // At a heading of 0 this moves the object toward lower z.
        transform.position += -transform.forward * Time.deltaTime * _speed;
    }

    protected override void Die() {
        StartCoroutine("Dead");
    }

    IEnumerator Carve() {

        float timeElapsed;
        float carveTime;

        float startRotation;
        float endRotation;

        while (true) {

            yield return new WaitForSeconds(2f);

            timeElapsed = 0;
            carveTime = .5f;

            startRotation = _currentRotation;
            // The target is the opposite limit: from 12 it swings to -20, and from 0 or below it
            // swings to 20.
            endRotation = (_currentRotation) > 0 ? _minRotation : _maxRotation;

            while (timeElapsed < carveTime) {

                timeElapsed += Time.deltaTime;

                _currentRotation = Mathf.Lerp(startRotation, endRotation, timeElapsed / carveTime);
                yield return new WaitForEndOfFrame();
            }

            // The last Lerp step can stop short of the end, so the limit is set exactly.
            _currentRotation = endRotation;
        }
    }

    IEnumerator Shooting() {

        while (true) {

            if (transform.position.z < 8f) {
                // Below z 8 the coroutine ends, so shooting does not resume even if the enemy
                // moves back.
                yield break;
            }

            var enemyBullet = Instantiate(_enemyBulletPrefab);
            enemyBullet.position = _bulletSpawn.position;

            // Each bullet is aimed at where the player is at the moment it is fired.
            enemyBullet.LookAt(Singleton<PlayerController>.Instance.transform);

            yield return new WaitForSeconds(1.5f);
        }
    }

    IEnumerator Dead() {

        StopCoroutine("Carve");
        StopCoroutine("Shooting");

        _animator.SetTrigger("Dead");

        _gunRenderer.enabled = false;

        yield return new WaitForSeconds(.6f);

        // The object is not destroyed here; after 0.6 seconds its Rigidbody simply starts to fall.
        GetComponent<Rigidbody>().useGravity = true;
    }
}
