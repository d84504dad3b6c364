/*
 * Each frame moves an aim point on the aim plane from one of three input sources picked by a
 * static control type, turns the gun toward it, and spawns a bullet on shoot input while unpaused
 * and not cooling down. Twin-stick input nudges the point and clamps it to the plane's bounds.
 * Mouse and gaze input raycast from the main camera and move the point only on a hit named
 * AimPlaneCollider. Start must run first to fetch the aim point from the AimPlane singleton, and
 * LateUpdate then twists the lower-back bone toward the same point.
 */
using System.Collections;
using System.Collections.Generic;
using Tobii.EyeTracking;
using UnityEngine;

public class Gun : MonoBehaviour
{
	public enum ControlType{Mouse,TwinStick,TobiiEyeTracking};
    [SerializeField]
    public static ControlType _currentControlType;
	private GameObject _aimPlaneObject;
	private AimPlane _aimPlane;
	private GameObject _aimPoint;
	public GameObject bullet;
    public Transform bulletSpawn;
	public float rotateSpeed;
	private Vector3 _aimPointChange;
    [SerializeField]
    private Transform _lowerBack;
    private AudioSource _audioSource;
    [SerializeField]
    private LayerMask _layerMask;
    private RaycastHit _raycastHit;

    [SerializeField]
    private float _shootSpeed = 0.1f;

	private bool _canShoot = true;

	void Start()
	{
        _aimPlaneObject = AimPlane.Instance.gameObject;
        _aimPlane = _aimPlaneObject.GetComponent<AimPlane>();
        _aimPoint = _aimPlane.aimPoint;
        _audioSource = GetComponent<AudioSource>();

        if (_audioSource == null)
        {
            _audioSource = gameObject.AddComponent<AudioSource>();
        }

		if(_currentControlType == ControlType.TobiiEyeTracking)
		{
			EyeTracking.Initialize();
		}
	}

	void Update()
	{
		if(_currentControlType == ControlType.TwinStick)
		{
			// Movement is scaled by Time.deltaTime, so it is per second: a stick value of 1 with
			// rotateSpeed 5 moves the point 5 units per second.
			_aimPointChange.x = InputManager.Instance.GetHorizontalAim() * rotateSpeed * Time.deltaTime;
			_aimPointChange.y = -InputManager.Instance.GetVerticalAim() * rotateSpeed * Time.deltaTime;

			_aimPoint.transform.position = new Vector3(Mathf.Clamp(_aimPoint.transform.position.x + _aimPointChange.x, _aimPlane.GetLeftBound(), _aimPlane.GetRightBound()),
													   Mathf.Clamp(_aimPoint.transform.position.y + _aimPointChange.y, _aimPlane.GetBottomBound(), _aimPlane.GetTopBound()),
													   _aimPoint.transform.position.z);
		}

        if (_currentControlType == ControlType.Mouse)
        {
            // The ray stops at 50 units and only tests _layerMask; a miss leaves the aim point
            // where it was.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out _raycastHit, 50.0f, _layerMask))
            {
                if (_raycastHit.transform.name == "AimPlaneCollider")
                {
                    _aimPoint.transform.position = _raycastHit.point;
                }
            }
        }

        if (_currentControlType == ControlType.TobiiEyeTracking)
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(EyeTracking.GetGazePoint().Screen), out _raycastHit, 50.0f, _layerMask))
            {
                if (_raycastHit.transform.name == "AimPlaneCollider")
                {
                    _aimPoint.transform.position = _raycastHit.point;
                }
            }
        }

        // Rotate towards the aim point
        transform.LookAt(_aimPoint.transform.position, Vector3.up);

		if(_canShoot && InputManager.Instance.Shoot() && PauseMenu.Instance.IsPaused() == false)
		{
			Instantiate(bullet,bulletSpawn.position,bulletSpawn.rotation);
			// The coroutine clears _canShoot at once and restores it after _shootSpeed seconds,
			// giving one bullet per 0.1 seconds by default.
			StartCoroutine("ShootTimeout");
		}
	}

	public void ResetGun()
	{
		// A ShootTimeout already running is not stopped and will also set the flag true when it
		// ends.
		_canShoot = true;
	}

	IEnumerator ShootTimeout()
	{
		_canShoot = false;

		yield return new WaitForSeconds(_shootSpeed);

		_canShoot = true;
	}

    void LateUpdate()
    {
        _lowerBack.transform.LookAt(_aimPoint.transform.position, Vector3.up);
        // These rotations are applied in local space after LookAt: a 90 degree turn about up, then
        // -90 about forward, then 25 about right.
        _lowerBack.transform.rotation *= Quaternion.AngleAxis(90, Vector3.up);
        _lowerBack.transform.rotation *= Quaternion.AngleAxis(-90, Vector3.forward);
        _lowerBack.transform.rotation *= Quaternion.AngleAxis(25, Vector3.right);
    }
}
