using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 *  The in-game camera: it keeps its offset to the hero (not during cut scenes, whose clip moves it),
 *  camera zones move it to another offset, rotation and field of view and give the old one back, and
 *  what stands between it and the hero fades out (and back in once it is clear).
 */

public class CameraFollow : MonoBehaviour
{
	// SET
	[SerializeField]
	private Transform _target;
	[SerializeField]
	private float _followSpeed; // 0: stays on the target; otherwise how fast it catches up
	[SerializeField]
	private float _transitionTime = 1f;
	[SerializeField]
	private Material _fadeMaterial; // the see-through material faded objects are drawn with
	[SerializeField]
	private LayerMask _obscuringLayers;
	[SerializeField]
	private float _obscuringCheckInterval = 0.2f;

	// INTERNAL
	private Vector3 _offset;
	private bool _offsetSet;
	private int _transitionNum;
	private List<CameraObscuringObject> _obscuringList = new List<CameraObscuringObject>();

	private static CameraFollow _instance;
	public static CameraFollow Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(CameraFollow)) as CameraFollow;
			}
			return _instance;
		}
	}

	/// <summary>
	/// Clearing the cache makes the next Instance call search the scene again.
	/// </summary>
	void OnDisable()
	{
		_instance = null;
	}

	void Start()
	{
		FindTarget();
		// Obscuring checks only run when there is a fade material and at least one layer.
		// Otherwise nothing ever fades.
		if (_fadeMaterial != null && _obscuringLayers.value != 0)
		{
			StartCoroutine(CheckObscuringObjectsCR());
		}
	}

	/// <summary>
	/// LateUpdate runs after the frame's Update calls, so the hero's final position for the frame
	/// is followed.
	/// </summary>
	void LateUpdate()
	{
		if (!FindTarget())
		{
			return;
		}
		LevelControlInGame levelControlInGame = LevelControlInGame.Instance;
		// During cut scenes the camera is left to the cut scene, so following stops.
		if (levelControlInGame != null && levelControlInGame.InCutSceneMode)
		{
			return;
		}
		Vector3 destination = _target.position + _offset;
		if (_followSpeed > 0f)
		{
			// The lerp factor is speed times frame time, clamped to 1. Speed 5 at 0.02 s per frame
			// closes 10% of the gap each frame.
			transform.position = Vector3.Lerp(transform.position, destination, Mathf.Clamp01(_followSpeed * Time.deltaTime));
		}
		else
		{
			transform.position = destination;
		}
	}

	// The hero, once there is one; the offset is the one the scene starts with.
	private bool FindTarget()
	{
		if (_target == null)
		{
			LevelControlInGame levelControlInGame = LevelControlInGame.Instance;
			HeroControl hero = levelControlInGame != null ? levelControlInGame.ControlledHero : HeroControl.Instance;
			if (hero != null)
			{
				_target = hero.transform;
			}
		}
		if (_target == null)
		{
			return false;
		}
		// The offset is taken only once, from where camera and hero stand when the hero is first
		// found.
		if (!_offsetSet)
		{
			_offset = transform.position - _target.position;
			_offsetSet = true;
		}
		return true;
	}

	// The offset (to the hero), rotation and field of view change over the transition time.
	public void TransitionCameraPosition(Vector3 offset, Quaternion rotation, float fov)
	{
		FindTarget();
		// Raising the number ends any earlier transition on its next loop, so only the newest one
		// writes.
		_transitionNum++;
		StartCoroutine(TransitionCameraPositionCR(offset, rotation, fov, _transitionNum));
	}

	private IEnumerator TransitionCameraPositionCR(Vector3 offset, Quaternion rotation, float fov, int transitionNum)
	{
		// The transition starts from the current offset, so an interrupted transition carries on
		// from where it stopped.
		Vector3 startOffset = _offset;
		Quaternion startRotation = transform.rotation;
		Camera cam = camera;
		float startFov = cam != null ? cam.fieldOfView : fov;
		float fraction = 0f;
		while (transitionNum == _transitionNum)
		{
			// A zero or negative transition time jumps straight to the end. A time of 1 s at 0.02
			// s per frame takes 50 frames.
			fraction = _transitionTime > 0f ? fraction + Time.deltaTime / _transitionTime : 1f;
			fraction = Mathf.Clamp01(fraction);
			_offset = Vector3.Lerp(startOffset, offset, fraction);
			transform.rotation = Quaternion.Slerp(startRotation, rotation, fraction);
			if (cam != null)
			{
				cam.fieldOfView = Mathf.Lerp(startFov, fov, fraction);
			}
			if (fraction >= 1f)
			{
				yield break;
			}
			yield return null;
			// The camera may have been destroyed while this waited a frame.
			if (this == null)
			{
				yield break;
			}
		}
	}

	// Something about to go (a boulder sinking away) fades out.
	public void ExternalFadeOutRequest(GameObject go)
	{
		CameraObscuringObject obscuringObject = GetFadeable(go);
		if (obscuringObject != null)
		{
			obscuringObject.FadeOutObjects();
		}
	}

	private IEnumerator CheckObscuringObjectsCR()
	{
		while (this != null)
		{
			CheckObscuringObjects();
			yield return new WaitForSeconds(_obscuringCheckInterval);
			if (this == null)
			{
				yield break;
			}
		}
	}

	private void CheckObscuringObjects()
	{
		if (!FindTarget())
		{
			return;
		}
		Actor targetActor = _target.GetComponent<Actor>();
		Vector3 targetPosition = targetActor != null ? targetActor.GetEyePosition() : _target.position;
		Vector3 toTarget = targetPosition - transform.position;
		// A fresh list is built on each check. Objects in the old list that are not hit now fade
		// back in.
		List<CameraObscuringObject> obscuringList = new List<CameraObscuringObject>();
		foreach (RaycastHit hit in Physics.RaycastAll(transform.position, toTarget.normalized, toTarget.magnitude, _obscuringLayers.value))
		{
			// Actors, the hero included, are never faded.
			if (hit.collider == null || hit.collider.GetComponent<Actor>() != null)
			{
				continue;
			}
			CameraObscuringObject obscuringObject = GetFadeable(hit.collider.gameObject);
			// An object hit through several colliders fades only once per check.
			if (obscuringObject != null && !obscuringList.Contains(obscuringObject))
			{
				obscuringList.Add(obscuringObject);
				obscuringObject.FadeOutObjects();
			}
		}
		foreach (CameraObscuringObject obscuringObject in _obscuringList)
		{
			if (obscuringObject != null && !obscuringList.Contains(obscuringObject))
			{
				obscuringObject.FadeInObjects();
			}
		}
		_obscuringList = obscuringList;
	}

	/// <summary>
	/// This returns null without a fade material, or when any child renderer lacks a material or
	/// shader. Otherwise the component is added once and initialized.
	/// </summary>
	private CameraObscuringObject GetFadeable(GameObject go)
	{
		if (go == null || _fadeMaterial == null)
		{
			return null;
		}
		CameraObscuringObject obscuringObject = go.GetComponent<CameraObscuringObject>();
		if (obscuringObject == null)
		{
			foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>())
			{
				if (renderer.sharedMaterial == null || renderer.sharedMaterial.shader == null)
				{
					return null;
				}
			}
			obscuringObject = go.AddComponent<CameraObscuringObject>();
		}
		if (!obscuringObject.initialized)
		{
			obscuringObject.Initialize(_fadeMaterial);
		}
		return obscuringObject;
	}
}
