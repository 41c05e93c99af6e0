/*
 * Shrinks its object evenly every frame and destroys it once its x scale reaches 0.1.
 */
using UnityEngine;

public class EffectMoveTo : MonoBehaviour {
	
	private Vector3 _scaleDecrement;
	private Vector3 _scale;
	
	[SerializeField]
	private float _shrinkSpeed = 1;
	
	void Update () {
		// At speed 1 a scale of 1 loses one unit per second and is gone after about 0.9 seconds.
		_scaleDecrement = Time.deltaTime * _shrinkSpeed * Vector3.one;
		_scale = this.transform.localScale - _scaleDecrement;		
		this.transform.localScale = _scale;
		
		if(this.transform.localScale.x <= 0.1f)
			DestroySelf ();
	}
	
	public void DestroySelf(){
		Destroy(this.gameObject);
	}
}
