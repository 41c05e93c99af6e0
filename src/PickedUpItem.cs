using UnityEngine;
using System.Collections;

/// <summary>
/// Picked up item.
/// - encapsulates: Item DataModel and NumPowerLevelsUpToKeep
/// - NumPowerLevelsUpToKeep
///   - 0 means all Item PowerLevelMods up to, but not including, Character's PowerLevel is discarded
///   - e.g. Character at PowerLevel 10 picks up an item at PowerLevel 5 which has 0 stickers 4 yellow 6 white. 
///     The item becomes 0 stickers 4 yellow because those powerLevelMods were "crystalized" into the item itself
///     thus leaving the PowerLevelMods array untouched
///   - e.g. NumPowerLevelsUpToKeep is 1. The new item will be the same as before only with the 6 white mods as possible boosts
///     for the character when he reaches powerLevel 2. Make sense?
/// </summary>
public class PickedUpItem
{
	//----------
	// FIELDS
	//----------
	private Item _item;
	private int _levelToKeep;

	// DICTIONARY KEYS
	const string ItemNameKey = "ItemName"; 
	const string ItemSlotKey = "ItemSlot";
	const string LevelToKeepKey = "LevelToKeep";
	
	//----------
	// INIT
	//----------
	public PickedUpItem (Item item, int levelToKeep)
	{
		_item = item;
		_levelToKeep = levelToKeep;
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="PickedUpItem"/> class.
	/// Creates new instance via loading via saveData Hashtable
	/// </summary>
	/// <param name='saveData'>
	/// Save data.
	/// </param>
	/// <param name='itemHandler'>
	/// Item handler.
	/// </param>
	public PickedUpItem(Hashtable saveData, ItemHandler itemHandler)
	{
		Deserialize(saveData, itemHandler);
	}
	
	//------------------
	// PUBLIC PROPERTIES
	//------------------
	public Item Item
	{
		get {return _item;}
	}
	
	public int LevelToKeep
	{
		get {return _levelToKeep;}
	}
	
	//-------------------
	// PUBLIC METHODS
	//-------------------
	/// <summary>
	/// Serialize this instance.
	/// - save data for load game functionality
	/// </summary>
	public Hashtable Serialize()
	{
		Hashtable saveData = new Hashtable();
		
		// The GameObject name is saved and later passed to FindItemByName, so loading depends on
		// that name staying the same.
		saveData[ItemNameKey] = _item.gameObject.name;
		saveData[ItemSlotKey] = ((int)_item.ItemSlot).ToString();
		// Every value is stored as a string; Deserialize casts each to string before parsing, so
		// storing raw ints would throw.
		saveData[LevelToKeepKey] = _levelToKeep.ToString();;
		
		return saveData;
	}
	
	//-------------------
	// PRIVATE METHODS
	//-------------------
	/// <summary>
	/// Deserialize the specified saveData.
	/// </summary>
	/// <param name='saveData'>
	/// Save data.
	/// </param>
	private void Deserialize(Hashtable saveData, ItemHandler itemHandler )
	{
		string itemName = (string) saveData[ItemNameKey];
		// The slot is stored as its integer value in a string, so it is parsed and cast back to
		// the enum.
		ItemSlot itemSlot=(ItemSlot) (int.Parse((string) saveData[ItemSlotKey]));
		_levelToKeep = int.Parse((string) saveData[LevelToKeepKey]);
		
		// Only the name and slot are saved, so the item is looked up again through the handler
		// rather than restored.
		_item = itemHandler.FindItemByName(itemName, itemSlot);
	}
}
