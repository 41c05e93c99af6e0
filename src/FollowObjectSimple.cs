/*
 * Keeps this object at a fixed local offset from a target transform each frame, copying the
 * target's position and rotation. The target is set in the inspector or found by name in Start,
 * where "Main Camera" maps to Camera.main.
 */
using UnityEngine;

public class FollowObjectSimple : MonoBehaviour 
{
	public Transform 	_followObject;
	public string 		_followObjectString;
	public Vector3 		_translateObjectFromTargetLocal = new Vector3(0, 0, 30);

	// Use this for initialization
	void Start () 
	{
		if(_followObject == null && _followObjectString == null)
		{
			Debug.Log("No object or camera specified for snow particles to follow");
		}
		
		if(_followObject == null)
		{
			if(_followObjectString == "Main Camera")
				_followObject = Camera.main.transform;
			else
				_followObject = GameObject.Find(_followObjectString).transform;
		}
	}
	
	void Update() 
	{
		transform.position = _followObject.position;
		transform.rotation = _followObject.rotation;
		float constToScale = 1;
		if(_followObject.camera)
			constToScale = 18f / _followObject.camera.fov;
		transform.Translate(_translateObjectFromTargetLocal * constToScale, Space.Self);
	}
}
