/*
 * Builds a grid of buttons for the items picked up in the level, once at Start, from ItemHandler's
 * level item list.
 */
using UnityEngine;

public class EndlessModeLevelCompleteGUI : InGameItemButtonGridMaker 
{
	#region MONO_BEHAVIOUR
	void Start()
	{
		if( _itemHandler == null )
		{
			_itemHandler = ItemHandler.Instance;
		}
		SetupItemsPickedUpButtons( _itemHandler.LevelItems );
	}
	#endregion
	
	#region PRIVATE_VARIABLES
	private ItemHandler _itemHandler = null;
	#endregion
}
