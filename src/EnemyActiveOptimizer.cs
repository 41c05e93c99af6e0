/*
 * Turns whole enemy groups on and off by their distance from the hero. Start measures each group's
 * direct children once and takes their mean position as the group's center. Update later compares
 * the hero's squared distance to each center against a squared active range. It calls SetActive
 * only when a group's state changes.
 */
using UnityEngine;

// Groups enemy behaviours together based on their proximity
public class EnemyActiveOptimizer : MonoBehaviour {
	public GameObject[] _agroGroups;
	public bool _fogBasedActiveRange = true;
	public float _updateFrequency = 0.3f;
	
	struct AgroGroup{
		public int count;
		public Vector3 averagePosition;
		public float sqrRadius;
		public bool active;
	}
	
	AgroGroup[] _groups;
	Transform _playerObject;
	float _lastUpdate;
	float _startTime;
	/// <summary>
	/// This is a squared range; the default 10000 means 100 units when the range isn't based on
	/// fog.
	/// </summary>
	float _sqrActiveRange=10000f;
	
	void Start () {
		// calculate our active range based on the fog amount
		if(_fogBasedActiveRange)
		{
			// A fog end distance of 50 gives 60, which is squared to 3600.
			_sqrActiveRange = RenderSettings.fogEndDistance * 1.2f; // *1.2f to account for the size of the grouped enemy collider
			_sqrActiveRange *= _sqrActiveRange;
		}	
		
		// measure the groups
		if(_agroGroups != null && _agroGroups.Length > 0)
		{
			_groups = new AgroGroup[_agroGroups.Length];
			
			for(int i = 0; i < _agroGroups.Length; i++)
			{
				_groups[i].count = 0;
				_groups[i].averagePosition = new Vector3(0,0,0);
				_groups[i].sqrRadius = 0;
				_groups[i].active = true;

				foreach(Transform t in _agroGroups[i].transform)
				{
					_groups[i].averagePosition += t.position;
					_groups[i].count++;
				}
				// The group's center is the mean position of its direct children.
				_groups[i].averagePosition /= _groups[i].count;
				
				// sqrRadius keeps the largest squared distance of any child from the center.
				foreach(Transform t in _agroGroups[i].transform)
				{
					float sqrMag = (t.position - _groups[i].averagePosition).sqrMagnitude;
					if(sqrMag > _groups[i].sqrRadius)
						_groups[i].sqrRadius = sqrMag;
				}
			}
		}
		
		_startTime = Time.time;
	}
	
	void Update () 
	{
		// give time for all scripts to initialize before we start deactivating any of them
		if(Time.time > _startTime + 3f)
		{
			if(Time.time - _lastUpdate > _updateFrequency)
			{
				if( _playerObject == null )
				{
					// The hero transform is fetched on first use and kept.
					_playerObject = HeroControl.Instance.transform;
				}
				
				if(_playerObject != null && _groups != null)
				{
					for(int i = 0; i < _groups.Length; i++)
					{
						float d = Vector3.SqrMagnitude(_playerObject.position - _groups[i].averagePosition);
						if(d > _sqrActiveRange)
						{
							
							Debug.Log( _groups[i] );
							Debug.Log ( "group is " + d + " dist to player and active is " + _sqrActiveRange );
							if(_groups[i].active)
							{
								_groups[i].active = false;
								_agroGroups[i].SetActive(false);
							}
						}
						else
						{	
							if(!_groups[i].active)
							{
								_groups[i].active = true;
								_agroGroups[i].SetActive(true);
							}
						}
					}
				}
				
				_lastUpdate = Time.time;
			}
		}
	}
}
