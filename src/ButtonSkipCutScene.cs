/*
 * Sends a skip request to LevelControlInGame. The button hides itself once it has stayed active
 * for four seconds.
 */
using UnityEngine;

public class ButtonSkipCutScene: MonoBehaviour 
{
	private float _disappearTracker;
	private float _disappearThreshold = 4.0f;
	
	public void OnClick()
	{
		LevelControlInGame levelControl = LevelControlInGame.Instance;
		
		if (levelControl != null)
		{
			// Restarting the countdown keeps the button visible for another four seconds after a
			// successful click.
			_disappearTracker = 0.0f;
			levelControl.ButtonSkipCutSceneClicked();
		}
	}
	
	void Update()
	{
		if (gameObject.activeInHierarchy)
		{
			_disappearTracker += Time.deltaTime;
			
			if (_disappearTracker >= _disappearThreshold)
			{
				_disappearTracker = 0.0f;
				NGUITools.SetActive(gameObject, false);
			}
		}
	}
}
