using UnityEngine;

/// <summary>
/// Pickupable generic.
/// - contributor to game object PopupPickupablePrefab as part of ItemHandler collection of Item PickupablePrefabs
/// - governed by ItemHandler
/// - manages a Character's pickup ability with parameters Gold, Item and PowerLevel
/// </summary>
public class PickupableGeneric : MonoBehaviour
{
	// PRIVATE FIELDS
	// required
	[SerializeField] // type of pickup
	private PickupableType _pickupableType;
	[SerializeField]	// amount of gold handed over on pickup
	private int _goldAmount;
	[SerializeField]	// item handed over on pickup
	private Item _item;
	
	// setup on instantiation
	private ItemHandler _itemHandler;	// handles ItemPickupables and levelToKeep (how many power levels above char power level will ItemPickupable offer item mods for)
	/// <summary>
	/// An item is taken only by an actor whose PowerLevel is at least this value.
	/// </summary>
	private int _levelToKeep;	// how many char power levels above item will ItemPickupable allow? 

	// pickup individual sound and delegates
	private SoundsController _soundsController;
	private ItemMoneyPickupController _itemMoneyPickupController;
	
	// for stop/resume upon inventoryMenu
	private ICanPickupGold _iCanPickupGold;
	private ICanPickupItems _iCanPickupItems;
	
	// flag to make sure this thing doesn't get picked up twice
	private bool _pickedUp;
	
	[SerializeField]	// various white, green, pink glowing particle effect components
	private EffectItem _effectPickupable;
	[SerializeField]	// instantiate this upon contact, use HUD in parent object
	private GameObject _zoomToHudEffect;
	
	public PickupableType PickupableType
	{
		set {_pickupableType=value;}
	}
	
	public Item Item
	{
		set {_item=value;}
	}
	
	public int GoldAmount
	{
		set {_goldAmount=value;}
	}
	
	public ItemHandler ItemHandler
	{
		set{_itemHandler=value;}
	}
	
	public int LevelToKeep
	{
		set{_levelToKeep=value;}
	}
	
	//--------------------
	// MONO BEHAVIOR METHODS
	//--------------------
	void Awake()
	{
		if (_itemHandler==null)
		{
			_itemHandler=global::ItemHandler.Instance;
		}
		if (_soundsController==null)
		{
			_soundsController=SoundsController.Instance;
		}
		if (_itemMoneyPickupController==null)
		{
			_itemMoneyPickupController=ItemMoneyPickupController.Instance;
		}
	}
	
	/// <summary>
	/// Raises the trigger enter event.
	/// - adding pickedup item to Character.CharacterItems (gold or Item)
	/// </summary>
	/// <param name='collider'>
	/// Collider.
	/// </param>
	public void OnTriggerEnter(Collider collider)
    {
		ColliderInfo colliderInfo=new ColliderInfo(collider);
		if (colliderInfo.Actor!=null)
		{
			switch (_pickupableType)
			{
			case global::PickupableType.Gold:	// GOLD
				/*	ATTEMPT GETTING ACTOR.iCANPICKUPGOLD	*/
				ICanPickupGold iCanPickupGold=colliderInfo.Actor as ICanPickupGold;
				if (iCanPickupGold==null)
				{
					return;
				}
				if (base.gameObject==null)
				{
					return;
				}
				if (_pickedUp)
				{
					return;
				}
				// The flag is set before anything else, so a second trigger in the same step
				// returns early.
				_pickedUp=true;
				// The pickup leaves the handler's collection at contact, but the gold is handed
				// over only later, in GetPickedUpThenDestroy.
				_itemHandler.RemovePickupableFromCollection(this);	
				// The picker is kept for the animation event that hands the gold over.
				_iCanPickupGold=iCanPickupGold;
				
				_itemMoneyPickupController.PickupGold(base.gameObject);	// to raise events
				GameObject effectPickedup=Instantiate(_zoomToHudEffect, _effectPickupable.transform.position,Quaternion.identity) as GameObject; // effect to zoom to gold hud
				// Parenting the zoom effect here means DestroySelf removes it along with the
				// pickup.
				effectPickedup.transform.parent=base.transform; 	// needs animation parent object
				_effectPickupable.DestroySelf();	// current effect
				// _effectPickupable now refers to the zoom effect, which DestroySelf destroys
				// later.
				_effectPickupable=effectPickedup.GetComponent<EffectItem>(); // replace with adjusted effect to zoom pickedupt item effect
				base.collider.enabled=false;	// to prevent multiple pickups BEFORE getting destroyed or whatever
				_soundsController.CreateSoundGoldPickUp(transform.position);
				break;
			case global::PickupableType.Item:	// ITEM
				ICanPickupItems iCanPickupItems=colliderInfo.Actor as ICanPickupItems;
				// A weaker actor leaves the item lying. _pickedUp stays false, so a later contact
				// can still take it.
				if (iCanPickupItems==null||iCanPickupItems.PowerLevel<_levelToKeep)
				{
					return;
				}
				if (_pickedUp)
				{
					return;
				}	
				_pickedUp=true;
				_itemHandler.RemovePickupableFromCollection(this);
				_iCanPickupItems=iCanPickupItems;

				_itemMoneyPickupController.PickupItem(base.gameObject);	// to raise events
				GameObject effectPickedupItem=Instantiate(_zoomToHudEffect, _effectPickupable.transform.position,Quaternion.identity) as GameObject; // effect to zoom to item hud
				effectPickedupItem.transform.parent=base.transform; // needs animation parent object
				_effectPickupable.DestroySelf();	// current effect
				_effectPickupable=effectPickedupItem.GetComponent<EffectItem>();
				base.collider.enabled=false;	// to prevent multiple pickups BEFORE getting destroyed or whatever
				_soundsController.CreateSoundItemPickUp(transform.position);
				break;
			}
		}
		else
		{
			// A non-actor on the AbandonedProp layer carries the pickup along with it.
			if (collider.gameObject.layer==(int)GameLayer.AbandonedProp)
			{
				transform.parent=collider.gameObject.transform;
			}
		}
    }
	
	/// <summary>
	/// Gets the picked up.
	/// - INVOKED BY ANIMATION EVENT ANIMATION "PICKUP" IN EFFECT PREFABS ASSIGNED TO _EffectPickupable
	/// </summary>
	public void GetPickedUpThenDestroy()
	{
		switch (_pickupableType)
		{
		case global::PickupableType.Gold:
			if (_iCanPickupGold!=null)
			{
				// With no picker recorded, nothing is handed over, but the pickup is still
				// destroyed.
				_iCanPickupGold.PickUpGold(_goldAmount);
			}
			break;
		case global::PickupableType.Item:	// set up picked up item here!!
			if (_iCanPickupItems!=null)
			{
				// The item goes out together with _levelToKeep.
				PickedUpItem pickedupItem=new PickedUpItem(_item, _levelToKeep);
				_iCanPickupItems.PickUpItem(pickedupItem);
			}
			break;
		}
		DestroySelf();
	}
	
	/// <summary>
	/// Destroies the self.
	/// - Destroys game object PopupPickupablePrefab
	/// - effects are children of PopupPickupablePrefab so they get destroyed as well
	/// </summary>
	public void DestroySelf()
	{	
		_effectPickupable.DestroySelf(); // this baby actually destroys itself too
		Destroy(gameObject);	// this is game object PopupPickupablePrefab
		
	}
}
