/*
 * Exposes the trail, projectile and chain set in the inspector so Hook can reach those parts of
 * its hand effect.
 */
using UnityEngine;

public class HookEffectPointers : MonoBehaviour {
	
	[SerializeField] private TrailRenderer _trailRenderer;
	[SerializeField] private GameObject _projectile;
	[SerializeField] private Transform _chain;
	
	public Transform Chain { get{ return _chain; } }
	public GameObject Projectile { get{ return _projectile; } }
	public TrailRenderer TrailRenderer { get{ return _trailRenderer; } }
		
}
