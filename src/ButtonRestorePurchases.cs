/*
 * Receives button clicks, but its OnClick handler runs no statements.
 */
using UnityEngine;

public class ButtonRestorePurchases : MonoBehaviour {

	void OnClick()
	{
	}
}
