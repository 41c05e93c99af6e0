/*
 * Turns the object to face the main camera every frame.
 */
using UnityEngine;

public class E_Control_LookCamera : MonoBehaviour {
	
	public E_Control_LookCamera () 
	{
	}
	
	public bool LockVertical = false;
	// Update is called once per frame
	void Update () {
	
		transform.LookAt(Camera.main.transform, Vector3.up);
		
		if (LockVertical)
		{
			// Clears pitch, keeping yaw and roll.
			transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
		}
	}
}
