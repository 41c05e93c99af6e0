/*
 * Shows the level's gold count and a grid of picked-up item buttons, both seeded in Start from
 * ItemHandler's level items and gold. A local list holds the items seeded at Start plus each one
 * added through AddToLevelItems. Hiding and then showing the grid rebuilds the buttons from that
 * list. While the grid is hidden, UpdateLevelItems does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ItemsMoneyGUIController : InGameItemButtonGridMaker {
	[SerializeField]
	UILabel _labelGoldLevel;

	ItemHandler _itemHandler;

	bool _itemGridVisible = true;

	List<Item> _userVisibleItemsList = new List<Item>();

	public void UpdateLevelGold(int goldPickedUp)
	{
		_labelGoldLevel.text = goldPickedUp.ToString();
	}

	/// <summary>
	/// Awake runs before Start, so the handler is set by the time Start reads its items and gold.
	/// </summary>
	void Awake()
	{
		if (_itemHandler==null)
		{
			_itemHandler = ItemHandler.Instance;
		}
	}

	void Start()
	{
		_userVisibleItemsList.AddRange(_itemHandler.LevelItems);

		UpdateLevelItems(_itemHandler.LevelItems);
		UpdateLevelGold(_itemHandler.LevelGold);
	}

	public void SetActiveItemsGrid(bool active)
	{
		NGUITools.SetActive(_gridItemIcons.gameObject, active);
		_itemGridVisible = active;
		UpdateLevelItems(_userVisibleItemsList.ToArray());
	}

	public void UpdateLevelItems(Item[] levelItemsArr)
	{
		if (_itemGridVisible)
			SetupItemsPickedUpButtons(levelItemsArr, false);
	}

	public void AddToLevelItems(Item item)
	{
		_userVisibleItemsList.Add(item);
		if (_itemGridVisible)
		{
			Item[] visibleItemsArr = new Item[_userVisibleItemsList.Count];
			_userVisibleItemsList.CopyTo(visibleItemsArr);
			SetupItemsPickedUpButtons(visibleItemsArr, false);
		}
	}
}
