/*
 * Shows one selectable item in a list. A click passes its Item to GuiActivateDeactivate and turns
 * a New item into Seen. An overlay sprite is tinted by item state, using colours read from an
 * assigned IconController.
 */
using UnityEngine;

public class ButtonPossibleItem: MonoBehaviour 
{
	[SerializeField] private GuiActivateDeactivate guiActivateDeactivate;
	[SerializeField] private UISprite _itemIcon;
	[SerializeField] private UISprite _newEquippedIcon;
	
	/// <summary>
	/// Assigned through the IconController setter; every Set...Effect method reads its colour from
	/// it, so it must be set before any of them run.
	/// </summary>
	private IconController _iconController;
	private Item _item;
	
	public IconController IconController
	{
		set
		{
			_iconController = value;
		}
	}
	
	public UISprite ItemIcon
	{
		get
		{
			return _itemIcon;
		}
	}
	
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
	
	void OnClick()
	{
		guiActivateDeactivate.PossibleItemClicked(_item);
		CheckForNewnessAndAdjust();
	}
	
	private void CheckForNewnessAndAdjust()
	{
		if (_item.NewNess == ItemNewness.New)
		{
			_item.NewNess = ItemNewness.Seen;
			SetSeenEffect();
		}
	}
	
	public void SetNewEffect()
	{
		_newEquippedIcon.color = _iconController.ItemNewColor;
	}
	
	public void SetSeenEffect()
	{
		_newEquippedIcon.color = _iconController.ItemSeenColor;
	}
	
	public void SetJustSoldEffect()
	{
		_newEquippedIcon.color = _iconController.ItemJustSoldColor;
	}
	
	public void SetEquippedEffect()
	{
		_newEquippedIcon.color = _iconController.ItemEquippedColor;
	}
	
	public void SetLockedEffect()
	{
		// Locked items use the same colour as seen items.
		_newEquippedIcon.color = _iconController.ItemSeenColor;
	}
	
	
	
}
