/*
 * Moves its object toward the last destination set, by at most 100 units each frame whatever the
 * frame time.
 */
using UnityEngine;

public class EffectDragScreen : MonoBehaviour {

	private Vector3 _currentDestination = Vector3.zero;

	private float _speed = 100.0f;
	
	public Vector3 CurrentDestination{
		set {
			_currentDestination = value;
		}
	}

	
	// Update is called once per frame
	void Update () {
			
		// A zero vector counts as no destination, so the object stays put.
		if(_currentDestination != Vector3.zero){
			transform.position = Vector3.MoveTowards (transform.position, _currentDestination, _speed);
		}
	}
}
