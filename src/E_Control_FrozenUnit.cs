/*
 * Encases a target character in ice. InitiateFreeze attaches randomly scaled ice prefabs to
 * randomly chosen named joints, swaps most renderers to a freeze material and scatters more shards
 * on the ground around it. Every spawned piece goes into _icicles, and each renderer's prior
 * shared material is saved in a parallel array. RevertMaterialsAndDestroy undoes both and removes
 * this object, so it relies on InitiateFreeze having run first. A null target destroys this object
 * at once.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class E_Control_FrozenUnit : MonoBehaviour {

	private Transform _targetUnit;
    public Vector3 _freezeDirection;
    public Material _freezeMat;
    public GameObject[] _iceObjects = new GameObject[3];
    public string[] _targetJoints ={"Bip01 Pelvis", "Bip01 L Calf", "Bip01 R Calf", "Bip01 R Foot",
                                    "Bip01 L Foot", "Bip01 Spine2","Bip01 R Thigh", "Bip01 L Thigh",
                                    "Bip01 Neck", "Bip01 Head", "Bip01 L UpperArm", "Bip01 R UpperArm",
                                    "Bip01 L Forearm", "Bip01 R Forearm", "Bip01 R Hand", "Bip01 L Hand"
    };
    /// <summary>
    /// Number of placement attempts; an attempt whose joint name is not found adds no icicle.
    /// </summary>
    public int _numberOfIceObjects = 15;
    public float _duration = 2;
    public float _randomShardMaxOffset = 2;
    private List<GameObject> _icicles = new List<GameObject>();
    private Renderer[] _renderers;
    private Material[] _existingMats;

	public E_Control_FrozenUnit () 
	{
	}

    public void InitiateFreeze(Transform targetUnit, Vector3 freezeDirection, float duration)
    {
        if (targetUnit == null)
        {
            Destroy(gameObject);
            return;
        }

        _targetUnit = targetUnit;
        _duration = duration;
        _freezeDirection = freezeDirection;
        Transform[] joints = _targetUnit.GetComponentsInChildren<Transform>();

        
        for (int i = 0; i < _numberOfIceObjects; i++)
        {
            // Int Random.Range excludes the max, so every name in _targetJoints can be picked.
            int randomJoint = UnityEngine.Random.Range(0, _targetJoints.Length);
            foreach (Transform t in joints)
            {
                if (t == null)
                    continue;
                // The first matching transform gets the piece, parented so it follows the animated
                // joint; break stops a second match.
                if (t.name == _targetJoints[randomJoint])
                {
                    GameObject go = Instantiate(_iceObjects[UnityEngine.Random.Range(0, _iceObjects.Length)], t.position, 
						Quaternion.LookRotation(_freezeDirection)) as GameObject;
					// Each axis is scaled independently by 0.5 to 1.5, giving uneven shards.
					Vector3 scale = new Vector3(go.transform.localScale.x * UnityEngine.Random.Range(0.5f, 1.5f),
						go.transform.localScale.y * UnityEngine.Random.Range(0.5f, 1.5f),
						go.transform.localScale.z * UnityEngine.Random.Range(0.5f, 1.5f));
                    go.transform.localScale  = scale;
                    go.transform.parent = t;
					_icicles.Add(go);
                    break;

                }
            }
        }

		_renderers = _targetUnit.GetComponentsInChildren<Renderer>();
		_existingMats = new Material[_renderers.Length];

		for (int i = 0; i < _renderers.Length; i++)
		{
			// Saved at the same index as _renderers so the revert can restore it.
			_existingMats[i] = _renderers[i].sharedMaterial;
			// Renderers whose names contain ice, the named wings renderer, and any with a particle
			// emitter or trail keep their material.
			if( !_renderers[i].name.Contains("ice") && _renderers[i].name !="g_maincha_wings" 
					&& !_renderers[i].particleEmitter && !_renderers[i].GetComponent<TrailRenderer>())
				_renderers[i].material = _freezeMat;
			
		}

		DoGroundFreezeObject(_targetUnit.position);

    }

	public void DoGroundFreezeObject(Vector3 pos)
	{
		// Four to seven ground shards, since the int max is exclusive.
		int i = UnityEngine.Random.Range(4, 8);

		for (int j = 0; j < i; j++)
		{
			// Shards spread on x and z within _randomShardMaxOffset of pos at its height, point
			// down, and are not parented.
			Vector3 mePos = new Vector3(pos.x + UnityEngine.Random.Range(_randomShardMaxOffset, -_randomShardMaxOffset), pos.y, pos.z + UnityEngine.Random.Range(_randomShardMaxOffset, -_randomShardMaxOffset));
			GameObject go = Instantiate(_iceObjects[UnityEngine.Random.Range(0,_iceObjects.Length)],  mePos, Quaternion.LookRotation(Vector3.down)) as GameObject;
			Vector3 scale = new Vector3(go.transform.localScale.x * UnityEngine.Random.Range(0.5f, 1.0f),
				go.transform.localScale.y * UnityEngine.Random.Range(0.5f, 1.0f),
				go.transform.localScale.z * UnityEngine.Random.Range(0.5f, 1.0f));
			go.transform.localScale  = scale;
			_icicles.Add(go);
		}
	}

    public void RevertMaterialsAndDestroy()
    {
        for (int i = 0; i < _renderers.Length; i++)
        {
            // Renderers destroyed in the meantime are skipped.
            if (_renderers[i])
                _renderers[i].material = _existingMats[i];
            
        }

        for (int i = 0; i < _icicles.Count; i++ )
        {
            GameObject ic = _icicles[i];
            // Pieces already destroyed, for example together with their joint, are skipped.
            if( ic != null)
            {
                Destroy(ic);
            }
        }

        Destroy(gameObject);
    }


}
