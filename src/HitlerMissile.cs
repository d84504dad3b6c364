/*
 * A missile that reports it can track only 0.25 seconds after Start. At that moment it turns once
 * to face the player, unless the player is respawning. Its initial local y angle is turned 180
 * degrees.
 */
using System.Collections;
using UnityEngine;

public class HitlerMissile : Missile
{
    private bool _canTrack = false;

    protected override void Start()
    {
        // The base Start runs before the countdown begins.
        base.Start();
        StartCoroutine("TrackCountDown");
    }

    private IEnumerator TrackCountDown()
    {
        yield return new WaitForSeconds(.25f);
        _canTrack = true;

        if (!Singleton<PlayerController>.Instance.IsRespawning())
        {
            transform.LookAt(Singleton<PlayerController>.Instance.transform);
        }
    }

    protected override bool CanTrack()
    {
        return _canTrack;
    }

    protected override void InitPosition()
    {
        var angles = transform.localEulerAngles;
        // Adding 180 to the local y angle points the missile opposite to the rotation it was
        // spawned with.
        angles.y += 180;
        transform.localEulerAngles = angles;
    }
}
