using UnityEngine;
using System.Collections.Generic;



/// <summary>
/// Base for the screens that list picked-up items. Each distinct item gets one icon with a count
/// label, up to _maxIconsToShow distinct items.
/// </summary>
public class InGameItemButtonGridMaker : MonoBehaviour
{
	
	[SerializeField]
	protected UIGrid _gridItemIcons;
	
	protected IconController _iconController;
	
	[SerializeField]
	Vector3 _iconScale = new Vector3(.3f, .3f, 1f);
	
	[SerializeField]
	Vector3 _iconButtonBoxColSize = new Vector3(50f, 50f, 1f);
	
	[SerializeField]
	int _maxIconsToShow = 14;
	
	[SerializeField]
	int _iconDepth = 20;
	
	[SerializeField]
	Vector3 _iconNumOffset = new Vector3(20f, -20f, 0f);
	
	Dictionary<Item, UILabel> _itemButtonNumLabelDic = new Dictionary<Item, UILabel>();
	/// <summary>
	/// This is never cleared. Each entry is reset to 1 when its item gets a new icon, so counts
	/// only cover the current call.
	/// </summary>
	Dictionary<Item, int> _itemNumDic = new Dictionary<Item, int>();
	
	//this spawns the buttons that display potions or spawned items in both the level complete screen and the death screen
	protected void SetupItemsPickedUpButtons(Item[] levelItemsArr)
	{
		// Defaults to including a clickable button on each icon.
		SetupItemsPickedUpButtons(levelItemsArr, true);
	}
		
	protected void SetupItemsPickedUpButtons(Item[] levelItemsArr, bool includeButtons)
	{
		UISprite uiSprite;
		GameObject levelItemParentGO, uiSpriteParentGO, itemButtonGO;
		BoxCollider itemBoxCollider;
		ButtonLevelCompleteItemIcon itemButton = null;
		
		// Looked up once and cached. The labels below take their font and scale from it.
		if(_iconController == null)
		{_iconController = FindObjectOfType(typeof(IconController)) as IconController;}
		
		UILabel quantityLabel;
		Item item;
		
		// The children are gathered first because reparenting or destroying them while iterating
		// the transform would change the collection mid-loop.
		List<Transform> childrenList = new List<Transform>();
		
		//this is where we populate the childrenList with the children
		//of this.transform so we may need to destroy them later
		foreach(Transform child in _gridItemIcons.transform)
		{
			childrenList.Add(child);
		}
		
		for(int j = 0; j < childrenList.Count; j++)
		{
			// Destroy only takes effect later in the frame. Unparenting now keeps the old icons
			// out of the Reposition below.
			childrenList[j].parent = null;
			Destroy(childrenList[j].gameObject);
		}
		
		_itemButtonNumLabelDic.Clear();
		
		for(int i = 0; i < levelItemsArr.Length; i++)
		{
			item = levelItemsArr[i];
						
			//if the dictionary already contains this item, just update the label
			//the itemButtonNumLabelDic contains items that aren't duplicated: only 1 button per item
			if(_itemButtonNumLabelDic.ContainsKey(item))
			{
				_itemNumDic[item]++;
				_itemButtonNumLabelDic[item].text = _itemNumDic[item].ToString("0");
			}
			//if the dictionary doesn't contain the item (and the icons are not all shown) then we need to instantiate the whole shebacle of stuff
			else if(_itemButtonNumLabelDic.Count < _maxIconsToShow)
			{
				levelItemParentGO = new GameObject(item.OrderForShopHero + "LevelItemParent");
				levelItemParentGO.layer = 10;
				levelItemParentGO.transform.parent = _gridItemIcons.transform;
				levelItemParentGO.transform.localScale = Vector3.one;
				
				uiSpriteParentGO = new GameObject("SpriteParentGO");
				uiSpriteParentGO.layer = 10;
				uiSpriteParentGO.transform.parent = levelItemParentGO.transform;
				uiSpriteParentGO.transform.localScale = _iconScale;
				
				uiSprite = new GameObject("LevelItemSpriteGO")
				{
					layer = 10,
					transform = {parent = uiSpriteParentGO.transform,
						localPosition = new Vector3(0f, 0f, -30f),
						localScale = Vector3.one
					}
				}.AddComponent<UISprite>();
				
				uiSprite.atlas = item.UISprite.atlas;
				uiSprite.spriteName = item.UISprite.spriteName;
				uiSprite.depth = _iconDepth;
				uiSprite.MakePixelPerfect();
				
				if(includeButtons)
				{
					itemButtonGO = new GameObject("LevelItemButtonGO");
					itemButtonGO.layer = 10;
					itemButtonGO.transform.parent = levelItemParentGO.transform;
					itemButtonGO.transform.localPosition = Vector3.zero;
					itemButtonGO.transform.localScale = Vector3.one;
					
					itemBoxCollider = itemButtonGO.AddComponent<BoxCollider>();
					itemBoxCollider.isTrigger = true;
					itemBoxCollider.size = _iconButtonBoxColSize;
					// Same z offset as the sprite, so the collider covers the icon it belongs to.
					itemBoxCollider.center = new Vector3(0f, 0f, -30f);
					
					itemButton = itemButtonGO.AddComponent<ButtonLevelCompleteItemIcon>();
					itemButton.Item = item;
				}
				
				quantityLabel = new GameObject("LevelItemNumberLabel")
				{
					layer = 10,
					transform = {parent = levelItemParentGO.transform, 
						localScale = _iconController.CommonFontSizeSmall,
						localPosition = _iconNumOffset
					}
				}.AddComponent<UILabel>();
				
				quantityLabel.font = _iconController.Font;
				quantityLabel.depth = _iconDepth;
				
				if(includeButtons)
				{
					// The mode comes from the concrete screen type. If several checks match, the
					// last one wins. If none match, the button keeps whatever mode it started
					// with.
					if(this as LevelCompleteGUIController != null)
					{
						itemButton.InGameItemDisplayMode = InGameItemDisplayMode.LevelComplete;
					}
					
					if(this as OnDeathGUIController != null)
					{
						itemButton.InGameItemDisplayMode = InGameItemDisplayMode.Death;
					}
					
					if(this as EndlessModeLevelCompleteGUI != null)
					{
						itemButton.InGameItemDisplayMode = InGameItemDisplayMode.EndlessLevelRespite;
					}
				}
		
				_itemButtonNumLabelDic[item] = quantityLabel;
				_itemNumDic[item] = 1;
			}
		}		
		
		// Lays out the icons just created. The old ones are already unparented above.
		_gridItemIcons.Reposition();
		
		//Make sure the level complete font icons are in front of any item skeleton icons etc. - dirty, yes I know
		Vector3 newPos = _gridItemIcons.transform.localPosition;
		newPos.z -= 10;
		_gridItemIcons.transform.localPosition = newPos;

	}
	
	
	
	public void SetActiveGridIcons(bool active)
	{
		NGUITools.SetActive(_gridItemIcons.gameObject, active);
		NGUITools.SetActiveChildren(_gridItemIcons.gameObject, active);
	}
	
}
