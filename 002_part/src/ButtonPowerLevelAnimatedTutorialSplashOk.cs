using UnityEngine;
using JsonFx.Json;

public class ButtonPowerLevelAnimatedTutorialSplashOk : MonoBehaviour
{
	[SerializeField] private int splashNum;
	[SerializeField] private GUIActivateDeactivateInGame _guiActivateDeactivateInGame;
	
	void OnClick()
	{
		_guiActivateDeactivateInGame.AnimatedPowerLevelTutorialSplashFinished(splashNum);
	}
}
