/*
 * Drives one fire wall: the constructor spawns a creator object at the world origin, links it back
 * to this controller, initializes it with the pack, aims the caster at it and starts a fire wall
 * sound. Destinations and finish calls are forwarded to the creator, sections are registered as
 * they appear, and DestroyFireWall removes sections, creator and sound together.
 */
using UnityEngine;
using System.Collections;

public class SpellControlFireWall
{
	#region private variables
	private GameObject _firewallCreatorGO = null;
	private FireWallCreator _firewallCreator = null;
	private ArrayList _fireWallSectionList = new ArrayList();
	private ICanFirewall _iCanFirewall = null;
	private AudioSource _fireWallSound = null;
	private SoundsController _soundsController = null;
	#endregion

	public SpellControlFireWall(GameObject firewallCreatorPrefab, DataPackFirewall dataPackFirewall)
	{
		_firewallCreatorGO = GameObject.Instantiate(firewallCreatorPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		_firewallCreator = _firewallCreatorGO.GetComponent<FireWallCreator>();
		_firewallCreator.SpellControlFireWall = this;
		_firewallCreator.DataPackFirewall = dataPackFirewall;
		_firewallCreator.Initialize();
		_iCanFirewall = dataPackFirewall.ICanFirewall;
		_iCanFirewall.FireWallLookAtTarget = _firewallCreatorGO;
		
		_soundsController = dataPackFirewall.SoundsController;
		// Peek reads the first queued location without removing it, so the queue stays intact; the
		// entry must be a boxed Vector3 for this cast.
		_fireWallSound = _soundsController.CreateSoundFireWall((Vector3)dataPackFirewall.LocationQueue.Peek());
	}
	
	#region public properties
	public ICanFirewall ICanFirewall
	{
		get{return _iCanFirewall;}
	}
	public GameObject FireWallCreatorGO
	{
		get{return _firewallCreatorGO;}
	}
	#endregion

	public void DestroyFireWall()
	{
		int listCount = _fireWallSectionList.Count;
		FireWallSection fireWallPartTemp;
		for(int i = 0; i < listCount; i++)
		{
			// Entries may be null because the add step stores whatever GetComponent returns, so
			// each is checked before it is destroyed.
			fireWallPartTemp = _fireWallSectionList[i] as FireWallSection;
			if(fireWallPartTemp != null){
				fireWallPartTemp.DestroySelf();
			}
		}
		if(_firewallCreatorGO != null){
			// The creator object is destroyed at once rather than at the end of the frame.
			GameObject.DestroyImmediate(_firewallCreatorGO);
		}
		if(_fireWallSound != null){
			_fireWallSound.Stop();
			GameObject.Destroy(_fireWallSound.gameObject);
		}
	}
	
	public void FireWallCreationOver()
	{
		// The sound stops here only if no section was registered by the end of creation; otherwise
		// it plays until DestroyFireWall.
		if(_fireWallSectionList.Count <= 0 && _fireWallSound != null)
		{
			_fireWallSound.Stop();
			GameObject.Destroy(_fireWallSound.gameObject);
		}
	}
	
	#region public methods
	public void AddToFireWallSectionCollection(GameObject firewallSection)
	{
		_fireWallSectionList.Add(firewallSection.GetComponent<FireWallSection>());
	}
	
	public void AddDestination(Vector3 destination)
	{
		if(_firewallCreator != null){
			_firewallCreator.AddDestination(destination);
		}
	}
	
	public void FinishFireWall(Vector3 currentDestination)
	{
		if(_firewallCreator != null){
			_firewallCreator.FinishFireWall(currentDestination);
		}
	}
	
	public void FinishFireWall()
	{
		if(_firewallCreator != null){
			_firewallCreator.FinishFireWall();
		}
	}
	#endregion
}
