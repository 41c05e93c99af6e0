/*
 * Unparents the object in Awake, yet keeps it at its original world offset from the former parent
 * every frame. Once that parent is gone or inactive it destroys itself, waiting maxEnergy for a
 * particle emitter so live particles can finish.
 */
using UnityEngine;

public class E_Control_DetachAndFollow : MonoBehaviour {
	
	public bool _isParticleEmitter = true;
	
	Transform _parent;
	Vector3 _initialOffset;
	
	public bool _makeRotationZero;
	
	public E_Control_DetachAndFollow () 
	{
	}
	
	void Awake () 
	{
		_parent = transform.parent;
		// Requires a parent at Awake; the offset is in world space, so later parent rotation is
		// ignored.
		_initialOffset = transform.position - _parent.position;
		
		transform.parent = null;
		
		if(_makeRotationZero)
		{
			transform.rotation = Quaternion.identity;
		}
		
	}
	
	void Update () 
	{
		if(_parent == null || !_parent.gameObject.activeInHierarchy)
		{
			if(_isParticleEmitter)
			{
				this.particleEmitter.emit = false;
				Destroy(this.gameObject, this.particleEmitter.maxEnergy);
			}
			else
			{
				Destroy(this.gameObject);
			}
			
		}
		else
		{
			transform.position = _parent.position + _initialOffset;
		}
	}
}
