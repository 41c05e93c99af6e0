/*
 * Each time the object is enabled, fills its UILabel with the local Play Games player's name.
 */
using UnityEngine;

public class GooglePlayLoginName : MonoBehaviour {
	
	void OnEnable () {
		UILabel label = GetComponent<UILabel>();
		label.text = PlayGameServices.getLocalPlayerInfo().name;
	}
	
}
