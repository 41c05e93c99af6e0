using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Popup controller.
/// - created when monster object received damage 
/// - manages a queue of PoupDamageHeals
/// - child of monster object
/// - unity updates own its timeTicker to suit popups release at _timePerPopupRelease interval
/// - contract:
///   - created with a popupDamage amount that should occur in time simultaneously with when sound effect and glowing red occurs
///   - does NOT release popup damage until time at interval
/// - edge case:
///   - if Character hits monster when a released popup is still generating on screen - i.e. does not contribute to damage
///     an explicit set of observers is released. The limitation is lack of dynamic binding of the explicit interface
///     IGeneratePopups and the abbreviated IGenHealthBar interface used within PopupDamageHeal object
/// </summary>  
public class PopupController : MonoBehaviour {

/// <summary>
/// The popup damage heal prefab.
/// - ASSIGNABLE PROPERTY
/// - DEFAULT (IN UNITY INJECTION) IS PopupDamageHeal
/// Injected. 
/// </summary>
private GameObject _popupDamageHealPrefab;
/// <summary>
/// This must be set before the first popup is created, because every Create method instantiates it.
/// </summary>
public GameObject PopupDamageHealPrefab{	// set with game object when created by buildPopups.cs
	set { _popupDamageHealPrefab=value;} 
}

// FIELDS
private PopupDamageHeal _currentPopupDamageHeal;	// monster object can have more than two of these contributing at same time
private PopupDamageHeal _currentPopupGold;	// monster object can only create one of these into a popup
private PopupDamageHeal _currentPopupItem;	// monster object can only create one of these into a popup
/// <summary>
/// One ticker is shared by all three popups. Any release resets it, which also delays the release
/// of the other two.
/// </summary>
private float _timeTicker;	// used to determine when to hand a current PopupDamageHeal to the popup queue 
private float _currentDamage;	// added to the current popup
private float _currentHeal;	// added to the current popup	
private int _currentGold;	// added to the current popup	
private Transform _runTimeGUIParentTrans; // As defined in the hierarchy
private Vector3 _popupScale; // As defined in the hierarchy
private float _popupDistanceUp;	// Zoom up distance
private float _popupFadeTime;	// time to zoom across the beginning part of the popup
private Camera _mainCam;
private Camera _guiCam;
private IGeneratePopups _iGeneratePopups;
///<summary>
/// - This just a label. This time turns into an animation setting. IF changed PopupDamageHeal.cs _LabelTimeScaled must be changed as well
/// </summary>
[SerializeField]
private float _timePerPopupRelease=1.0f;	// amount of time each popup GUIText remains on screen before being release
/// <summary>
/// Released popups are kept here so CurrentPopupsNoPositionBinding can unbind them later.
/// </summary>
private List<PopupDamageHeal> _releasedPopupList= new List<PopupDamageHeal>();

//-----------
// INJECTION
//-----------
/// <summary>
/// Sets the popup distance up.
/// - INJECTION SETTER
/// </summary>
public float PopupDistanceUp{
	set { _popupDistanceUp=value;}
}

/// <summary>
/// Sets the popup fade time.
/// - INJECTION SETTER
/// </summary>
public float PopupFadeTime{
	set { _popupFadeTime=value;}
}

/// <summary>
/// Sets the main cam.
/// - INJECTION SETTER
/// </summary>
public Camera MainCam{
	set { _mainCam=value;}
}

/// <summary>
/// Sets the GUI cam.
/// - INJECTION SETTER
/// </summary>
public Camera GuiCam{
	set { _guiCam=value;}
}

/// <summary>
/// Sets the generate new popups interface.
/// - INJECTION SETTER
/// </summary>
public IGeneratePopups IGeneratePopups{
	set { _iGeneratePopups=value;}
}

/// <summary>
/// Sets the popup scale.
/// - INJECTION SETTER
/// </summary>
public Vector3 PopupScale{
	set { _popupScale=value;}
}

/// <summary>
/// Sets the run time GU iA rent trans.
/// - INJECTION SETTER
/// </summary>
public Transform RunTimeGUIParentTrans{
	set { _runTimeGUIParentTrans=value;}
}

//------------------
// DAMAGE STATS API
//------------------
public void AddDamage(float damage)	
{
	// This only accumulates; the number shows at the next HandlePopups, from Update or an
	// Initialize call.
	_currentDamage+=damage;
}

public void InitializeDamage(float damage)
{
	AddDamage(damage);
	HandlePopups();
}

public void InitializeHeal(float healAmount)
{
	AddHeal(healAmount);
	HandlePopups();
}

public void AddHeal(float healAmount)
{
	_currentHeal+=healAmount;
}

public void InitializeGold(int goldAmount)
{
	AddGold(goldAmount);
	HandlePopups();
}

public void AddGold(int goldAmount)
{
	_currentGold+=goldAmount;
}

public void InitializeItem(Item item)
{
	// The item popup is made at once and releases any gold or item popup still pending.
	CreateNewPopupItem(item);
}

// UNITY MONO BEHAVIOUR

/// <summary>
/// Update this instance.
/// - Since game object is created at same time as mesh damage occurs this defers popup creation and release
/// </summary>
void Update(){
	// The ticker advances before handling, so release and self-destruction are judged on this
	// frame's time.
	_timeTicker+=Time.deltaTime;
	HandlePopups();
}
	
/// <summary>
/// Handles the popups.
/// </summary>
private void HandlePopups(){
	// The net amount is damage minus heal. For example, 30 damage and 10 heal show 20 in red; 5
	// damage and 12 heal show -7 in green.
	float totalDamageHeal =_currentDamage-_currentHeal;			
	// Both values are tested, so damage and heal that cancel to 0 still keep a red popup showing
	// 0.
	if (_currentDamage!=0||_currentHeal!=0)
	{
		if (_currentPopupDamageHeal==null)
		{
			CreateNewPopupDamageHeal(totalDamageHeal);
		}
		// The shown number follows the running total until release.
		_currentPopupDamageHeal.SetNumberDamageHeal(totalDamageHeal);
		if (totalDamageHeal>=0)
		{
			_currentPopupDamageHeal.SetColor(Color.red);	// Damage is red
		}
		else
		{
			_currentPopupDamageHeal.SetColor(Color.green);	// Heal is green
		}
		// Release comes only after _timePerPopupRelease has passed since the last release. The
		// totals are then zeroed.
		if(_timeTicker>_timePerPopupRelease)
		{
			ReleasePopupDamageHeal();
		}
	}
	// Only a positive gold total makes a popup; zero or negative totals are not shown.
	if (_currentGold>0)
	{
		if (_currentPopupGold==null)
		{
			CreateNewPopupGold(_currentGold);
		}
		_currentPopupGold.SetNumberGold(_currentGold);
		_currentPopupGold.SetColor(Color.white);
		if(_timeTicker>_timePerPopupRelease)
		{
			ReleasePopupGold();
		}
	}
	if (_currentPopupItem!=null)
	{
		if(_timeTicker>_timePerPopupRelease)
		{
			ReleasePopupItem();
		}
	}	
	/*	EDGE CASE: Kamikaze hits an enemy with out actually contacting it.
	 	Generates PopupItem. The PopupItem goes through _timePerPopupRelease 
	 		and goes to _releasedPopupList where it destroys itself after
	 		_timePerPopupRelease. Then.. After _timePerPopupRelease is up
	 		the game object continues to spawn a released PopupIte object. 
	 	SOLUTION:
	 		Conditional attempts to destroy when there are no popups THAT HAVE
	 			CONTRIBUTED popups to the damage/heal/gold - i.e. all null
	 */
	if (_currentDamage==0
		&&_currentHeal==0
		&&_currentGold==0
		&&_currentPopupItem==null
		&&_timeTicker>_timePerPopupRelease)	
	{
		// This runs only when nothing is pending and a full interval has passed. Because each
		// release resets the ticker, the object lives at least one interval after its last
		// release.
		Destroy (gameObject);
	}	
}

/// <summary>
/// Releases gold popup damage heal.
/// - Triggered by manager
/// </summary>
private void ReleasePopupGold()
{
	if(_currentPopupGold!=null)
	{
		_currentPopupGold.Release();	// PopupDamageHeal must destroy itself and this releases itself from monster object
		_releasedPopupList.Add(_currentPopupGold);
		_currentPopupGold=null;	// release this back to the monster object
		// Resetting the ticker starts a new interval for every popup type.
		_timeTicker=0;
		_currentGold=0;
	}
}

/// <summary>
/// Releases item popup damage heal.
/// - Triggered by manager
/// </summary>
private void ReleasePopupItem()
{
	if(_currentPopupItem!=null)
	{
		_currentPopupItem.Release();	// PopupDamageHeal must destroy itself and this releases itself from monster object
		_releasedPopupList.Add(_currentPopupItem);
		_currentPopupItem=null;	// release this back to the monster object
		_timeTicker=0;
	}
}

/// <summary>
/// Releases popup damage heal.
/// - Triggered by manager
/// </summary>
private void ReleasePopupDamageHeal()
{
	if (_currentPopupDamageHeal!=null)
	{
		_currentPopupDamageHeal.Release();	// PopupDamageHeal must destroy itself and this releases itself from monster object
		_releasedPopupList.Add(_currentPopupDamageHeal);
		_currentPopupDamageHeal=null;	// release this back to the monster object
		_timeTicker=0;
		_currentDamage=0;
		_currentHeal=0;
	}
}

/// <summary>
/// Creates the new popup item.
/// - instantiates an item prefab and places it in the GUI with a possible floating effect
/// </summary>
/// <param name="item">Item.</param>
private void CreateNewPopupItem(Item item)
{
	// Gold is released before the item popup, which also zeroes _currentGold, so a gold popup and
	// an item popup are never current together.
	ReleasePopupGold();
	ReleasePopupItem();
	
	// The popup is spawned at the origin with the prefab's rotation; parent and scale are set
	// after.
	GameObject newPopup = Instantiate(_popupDamageHealPrefab, Vector3.zero, _popupDamageHealPrefab.transform.rotation) as GameObject;
	_currentPopupItem = newPopup.GetComponent<PopupDamageHeal>();
	_currentPopupItem.transform.parent=_runTimeGUIParentTrans;
	_currentPopupItem.transform.localScale=_popupScale;	// Initialize some from the object hierarchy
	_currentPopupItem.InitializeItemPopup(item, _popupDistanceUp, _popupFadeTime, _mainCam, _guiCam, _iGeneratePopups);
}

/// <summary>
/// Creates the new popup gold.
/// </summary>
/// <param name="gold">Gold.</param>
private void CreateNewPopupGold(int gold)
{
	// A pending item popup is released before gold takes its place.
	ReleasePopupItem();
	
	GameObject newPopup = Instantiate(_popupDamageHealPrefab, Vector3.zero, _popupDamageHealPrefab.transform.rotation) as GameObject;
	_currentPopupGold = newPopup.GetComponent<PopupDamageHeal>();
	_currentPopupGold.transform.parent=_runTimeGUIParentTrans;
	_currentPopupGold.transform.localScale=_popupScale;	// Initialize some from the object hierarchy
	_currentPopupGold.InitializeGoldPopup(_currentGold, _popupDistanceUp, _popupFadeTime, _mainCam, _guiCam, _iGeneratePopups);
}

/// <summary>
/// Creates the new popup damage heal.
/// - Creates a new popup and
///   - attaches it to monster parent object and GUI cameras
///   - scales 
///   - sets the amount of mesh damage/heal and initializes moving up animation
/// </summary>
private void CreateNewPopupDamageHeal(float totalDamageHeal)
{
	GameObject newPopup = Instantiate(_popupDamageHealPrefab, Vector3.zero, _popupDamageHealPrefab.transform.rotation) as GameObject;
	_currentPopupDamageHeal = newPopup.GetComponent<PopupDamageHeal>();
	_currentPopupDamageHeal.transform.parent=_runTimeGUIParentTrans;
	_currentPopupDamageHeal.transform.localScale=_popupScale;	// Initialize some from the object hierarchy
	_currentPopupDamageHeal.InitializeDamagePopup(totalDamageHeal,_popupDistanceUp, _popupFadeTime,_mainCam,_guiCam, _iGeneratePopups);
}
	
/// <summary>
/// - necessary as dynamically coupling and decoupling interfaces IGeneratePopup to BuildPopup, MonoBase to MeshDamage, ActorBase to HealthBar, etc, through Unity doesn't not work!
/// - work around explicitly unhooking from IGeneratePopup AND PopupDamageHeal PositionBoundToGenerator is set to false
/// - UNPLANNED BUT NECESSARY
/// - otherwise because IGeneratePopup is set null which is explicitly "coupled" to Monobase via
///   MonoBase.AwakeFromSerialization() and thus all the popups that rely on PositionBoundToGenerator are broken
///   and continue to sweep up a sceen after the MonoBase object has been destroyed but before the learger GUICoordinator
///   object has been destroyed
/// - requires an IEnumerator and coroutine to avoid this popups being released after they have been allocated to
///   the popups list which is the same frame fter CurrentPopupsNoPositionBinding should really methods should really be called
/// </summary>
public void CurrentPopupsNoPositionBinding(){
	StartCoroutine(CurrentPopupsNoPositionBindingCR());
}

/// <summary>
/// Currents the popups no position binding CR.
/// </summary>
/// <returns>The current popups no position binding CR.</returns>
IEnumerator CurrentPopupsNoPositionBindingCR(){
	// Waiting one frame lets popups released this frame reach _releasedPopupList first.
	yield return null;
	// The controller may have been destroyed during that frame.
	if (this == null){
		yield break;
	}
	/*EDGE CASE: Kamikaze hits an enemy with out actually contacting it.
	 			 Generates PopupItem so the coordinator coupling must 
	 			 be removed or the PopupItem object will freeze
	 */
	foreach (PopupDamageHeal popup in _releasedPopupList){
		popup.PositionBoundToGenerator=false;	
	}
	// Each current popup is unbound before its release, so it goes on without following its
	// generator.
	if (_currentPopupDamageHeal!=null)
	{
		_currentPopupDamageHeal.PositionBoundToGenerator=false;
		ReleasePopupDamageHeal();
	}
	if (_currentPopupGold!=null)
	{
		_currentPopupGold.PositionBoundToGenerator=false;
		ReleasePopupGold();
	}
	if (_currentPopupItem!=null)
	{
		_currentPopupItem.PositionBoundToGenerator=false;
		ReleasePopupItem();
	}

}
}
