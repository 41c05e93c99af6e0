/*
 * Gives other code read access to the transform that holds the fireball sliders.
 */
using UnityEngine;

public class RunTimeGUIParent : MonoBehaviour {

	[SerializeField]
	private Transform _fireBallSliderParent;

	public Transform FireBallSliderParent
	{
		get { return _fireBallSliderParent; }
	}
}
