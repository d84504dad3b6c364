/*
 * Takes damage for the boss. Each bullet that touches the collider spawns particles, is destroyed
 * and removes one point, first from the shades health and then from the eyes health. At zero
 * shades health the rigged shades are swapped for a falling copy that is pushed away. At zero eyes
 * health it calls Hitler.Dead. The collider stays off from Awake until Hitler calls
 * EnableCollider.
 */
using UnityEngine;

public class HitlerShades : MonoBehaviour {

    [SerializeField]
    private Hitler _hitler;
    [SerializeField]
    private GameObject _particlesOnHit;
    [SerializeField]
    private Transform _riggedShades;
    [SerializeField]
    private Transform _fallingShades;
    [SerializeField]
    private int _shadesHealth = 100;
    [SerializeField]
    private int _eyesHealth = 100;

    private Collider _collider;

    private void Awake()
    {
        _collider = GetComponent<Collider>();
        _collider.enabled = false;
        _fallingShades.gameObject.SetActive(false);
    }

    public void EnableCollider()
    {
        _collider.enabled = true;
    }

    /// <summary>
    /// Both the trigger and the collision callbacks are handled, so hits register whether or not
    /// the collider is a trigger.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {
        HandleCollision(collider);
    }

    private void OnCollisionEnter(Collision collision)
    {
        HandleCollision(collision.collider);
    }

    private void HandleCollision(Collider collider)
    {
        Bullet bullet = collider.GetComponent<Bullet>();
        if (bullet == null) return;


        if (_particlesOnHit != null)
        {
            Instantiate(_particlesOnHit, bullet.transform.position, Quaternion.identity);
        }        

        Destroy(bullet.gameObject);


        // A bullet lowers only one pool, so with the defaults it takes 100 hits on the shades and
        // then 100 on the eyes.
        if (_shadesHealth > 0)
        {
            _shadesHealth--;

            if (_shadesHealth <= 0)
            {
                _riggedShades.gameObject.SetActive(false);
                _fallingShades.gameObject.SetActive(true);
                // These forces push the falling shades 1000 backward along the shades' facing and
                // 1000 upward.
                _fallingShades.GetComponent<Rigidbody>().AddForce(-1 * transform.forward * 1000);
                _fallingShades.GetComponent<Rigidbody>().AddForce(Vector3.up * 1000);
            }
        }
        else if (_eyesHealth > 0)
        {
            _eyesHealth--;
            if (_eyesHealth <= 0)
            {
                _hitler.Dead();
                // Turning the collider off stops further hits from reaching Dead again.
                _collider.enabled = false;
            }

        }               
    }

    /// <summary>
    /// Caps both health values at 10 without raising them: 100/100 becomes 10/10, and shades
    /// already at 0 stay at 0.
    /// </summary>
    public void USA()
    {
        if(_shadesHealth > 10)
        {
            _shadesHealth = 10;
        }
        if(_eyesHealth > 10)
        {
            _eyesHealth = 10;
        }
    }

}
