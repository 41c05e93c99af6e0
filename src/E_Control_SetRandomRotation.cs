/*
 * Adds a random rotation once in Awake, each axis between 0 and its _rotationRange value; the
 * default only turns yaw, by up to 360 degrees.
 */
using System;
using UnityEngine;

public class E_Control_SetRandomRotation : MonoBehaviour {
	
	public Vector3 _rotationRange = new Vector3(0,360f,0);
	
	public E_Control_SetRandomRotation () 
	{
	}
	
	void Awake () 
	{
		transform.Rotate(new Vector3(UnityEngine.Random.Range(0,_rotationRange.x),
										UnityEngine.Random.Range(0,_rotationRange.y), 
										UnityEngine.Random.Range(0,_rotationRange.z)));
	}
}
