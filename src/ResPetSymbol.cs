/*
 * Each frame, moves this object over its actor's health-bar point by projecting it through the
 * main camera into the GUI camera's world. It destroys itself when no actor is set, and both
 * cameras must be assigned first.
 */
using UnityEngine;

public class ResPetSymbol : MonoBehaviour 
{
	private Camera _mainCam;
	private Camera _guiCam;
	private Actor _actor;
	
	public Actor Actor { set { _actor = value; } }
	public Camera GUICam { set { _guiCam = value; } }
	public Camera MainCam { set { _mainCam = value; } }

	void Update()
	{
		Reposition();
	}
	
	public void Reposition()
	{
		if (_actor == null)
		{
			DestroySelf();
			return;
		}
		
		Vector3 pos = _actor.GetHealthBarPosition();
		Vector3 posOnScreen = _mainCam.WorldToScreenPoint(pos);
		// The GUI near-plane depth keeps the unprojected point in that camera's view.
		posOnScreen.z = _guiCam.nearClipPlane;
		Vector3 barPos = _guiCam.ScreenToWorldPoint(posOnScreen);
		barPos.z = 0;
		transform.position = barPos;
	}
	
	public void DestroySelf()
	{
		Destroy(gameObject);
	}
}
