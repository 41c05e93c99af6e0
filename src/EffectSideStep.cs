/*
 * Drives a side-step effect. SetupLeftRightHand caches the cone material and spawns optional hand
 * effects. Update then stretches and tints the cone by the object's smoothed speed. DestroySelf
 * detaches everything and removes it after 0.6 seconds. Setup must run before Update, which needs
 * the cached material.
 */
using UnityEngine;

public class EffectSideStep : MonoBehaviour {
	
	[SerializeField]
	private GameObject _handEffectPrefab;

    [SerializeField]
    private E_Control_ParticleEmitControl[] _emitObjects;

	private GameObject _leftHandEffect;
	private GameObject _rightHandEffect;
	
	[SerializeField]
	private GameObject[] _EffectObjects;
	[SerializeField]
	private GameObject _ConeScalerObject;
	[SerializeField]
	private Renderer _ConeRenderer;

	private Material _ConeMaterial;
	private Color _ConeOriginalColor;

	private Vector3 _lastPosition;
	private float _currentScale;

	public bool _ManuallyPositionEffects;

	public void SetupLeftRightHand(GameObject leftHand, GameObject rightHand)
	{
		_lastPosition = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
		// Renderer.material gives this renderer its own material instance, so the tinting does not
		// affect the shared material.
		_ConeMaterial = _ConeRenderer.material;
		_ConeOriginalColor = new Color(_ConeMaterial.color.r, _ConeMaterial.color.g, _ConeMaterial.color.b, _ConeMaterial.color.a);

		if(_handEffectPrefab != null)
		{
			_leftHandEffect = Instantiate(_handEffectPrefab, leftHand.transform.position,leftHand.transform.rotation) as GameObject;
			_rightHandEffect = Instantiate(_handEffectPrefab) as GameObject;
			
			_rightHandEffect.transform.position =rightHand.transform.position;
			_rightHandEffect.transform.rotation =rightHand.transform.rotation;
			
			_leftHandEffect.transform.parent = leftHand.transform;
			_rightHandEffect.transform.parent = rightHand.transform;
		}

		if(_ManuallyPositionEffects)
		{
			// They are unparented here, and Update copies only this object's position back onto
			// them.
			foreach(GameObject effectObject in _EffectObjects)
			{
				effectObject.transform.parent = null;
			}
		}
	}
	void Update () 
	{
		if(_ManuallyPositionEffects)
		{
			foreach(GameObject effectObject in _EffectObjects)
			{		
				effectObject.transform.position = transform.position;
			}
		}

		// For example, moving 0.2 units in 0.02 s gives 10 * 0.15 = 1.5, and a lerp from 0 by 0.12
		// yields 0.18.
		var tempCurrentScale = Mathf.Lerp(_currentScale, Vector3.Distance(this.transform.position, _lastPosition) * (1/Time.deltaTime) * 0.15f, 0.12f);
		
		// When the object is still, each frame keeps 88% of the last value, and a result of
		// exactly zero is not stored.
		if(tempCurrentScale > 0)
			_currentScale = tempCurrentScale;
		
		_ConeScalerObject.transform.localScale = new Vector3(1, 1, _currentScale);
		_lastPosition = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
		
		// Alpha is scaled along with the colour, so both grow with speed.
		_ConeMaterial.color = _ConeOriginalColor * _currentScale * 0.19f;
	}
	
	public void DestroySelf(){
	
		if(_handEffectPrefab != null)
		{
			// The hand effects are detached so they stop following the hands during the 0.6 second
			// delay.
			_leftHandEffect.transform.parent = null;
			_rightHandEffect.transform.parent = null;
			Destroy(_leftHandEffect, 0.6f);
			Destroy(_rightHandEffect, 0.6f);
		}

		transform.parent = null;		
		Destroy(this.gameObject, 0.6f);
	    foreach (E_Control_ParticleEmitControl ec in _emitObjects)
	    {
	        ec.SetParticlesEmit(false);
	    }
	}
}
