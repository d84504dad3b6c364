/*
 * Drives a boss that starts underwater, rises over four seconds along _animationCurve, then
 * enables the shades collider and runs two loops at once: a vertical bob and a firing cycle. In
 * each cycle the body swings 45 degrees, opens, fires missiles every 0.75 seconds while sweeping
 * to the opposite angle, then closes and swings back. All coroutines are started and stopped by
 * string name, which StopCoroutine needs in order to find them. Dead, called by HitlerShades,
 * stops the loops, spins the boss and sinks it back to _underWaterY before showing the win screen.
 */
using System.Collections;
using UnityEngine;

public class Hitler : MonoBehaviour
{
    [SerializeField]
    private Animator _hitlerAnimator;
    [SerializeField]
    private Transform _missileSpawnPoint;
    [SerializeField]
    private HitlerShades _shades;
    [SerializeField]
    private Transform _missilPrefab;
    [SerializeField]
    private AnimationCurve _animationCurve;

    /// <summary>
    /// The rise covers |-70 - (-5)| = 65 units, and DropToBottom reuses _underWaterY as its end
    /// point.
    /// </summary>
    private float _underWaterY = -70f;
    private float _risenY = -5f;

    private void Awake()
    {
        // Awake places the boss at the underwater height before Rise reads it.
        transform.position = new Vector3(0, _underWaterY, 35);
    }

    private void Start()
    {
        StartCoroutine("Rise");
    }

    private IEnumerator Rise()
    {
        yield return new WaitForSeconds(0.25f);

        float riseDistance = Mathf.Abs(_underWaterY - _risenY);
        float countdown = 0;
        float riseTime = 4;

        while (countdown < riseTime) 
        {
            countdown += Time.deltaTime;

            // Halfway through the rise, at countdown 2 and ratio 0.5, a curve value of 0.5 gives y
            // = 0.5 * 65 - 70 = -37.5.
            float smoothedMovement = _animationCurve.Evaluate(countdown / riseTime);

            transform.SetY(smoothedMovement * riseDistance + _underWaterY);

            yield return new WaitForEndOfFrame();
        }

        // The last frame can overshoot the ratio of 1, and the curve may not end exactly at 1, so
        // the height is snapped to _risenY.
        transform.SetY(_risenY);
        // Bullets can only hit the shades once the boss is fully risen.
        _shades.EnableCollider();
        yield return new WaitForSeconds(0.25f);

        StartCoroutine("VerticalBob");
        StartCoroutine("SpewMissiles");
    }

    private IEnumerator VerticalBob()
    {
        float offset = 1.5f;
        // The sign flips after every pass, so each pass starts from where the last one ended: down
        // 1.5, then up 1.5, and so on.
        int multiplier = -1;
        float verticalBobTime = 1.5f;
        float countdown = 0;

        while (true)
        {
            countdown = 0;
            float startY = transform.position.y;

            while (countdown < verticalBobTime)
            {
                countdown += Time.deltaTime;

                float smoothedMovement = _animationCurve.Evaluate(countdown / verticalBobTime);

                transform.SetY(smoothedMovement * (offset * multiplier) + startY);

                yield return new WaitForEndOfFrame();
            }
            multiplier *= -1;
        }
        
    }

    private IEnumerator ShootMissiles()
    {
        while (true)
        {
            _hitlerAnimator.SetTrigger("Fire");
            // Each missile takes the boss's current rotation, and HitlerMissile.InitPosition turns
            // it by 180 degrees.
            Instantiate(_missilPrefab, _missileSpawnPoint.position, transform.rotation);
            yield return new WaitForSeconds(0.75f);
        }
    }

    private IEnumerator SpewMissiles()
    {
        yield return new WaitForSeconds(2);

        int direction = -1;

        while (true)
        {
            float openDuration = 1f;
            // Direction alternates, so the first cycle sweeps from -45 to 45 and the next from 45
            // to -45.
            float rotationAngle = 45 * direction;

            float countdown = 0;

            while (countdown < openDuration)
            {
                countdown += Time.deltaTime;

                transform.SetRotationY(Mathf.Lerp(0, rotationAngle, countdown / openDuration));

                yield return new WaitForEndOfFrame();
            }

            _hitlerAnimator.SetTrigger("Open");

            yield return new WaitForSeconds(0.25f);

            // Firing starts 0.25 seconds after the Open trigger and runs until the StopCoroutine
            // call after the sweep.
            StartCoroutine("ShootMissiles");

            float holdDuration = 5f;

            countdown = 0;

            while (countdown < holdDuration)
            {
                countdown += Time.deltaTime;

                // Over 5 seconds the angle crosses 0 at the 2.5-second mark.
                transform.SetRotationY(Mathf.Lerp(rotationAngle, rotationAngle * -1, countdown / holdDuration));

                yield return new WaitForEndOfFrame();
            }

            _hitlerAnimator.SetTrigger("Close");
            StopCoroutine("ShootMissiles");

            yield return new WaitForSeconds(0.25f);

            countdown = 0;

            while (countdown < openDuration)
            {
                countdown += Time.deltaTime;

                transform.SetRotationY(Mathf.Lerp(rotationAngle * -1, 0, countdown / openDuration));

                yield return new WaitForEndOfFrame();
            }

            // With this wait, one cycle lasts about 1 + 0.25 + 5 + 0.25 + 1 + 4 = 11.5 seconds,
            // plus frame overshoot.
            yield return new WaitForSeconds(4f);

            direction *= -1;
        }
    }

    /// <summary>
    /// Spin is never stopped, so the boss keeps turning while it sinks and after the win screen is
    /// shown.
    /// </summary>
    public void Dead()
    {
        StopCoroutine("SpewMissiles");
        StopCoroutine("ShootMissiles");
        StopCoroutine("VerticalBob");
        StartCoroutine("Spin");
        StartCoroutine("DropToBottom");
        _hitlerAnimator.SetTrigger("Dead");
    }

    private IEnumerator Spin()
    {
        float spinSpeed = 400;

        while (true)
        {
            // This turns the boss 400 degrees per second around the up axis.
            transform.localEulerAngles += Vector3.up * spinSpeed * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator DropToBottom()
    {
        yield return new WaitForSeconds(1);

        float countdown = 0;
        float countTime = 3;

        // The sink starts from whatever height the bob had reached and lerps down to -70 over 3
        // seconds.
        float yPos = transform.position.y;

        while (countdown < countTime)
        {
            countdown += Time.deltaTime;
            transform.SetY(Mathf.Lerp(yPos, _underWaterY, countdown / countTime));
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.5f);
        Singleton<WinScreen>.Instance.ShowWinScreen();
    }

}
