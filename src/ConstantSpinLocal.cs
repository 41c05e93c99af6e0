/*
 * Spins the object about its local forward axis, scaled by frame time.
 */
using UnityEngine;

public class ConstantSpinLocal : MonoBehaviour {
	public float _spinRate = 3f;
	
	void Update () {
		transform.RotateAroundLocal(Vector3.forward, _spinRate * Time.deltaTime);
	}
}
