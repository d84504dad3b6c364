using System.Collections;
using UnityEngine;

/// <summary>
/// Steers the surfer sideways and jumps; a hit starts a short respawn during which further hits
/// are ignored, and the gun is re-armed at its end.
/// </summary>
public class PlayerController : Singleton<PlayerController>
{
    [SerializeField]
    private Gun _gun;
    [SerializeField]
    private float _speed = 10f;
    [SerializeField]
    private float _jumpHeight = 3f;
    [SerializeField]
    private float _jumpTime = 1f;
    [SerializeField]
    private float _respawnTime = 2f;

    private bool _isJumping = false;
    private bool _isRespawning = false;

    private void Update()
    {
        transform.position += Vector3.right * InputManager.Instance.GetMovement() * _speed * Time.deltaTime;

        if (InputManager.Instance.Jump() && !_isJumping)
        {
            StartCoroutine("JumpArc");
        }
    }

    private IEnumerator JumpArc()
    {
        _isJumping = true;

        float startY = transform.position.y;
        float countdown = 0;

        // A parabola that peaks at _jumpHeight halfway through and lands back at the start height.
        while (countdown < _jumpTime)
        {
            countdown += Time.deltaTime;

            float t = Mathf.Clamp(countdown / _jumpTime, 0, 1);
            transform.SetY(startY + 4 * _jumpHeight * t * (1 - t));

            yield return new WaitForEndOfFrame();
        }

        _isJumping = false;
    }

    public void HitByEnemy()
    {
        if (_isRespawning) return;

        StartCoroutine("Respawn");
    }

    private IEnumerator Respawn()
    {
        _isRespawning = true;

        yield return new WaitForSeconds(_respawnTime);

        _isRespawning = false;
        _gun.ResetGun();
    }

    public bool IsRespawning()
    {
        return _isRespawning;
    }
}
