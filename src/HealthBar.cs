/*
 * Places a health bar on a GUI camera at the screen point where the main camera sees the actor,
 * and scales its fill by the health fraction. Actor, MainCam and GUICam must be set before Update
 * runs. The bar's GameObject is destroyed when health reaches zero or the actor is null.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour {

	[SerializeField]
	Transform _healthBarControl;

	Camera _mainCam;
	Camera _guiCam;

	Actor _actor;
	public Actor Actor {
		set {
			_actor = value;
		}
	}

	public Camera GUICam {
		set {
			_guiCam = value;
		}
	}

	public Camera MainCam {
		set {
			_mainCam = value;
		}
	}

	public void UpdateHealthBar(float healthFraction) {
		if (healthFraction > 0) {
			// A fraction of 0.5 halves the fill along x.
			_healthBarControl.localScale = new Vector3(healthFraction, 1, 1);
		}
		else {
			DestroySelf();
		}
	}

	void Update() {
		Reposition ();
	}
	
	public void Reposition() {
		if (_actor == null) {
			DestroySelf();
			return;
		}
		
		Vector3 followTargetPosition = _actor.GetHealthBarPosition ();

		Vector3 screenPos = _mainCam.WorldToScreenPoint (followTargetPosition);
		// Uses the GUI camera's near plane as depth so the conversion lands on a visible plane; z
		// is then flattened to 0.
		screenPos.z = _guiCam.nearClipPlane;

		Vector3 targetScreenPos = _guiCam.ScreenToWorldPoint (screenPos);
		targetScreenPos.z = 0;
		transform.position = targetScreenPos;
	}

	public void DestroySelf() {
		Destroy (this.gameObject);
	}
}
