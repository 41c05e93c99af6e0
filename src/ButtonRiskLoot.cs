/*
 * Relays a risk-loot click to LevelCompleteGUIController.ButtonRiskLootClicked for handling.
 */
using UnityEngine;

public class ButtonRiskLoot: MonoBehaviour 
{
	[SerializeField] private LevelCompleteGUIController _levelCompleteGUIController;
	
	void OnClick()
	{
		_levelCompleteGUIController.ButtonRiskLootClicked();
	}
	
}
