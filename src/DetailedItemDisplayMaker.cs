/*
 * Creates one detailed item display from a prefab under a chosen parent on the first call and
 * caches it, so later calls only reactivate that same instance.
 */
using UnityEngine;

public class DetailedItemDisplayMaker : MonoBehaviour {

	protected DetailedItemDisplay _detailedItemDisplay;

	[SerializeField]
	private Transform _detailedItemDisplayGroupParent;
	[SerializeField]
	private GameObject _detailedItemDisplayGroupPrefab;

	#region Public Methods

	public virtual DetailedItemDisplay CreateActivateDetailedItemDisplayGroup(){
		if(_detailedItemDisplay == null){
			// The display is spawned at the parent's world position with the prefab's own
			// rotation, then reparented, rescaled and placed locally below.
			_detailedItemDisplay = (Instantiate(_detailedItemDisplayGroupPrefab, 
				_detailedItemDisplayGroupParent.position,
				_detailedItemDisplayGroupPrefab.transform.rotation) as GameObject).GetComponent<DetailedItemDisplay>();
			
			_detailedItemDisplay.transform.parent = _detailedItemDisplayGroupParent;
			_detailedItemDisplay.transform.localScale = Vector3.one;
			_detailedItemDisplay.transform.localPosition = new Vector3(0,0,-50);
		
			// Makers that are not GUIActivateDeactivateInGame drop the UIPanel; in-game makers
			// keep it and sit at z -150 instead of -50.
			if(this as GUIActivateDeactivateInGame == null){	
				UIPanel panel = _detailedItemDisplay.gameObject.GetComponent<UIPanel>();
				if(panel != null) Destroy(panel); // game wants depth, menu doesn't. 
			}else{
				_detailedItemDisplay.transform.localPosition = new Vector3(0,0,-150);
			}
		// otherwise already exists
		}else{
			NGUITools.SetActive(_detailedItemDisplay.gameObject,true);	
		}
		
		return _detailedItemDisplay;
	}

	#endregion
}
