/*
 * Copies the target camera's field of view onto this object's camera every frame, after Start
 * binds that camera and logs an error if either is missing.
 */
using UnityEngine;

public class SetCameraToMirrorFOV : MonoBehaviour
{
    [SerializeField] private Camera _targetCam;
    [SerializeField] private Camera _thisCamRef;
    
	private void Start()
	{
        _thisCamRef = gameObject.camera;
        if (_thisCamRef == null || _targetCam == null)
        {
            Debug.LogError("Sky camera link broken.");
        }
	}
	
	private void Update()
	{
        _thisCamRef.fieldOfView = _targetCam.fieldOfView;
	}
}
