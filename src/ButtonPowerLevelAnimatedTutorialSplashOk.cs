/*
 * Reports which animated power-level tutorial splash has finished, passing its inspector-set
 * splashNum to GUIActivateDeactivateInGame.
 */
using UnityEngine;

public class ButtonPowerLevelAnimatedTutorialSplashOk : MonoBehaviour
{
	[SerializeField] private int splashNum;
	[SerializeField] private GUIActivateDeactivateInGame _guiActivateDeactivateInGame;
	
	void OnClick()
	{
		_guiActivateDeactivateInGame.AnimatedPowerLevelTutorialSplashFinished(splashNum);
	}
}
