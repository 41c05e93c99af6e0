/*
 * Manages a ragdoll's child rigidbodies: it caches them, can tie each one to a given rigidbody
 * with spring joints and remove those joints again, and can pass collisions from every body out
 * through one event. All these methods share the cached rigidbody array.
 * SetRagDollToDetectCollisions always refills it, while the spring-joint methods fill it only if
 * it is still empty. Disabling the component removes spring joints and unhooks collision handlers.
 * The object destroys itself once Actor has stayed null long enough.
 */
using UnityEngine;

public class RagDollControl : MonoBehaviour
{
	public delegate void OnRagDollCollisionDelegate(Collision collision);

	[SerializeField]
	private GameObject _chest;

	private Rigidbody[] _ragDollRigidBodyArr = new Rigidbody[0];

	private bool _setToDetectCollisions;

	/// <summary>
	/// Total seconds Update has counted with Actor null; the code shown only ever adds to it.
	/// </summary>
	private float _missingActorTracker;

	[SerializeField]
	private Transform _weaponParent;

	[SerializeField]
	private Transform _shieldParent;

	public event OnRagDollCollisionDelegate OnRagDollCollision;

	public Transform WeaponTrans { get; set; }

	public Transform ShieldTrans { get; set; }

	public Transform WeaponParent
	{
		get
		{
			return _weaponParent;
		}
		set
		{
			_weaponParent = value;
		}
	}

	public Transform ShieldParent
	{
		get
		{
			return _shieldParent;
		}
		set
		{
			_shieldParent = value;
		}
	}

	public GameObject Chest
	{
		get
		{
			return _chest;
		}
		set
		{
			_chest = value;
		}
	}

	public Actor Actor { get; set; }

    private void Update()
    {
        if (Actor == null)
        {
            _missingActorTracker += Time.deltaTime;

            // Time adds up across frames: at 60 fps, about 30 frames with no Actor reach 0.5 s.
            if (_missingActorTracker >= 0.5f)
            {
                GameObject.Destroy(gameObject);
            }
        }
    }

	public void SetRagDollToDetectCollisions()
	{
		_ragDollRigidBodyArr = GetComponentsInChildren<Rigidbody>();

		for (int i = 0; i < _ragDollRigidBodyArr.Length; i++)
		{
			// Each call adds a fresh detector to every body and subscribes this component to it.
			var cd = _ragDollRigidBodyArr[i].gameObject.AddComponent<RigidBodyCollisionDetector>();
			cd.OnCollision += HandleRagDollCollision;
		}

		_setToDetectCollisions = true;
	}

	/// <summary>
	/// Sends every detector's collision to the single public event, and does nothing if nothing is
	/// listening.
	/// </summary>
	private void HandleRagDollCollision(Collision collision)
	{
		if (OnRagDollCollision != null)
		{
			OnRagDollCollision(collision);
		}
	}

	private void OnDisable()
	{
		for (int i = 0; i < _ragDollRigidBodyArr.Length; i++)
		{
			if (_ragDollRigidBodyArr[i] != null)
			{
				var springJoint = _ragDollRigidBodyArr[i].gameObject.GetComponent<SpringJoint>();
				
				if (springJoint != null)
				{
					Destroy(springJoint);
				}

				// Detectors exist only after SetRagDollToDetectCollisions has run; they stay on
				// the bodies, and only this handler is removed.
				if (_setToDetectCollisions == true)
				{
					var cd = _ragDollRigidBodyArr[i].gameObject.GetComponent<RigidBodyCollisionDetector>();

					if (cd != null)
					{
						cd.OnCollision -= HandleRagDollCollision;
					}
				}
			}
		}
	}

	/// <summary>
	/// Gives every cached rigidbody, pelvis included, its own spring joint connected to rb, filling
	/// the cache on first use.
	/// </summary>
	public void AttachSpringJointToAllRagDollRBs(Rigidbody rb, Transform pelvisTrans)
	{		
		if (_ragDollRigidBodyArr.Length == 0)
		{
			_ragDollRigidBodyArr = GetComponentsInChildren<Rigidbody>();
		}

		for (int i = 0; i < _ragDollRigidBodyArr.Length; i++)
		{
			if (_ragDollRigidBodyArr[i].transform == pelvisTrans)
			{
				AttachSpringJoint(_ragDollRigidBodyArr[i].gameObject, rb);
			}
			else
			{
				AttachSpringJoint(_ragDollRigidBodyArr[i].gameObject, rb);
			}			
		}		
	}

	public static void AttachSpringJoint(GameObject go, Rigidbody rb)
	{
		var sj = go.AddComponent<SpringJoint>();
		sj.connectedBody = rb;
		// A spring of 30 with both distances at 0 pulls each anchor toward zero separation from
		// the connected body.
		sj.spring = 30.0f;
		sj.minDistance = 0.0f;
		sj.maxDistance = 0.0f;
	}

	private void AttachFixedJoint(GameObject go, Rigidbody rb)
	{
		var fj = go.AddComponent<FixedJoint>();
		fj.connectedBody = rb;
	}

	/// <summary>
	/// Locks all linear and angular motion relative to rb and records the object's current world
	/// rotation as the target.
	/// </summary>
	public static void AttachConfigurableJoint(GameObject go, Rigidbody rb)
	{
		var cj = go.AddComponent<ConfigurableJoint>();
		cj.connectedBody = rb;
		cj.xMotion = ConfigurableJointMotion.Locked;
		cj.yMotion = ConfigurableJointMotion.Locked;
		cj.zMotion = ConfigurableJointMotion.Locked;
		cj.angularXMotion = ConfigurableJointMotion.Locked;
		cj.angularYMotion = ConfigurableJointMotion.Locked;
		cj.angularZMotion = ConfigurableJointMotion.Locked;

		cj.targetRotation = go.transform.rotation;
	}

	/// <summary>
	/// Removes the first spring joint found on each body and skips bodies destroyed since the cache
	/// was filled.
	/// </summary>
	public void StripSpringJointsFromAllRagDollRBs()
	{
		if (_ragDollRigidBodyArr.Length == 0)
		{
			_ragDollRigidBodyArr = GetComponentsInChildren<Rigidbody>();
		}

		for (int i = 0; i < _ragDollRigidBodyArr.Length; i++)
		{
			SpringJoint springJoint = null;

			var rb = _ragDollRigidBodyArr[i];
			if (rb != null)
			{
				springJoint = rb.gameObject.GetComponent<SpringJoint>();
			}
			

			if (springJoint != null)
			{
				Destroy(springJoint);
			}		
		}
	}
}
