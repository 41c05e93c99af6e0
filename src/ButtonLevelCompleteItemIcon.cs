using UnityEngine;

// An item icon on the level-complete, death or endless-respite screen: a tap shows the item's details
// (in-game mode: no trade buttons; left/right cycle through that screen's items).
public class ButtonLevelCompleteItemIcon : MonoBehaviour
{
	private Item _item;
	private InGameItemDisplayMode _inGameItemDisplayMode;

	public Item Item
	{
		get
		{
			return _item;
		}
		set
		{
			_item = value;
		}
	}

	public InGameItemDisplayMode InGameItemDisplayMode
	{
		get
		{
			return _inGameItemDisplayMode;
		}
		set
		{
			_inGameItemDisplayMode = value;
		}
	}

	/// <summary>
	/// Does nothing when no item was assigned or the in-game GUI controller is absent.
	/// </summary>
	void OnClick()
	{
		if (_item == null)
		{
			return;
		}

		GUIActivateDeactivateInGame guiActivateDeactivateInGame = GUIActivateDeactivateInGame.Instance;
		if (guiActivateDeactivateInGame == null)
		{
			return;
		}

		// The group is activated first, then filled with the item and this screen's mode.
		DetailedItemDisplay detailedItemDisplay = guiActivateDeactivateInGame.CreateActivateDetailedItemDisplayGroup();
		detailedItemDisplay.SetupInGameDisplay(_item, _inGameItemDisplayMode);
	}
}
