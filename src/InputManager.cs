/*
 * Wraps Rewired player 0, which is looked up once in Awake, and exposes its named axes and
 * buttons. Shoot uses GetButton, so it stays true while held. Jump, Pause and Play use
 * GetButtonDown, which is true only on the frame of the press.
 */
using Rewired;
using UnityEngine;

public class InputManager : Singleton<InputManager>
{
    private Player _inputDevice;

    private void Awake()
    {
        _inputDevice = ReInput.players.GetPlayer(0);
        if (_inputDevice == null)
        {
            // Awake only logs here, and every getter below still uses _inputDevice.
            Debug.LogError("THERE IS NO GOD! ... OR INPUT DEVICE...");
        }
    }

    public float GetMovement()
    {
        return _inputDevice.GetAxis("Movement");
    }

    public float GetHorizontalAim()
    {
        return _inputDevice.GetAxis("AimHorizontal");
    }

    public float GetVerticalAim()
    {
        return _inputDevice.GetAxis("AimVertical");
    }

    public bool Shoot()
    {
        return _inputDevice.GetButton("Shoot");
    }

    public bool Jump()
    {
        return _inputDevice.GetButtonDown("Jump");
    }

    public bool Pause()
    {
        return _inputDevice.GetButtonDown("Pause");
    }

    public bool Play()
    {
        return _inputDevice.GetButtonDown("Play");
    }
}
