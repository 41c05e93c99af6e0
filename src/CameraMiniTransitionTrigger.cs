/*
 * Moves the shared follow camera to a preset pose when the hero enters this trigger, and
 * optionally to a return pose when it leaves. Each pose is passed as an offset from the zero
 * transform, together with a rotation and a field of view. With destroy-on-exit set, leaving the
 * trigger also removes the parent object at the end of the frame.
 */
using System;
using UnityEngine;

public class CameraMiniTransitionTrigger : MonoBehaviour
{
	private void Start()
	{
		this._followCamScript = CameraFollow.Instance;
	}

	/// <summary>
	/// Only a HeroControl that is not a mirror-image clone moves the camera; all other colliders
	/// are ignored.
	/// </summary>
	private void OnTriggerEnter(Collider collider)
	{
		ColliderInfo colliderInfo = new ColliderInfo(collider);
		if (colliderInfo.Actor as HeroControl == null)
		{
			return;
		}
		if (colliderInfo.Actor == null || colliderInfo.Actor.IsMirrorImageClone)
		{
			return;
		}
		this._followCamScript.TransitionCameraPosition(this._newPosition.position - this._zeroPosition.position, this._newPosition.rotation, this._fov);
	}

	private void OnTriggerExit(Collider collider)
	{
		if (this._returnToReturnPositionOnExit)
		{
			ColliderInfo colliderInfo = new ColliderInfo(collider);
			if (colliderInfo.Actor as HeroControl == null || colliderInfo.Actor.IsMirrorImageClone)
			{
				return;
			}
			this._followCamScript.TransitionCameraPosition(this._returnPosition.position - this._zeroPosition.position, this._returnPosition.rotation, this._returnFov);
		}
		if (this._destroyOnExit)
		{
			base.StartCoroutine(this.DelayDestroyCR());
		}
	}

	/// <summary>
	/// Destroys the parent GameObject at the end of the frame, and the this == null check skips
	/// that if this component was already destroyed while waiting.
	/// </summary>
	private System.Collections.IEnumerator DelayDestroyCR()
	{
		yield return new WaitForEndOfFrame();
		if (this == null)
		{
			yield break;
		}
		UnityEngine.Object.Destroy(base.transform.parent.gameObject);
		yield break;
	}

	[SerializeField]
	private Transform _zeroPosition;

	[SerializeField]
	private Transform _newPosition;

	[SerializeField]
	private bool _returnToReturnPositionOnExit = true;

	[SerializeField]
	private float _fov = 19f;

	[SerializeField]
	private Transform _returnPosition;

	[SerializeField]
	private float _returnFov = 19f;

	[SerializeField]
	private bool _destroyOnExit;

	private CameraFollow _followCamScript;
}
