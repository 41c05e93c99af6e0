/*
 * Switches a UI button between active and greyed out by enabling or disabling its box collider,
 * background and label, and remembers the state in a flag. The grey-out sprite is hidden in Awake
 * and, one frame after each enable, shown or hidden to match that flag.
 */
using System.Collections;
using UnityEngine;

public class ColliderOffGreyOut : MonoBehaviour
{
	[SerializeField] private UISprite _greyOutSprite;
	[SerializeField] private BoxCollider _boxCol;
	[SerializeField] private UISprite _background;
	[SerializeField] private UILabel _label;
	private bool _colliderOffGreyedOut;
	
	private void Awake()
	{
		NGUITools.SetActive(_greyOutSprite.gameObject, false);
		
	}
	
	public void ColliderOffGrey()
	{
		_colliderOffGreyedOut = true;
		_boxCol.enabled = false;
		// The label is toggled only when a background is assigned, so the two must be assigned
		// together.
		if(_background != null)
		{
			_background.enabled = false;
			_label.enabled = false;
			
		}
	}
	
	public void ColliderOnColor()
	{
		_colliderOffGreyedOut = false;
		_boxCol.enabled = true;
		if(_background != null)
		{
			_background.enabled = true;
			_label.enabled = true;
		}

	}
	
	private void OnEnable()
	{
		StartCoroutine(DelayThenCheckSwitchOff());
	}
	
	private IEnumerator DelayThenCheckSwitchOff()
	{
		yield return null;
		if(this == null)
		{
			yield break;
		}
		if (this)
		{
			NGUITools.SetActive(_greyOutSprite.gameObject, _colliderOffGreyedOut);
		}
	}
}	
