/*
 * Lays a line of fire wall sections across the ground by moving an invisible walker toward a
 * series of destinations. Initialize reads the data pack, places the walker at the origin, sets
 * the first destination and tries a first section. Update then steps the walker by
 * _instantiateDistance through MoveAndCreateFlameWallSection, which raycasts down and spawns a
 * section wherever ground is hit. In Immediate mode, destinations come from _destinationList,
 * which AddDestination and FinishFireWall fill; in Delayed mode they come from a queue, with one
 * section per cooldown. The walker destroys itself when the section cap is reached, when the
 * Delayed queue runs out, or when FinishFireWall() is called.
 */
using UnityEngine;
using System.Collections;

public class FireWallCreator : MonoBehaviour
{
	[SerializeField] private GameObject _firewallSectionPrefab;
	[SerializeField] private float _speed;
	[SerializeField] private float _instantiateDistance = 1.0f;
	[SerializeField] private int _numFireWallSections = 10;
	[SerializeField] private float _delayBetweenInstantiations = 0.2f;
	
	/// <summary>
	/// Pending Immediate-mode destinations; the front entry is the active one and is removed once
	/// the walker gets within _instantiateDistance of it.
	/// </summary>
	private System.Collections.ArrayList _destinationList = new System.Collections.ArrayList();
	
	/// <summary>
	/// Set by BeginInstantiationCooldown, so Delayed mode takes at most one section step per
	/// _delayBetweenInstantiations.
	/// </summary>
	private bool _instantiationCooldownOn = false;
	private Vector3 _currentDestination;
	private float _sqrMag;
	private int _powerLevel;
	private int _wallSectionCount = 0;
	
	private GameObject _wallSection;
	private SpellControlFireWall _spellControlFireWall;
	private FireWallSection _firewallSection;
	private DataPackFirewall _dataPackFirewall;
	private System.Collections.Queue _delayedLocationQueue;
	FireWallType _fireWallType;
	ICanFirewall _iCanFireWall;

	/// <summary>
	/// CheckGround fills this and TryCreateFlameWallSection reads its point and collider, so the
	/// raycast must run first.
	/// </summary>
	private RaycastHit _hit;

	public SpellControlFireWall SpellControlFireWall { set { _spellControlFireWall = value; } }
	public DataPackFirewall DataPackFirewall { set { _dataPackFirewall = value; } }
	
	public void Initialize()
	{
		_fireWallType = _dataPackFirewall.FireWallType;
		
		_powerLevel = _dataPackFirewall.ICanFirewall.PowerLevel;

		_iCanFireWall = _dataPackFirewall.ICanFirewall;
		_iCanFireWall.FireWallLookAtTarget = gameObject;

		// Power raises the cap: the default 10 with power level 3 gives 16 sections.
		_numFireWallSections += _powerLevel*2;
	
		Vector3 origin;
		switch(_fireWallType)
		{
		case FireWallType.Immediate:
			_destinationList.Add(_dataPackFirewall.CurrentDestination);
			origin = _dataPackFirewall.Origin;
			_currentDestination = _dataPackFirewall.CurrentDestination;
			transform.position = origin;
			break;
		case FireWallType.Delayed:
			_delayedLocationQueue = _dataPackFirewall.LocationQueue;
			// The queue's first entry is the start position and its second is the first
			// destination, so it needs at least two entries; the casts are needed because the
			// queue is untyped.
			origin = (Vector3)(_delayedLocationQueue.Dequeue());
			transform.position = origin;
			_currentDestination = (Vector3)(_delayedLocationQueue.Dequeue());
			break;
		}
		
		// Places a first section at the origin before any movement; if no ground is found there,
		// none is placed.
		TryCreateFlameWallSection();
	}
	// Update is called once per frame
	void Update ()
	{
		switch(_fireWallType)
		{
		case FireWallType.Immediate:
			// Drains every queued destination in one frame: each call either places one section or
			// pops the front destination once it is within reach.
			while(_destinationList.Count > 0)
			{
				_currentDestination = (Vector3)_destinationList[0];
				MoveAndCreateFlameWallSection();
			}
			break;
		case FireWallType.Delayed:
			if(!_instantiationCooldownOn)
				MoveAndCreateFlameWallSection();
			break;
		}
	}
	void MoveAndCreateFlameWallSection()
	{
		bool wallSectionInstantiated = false;
		int infiniteLoopPrevention = 0;
		Vector3 currentPosition = transform.position;
		Vector3 destination = _currentDestination;
		// Y is zeroed so that reaching a destination is judged on the horizontal plane only;
		// height comes from the ground raycast.
		destination.y = 0;
		currentPosition.y = 0;
		// Each pass advances one step, and passes repeat while steps find no ground, up to 500, so
		// stretches without ground get no sections.
		while(infiniteLoopPrevention<500 && !wallSectionInstantiated)
		{
			++infiniteLoopPrevention;
			_sqrMag = (currentPosition - destination).sqrMagnitude;

			// Within reach, Immediate mode pops its destination and returns, while Delayed mode
			// moves on through the queue, skipping destinations that are also within reach; with
			// _instantiateDistance 1, a destination 0.8 units away counts as reached.
			while(_sqrMag < (_instantiateDistance*_instantiateDistance))
			{
				if(_fireWallType == FireWallType.Immediate)
				{
					_destinationList.RemoveAt(0);
					return;
				}
				if(_delayedLocationQueue.Count > 0)
				{
					_currentDestination = (Vector3)(_delayedLocationQueue.Dequeue());
					destination = _currentDestination;
					destination.y = 0;
				}
				else
				{
					// Delayed queue exhausted: the spell control is told creation is over before
					// the walker removes itself.
					_spellControlFireWall.FireWallCreationOver();
					DestroySelf();
					return;
				}
				_sqrMag = (currentPosition - destination).sqrMagnitude;
			}
			// The direction is normalized and scaled to one step, so a target 5 units away with
			// _instantiateDistance 1 moves the walker 1 unit.
			Vector3 toDestination = (_currentDestination - transform.position).normalized;
			toDestination *= _instantiateDistance;
			transform.position += toDestination;
			currentPosition = transform.position;
			currentPosition.y = 0;
			
			if(TryCreateFlameWallSection())
			{
				StartCoroutine(BeginInstantiationCooldown());
				wallSectionInstantiated = true;
			}
		}
	}
	IEnumerator BeginInstantiationCooldown()
	{
		_instantiationCooldownOn = true;
		yield return new WaitForSeconds(_delayBetweenInstantiations);
		if (this==null)
			yield break;
		_instantiationCooldownOn = false;
	}
	void DestroySelf()
	{
		Destroy(gameObject);
	}
	bool CheckGround()
	{
		Vector3 startRaycastPoint = transform.position;
		// The ray starts 1 unit above the walker and reaches 10 units down, so it finds ground
		// from 1 above to 9 below.
		startRaycastPoint.y +=1;

		if(Physics.Raycast(startRaycastPoint, Vector3.down, out _hit, 10, 133120))
			return true;
		return false;
	}
	bool TryCreateFlameWallSection()
	{
		if(CheckGround())
		{
			_wallSection = (GameObject)Instantiate(_firewallSectionPrefab, transform.position, Quaternion.identity);
			_wallSection.transform.position = _hit.point;

			GameObject hitGO = _hit.collider.gameObject;
			// Sections on this layer are parented to the hit object, so they move with it.
			if(hitGO.layer == (int)GameLayer.AbandonedProp)
			{
				_wallSection.transform.parent = hitGO.transform;
			}
			
			_firewallSection = _wallSection.GetComponent<FireWallSection>();
			_firewallSection.DataPackFirewall = _dataPackFirewall;
			_firewallSection.Initialize();
			
			_spellControlFireWall.AddToFireWallSectionCollection(_wallSection);
			
			++_wallSectionCount;
			if(_wallSectionCount >= _numFireWallSections)
				DestroySelf();
			return true;
		}
		return false;
	}
	public void FinishFireWall(Vector3 finalDestination)
	{
		// Appends a final Immediate-mode destination; the walker stays until the cap or
		// FinishFireWall() ends it.
		_destinationList.Add(finalDestination);
	}
	public void FinishFireWall()
	{
		DestroySelf();
	}
	public void AddDestination(Vector3 destination)
	{
		_destinationList.Add(destination);
	}
}
