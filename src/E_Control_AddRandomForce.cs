/*
 * Kicks each direct child's Rigidbody with a random force once at start, so every child needs a
 * Rigidbody.
 */
using System;
using UnityEngine;

public class E_Control_AddRandomForce : MonoBehaviour {
	
	public Vector3 randomForce = new Vector3(100f,500f, 100f);
	public bool up = true;
	public bool isRelativeUp = false;
	
	public E_Control_AddRandomForce () 
	{
	}
	
	// Use this for initialization
	void Start () 
	{
		foreach (Transform child in transform) 
		{
			if(child != transform)
			{
				
				// up takes precedence over isRelativeUp: a world-space force with x and z within
				// plus or minus randomForce and y only from 0 to randomForce.y.
				if(up)
				{
					child.rigidbody.AddForce(	UnityEngine.Random.Range(-randomForce.x,randomForce.x),
										 		UnityEngine.Random.Range(0,randomForce.y),
										 		UnityEngine.Random.Range(-randomForce.z,randomForce.z));
				}
				else if (isRelativeUp)
				{
					// Same ranges, applied along the child's own axes.
					child.rigidbody.AddRelativeForce(	UnityEngine.Random.Range(-randomForce.x,randomForce.x),
										 		UnityEngine.Random.Range(0,randomForce.y),
										 		UnityEngine.Random.Range(-randomForce.z,randomForce.z));
				}
				else
				{
					// With neither flag set, y may also be negative.
					child.rigidbody.AddForce(	UnityEngine.Random.Range(-randomForce.x,randomForce.x),
										 		UnityEngine.Random.Range(-randomForce.y,randomForce.y),
										 		UnityEngine.Random.Range(-randomForce.z,randomForce.z));

				}
			}
		}
	}
}
