/*
 * Animates a finger double-tap in place, using the inherited finger fields. HandleFingerStateCR
 * advances _fingerState on fixed timers through StartPress, MidUp, MidDown and EndUnPress. The
 * sprite and scale coroutines poll that state. The sprite coroutine shows the pressed sprite and
 * plays _tapAnimation for each tap, and the scale coroutine shrinks, bounces up to
 * _scaleFingerMidDoubleTap and back between taps, then grows again. Update calls the inherited
 * Initialize once the object is active.
 */
using System.Collections;
using UnityEngine;

public class TutorialTeleportAnimated : TutorialAnimatedFingerGUI
{
	/// <summary>
	/// This gap between the two taps is split evenly into MidUp and MidDown, so the default of 0.4
	/// gives 0.2 s each.
	/// </summary>
	[SerializeField]
	private float _durationForFingerMidUpDown = 0.4f;

	[SerializeField]
	private Vector3 _scaleFingerMidDoubleTap = Vector3.one;

	protected override void Update()
	{
		if (base.gameObject.activeInHierarchy && !_initialized)
		{
			Initialize();
		}
	}

	protected override IEnumerator HandleFingerStateCR()
	{
		while (this != null && base.gameObject.activeInHierarchy)
		{
			_fingerState = FingerState.StartPress;
			yield return new WaitForSeconds(_durationForFingerPressUnpress);
			if (this == null || !base.gameObject.activeInHierarchy)
			{
				yield break;
			}
			// MidUp and MidDown together cover the gap between the first and second tap.
			_fingerState = FingerState.MidUp;
			yield return new WaitForSeconds(_durationForFingerMidUpDown / 2f);
			if (this == null || !base.gameObject.activeInHierarchy)
			{
				yield break;
			}
			_fingerState = FingerState.MidDown;
			yield return new WaitForSeconds(_durationForFingerMidUpDown / 2f);
			if (this == null || !base.gameObject.activeInHierarchy)
			{
				yield break;
			}
			_fingerState = FingerState.EndUnPress;
			yield return new WaitForSeconds(_durationForFingerPressUnpress);
			if (this == null || !base.gameObject.activeInHierarchy)
			{
				yield break;
			}
		}
	}

	protected override IEnumerator CyclePressedNotPressedSpritesCR()
	{
		if (_iconController == null)
		{
			_iconController = IconController.Instance;
		}
		while (this != null && base.gameObject.activeInHierarchy)
		{
			_finger.spriteName = _iconController.FingerNotPressed;
			_finger.MakePixelPerfect();
			yield return new WaitForSeconds(_durationForFingerPressUnpress * 0.9f);
			if (this == null || !base.gameObject.activeInHierarchy)
			{
				yield break;
			}
			_finger.spriteName = _iconController.FingerPressed;
			_finger.MakePixelPerfect();
			// Activates the tap animation object before the first Play, so the first tap is
			// visible.
			NGUITools.SetActive(_tapAnimation.gameObject, true);
			_tapAnimation.Play();
			while (this != null && _fingerState != FingerState.MidUp)
			{
				yield return null;
				if (this == null || !base.gameObject.activeInHierarchy)
				{
					yield break;
				}
			}
			// Lifts the finger 20% into MidUp, which is 0.08 s with the default gap of 0.4.
			yield return new WaitForSeconds(_durationForFingerMidUpDown * 0.2f);
			if (this == null || !base.gameObject.activeInHierarchy)
			{
				yield break;
			}
			_finger.spriteName = _iconController.FingerNotPressed;
			_finger.MakePixelPerfect();
			while (this != null && _fingerState != FingerState.MidDown)
			{
				yield return null;
				if (this == null || !base.gameObject.activeInHierarchy)
				{
					yield break;
				}
			}
			// Presses again 80% of the gap after MidDown starts. With the default that is 0.32 s,
			// longer than MidDown's 0.2 s, so the second press shows after EndUnPress has been
			// set.
			yield return new WaitForSeconds(_durationForFingerMidUpDown * 0.8f);
			if (this == null || !base.gameObject.activeInHierarchy)
			{
				yield break;
			}
			_finger.spriteName = _iconController.FingerPressed;
			_finger.MakePixelPerfect();
			// Stops and replays the tap animation so that a second tap plays for the second press.
			_tapAnimation.Stop();
			_tapAnimation.Play();
			while (this != null && _fingerState != FingerState.EndUnPress)
			{
				yield return null;
				if (this == null || !base.gameObject.activeInHierarchy)
				{
					yield break;
				}
			}
			yield return new WaitForSeconds(_durationForFingerPressUnpress * 0.1f);
			if (this == null || !base.gameObject.activeInHierarchy)
			{
				yield break;
			}
			_finger.spriteName = _iconController.FingerNotPressed;
			_finger.MakePixelPerfect();
			while (this != null && _fingerState != FingerState.StartPress)
			{
				yield return null;
				if (this == null || !base.gameObject.activeInHierarchy)
				{
					yield break;
				}
			}
		}
	}

	protected override IEnumerator ScaleFingerParentCR()
	{
		float cumulativeFloat = 0f;
		while (this != null && base.gameObject.activeInHierarchy)
		{
			// A cycle begins at StartPress. The four legs that follow run back to back on their
			// own timers, without waiting for MidUp, MidDown or EndUnPress.
			while (this != null && _fingerState != FingerState.StartPress)
			{
				yield return null;
				if (this == null)
				{
					yield break;
				}
			}
			cumulativeFloat = 0f;
			while (this != null && base.gameObject.activeInHierarchy && cumulativeFloat < 1f)
			{
				cumulativeFloat += Time.deltaTime / _durationForFingerPressUnpress;
				_fingerParent.localScale = Vector3.Lerp(_scaleFingerUp, _scaleFingerDown, cumulativeFloat);
				yield return null;
				if (this == null)
				{
					yield break;
				}
			}
			cumulativeFloat = 0f;
			while (this != null && base.gameObject.activeInHierarchy && cumulativeFloat < 1f)
			{
				// Each mid leg lasts half the gap, which is 0.2 s by default, matching the length
				// of MidUp and MidDown.
				cumulativeFloat += Time.deltaTime / (_durationForFingerMidUpDown / 2f);
				_fingerParent.localScale = Vector3.Lerp(_scaleFingerDown, _scaleFingerMidDoubleTap, cumulativeFloat);
				yield return null;
				if (this == null)
				{
					yield break;
				}
			}
			cumulativeFloat = 0f;
			while (this != null && base.gameObject.activeInHierarchy && cumulativeFloat < 1f)
			{
				cumulativeFloat += Time.deltaTime / (_durationForFingerMidUpDown / 2f);
				_fingerParent.localScale = Vector3.Lerp(_scaleFingerMidDoubleTap, _scaleFingerDown, cumulativeFloat);
				yield return null;
				if (this == null)
				{
					yield break;
				}
			}
			cumulativeFloat = 0f;
			while (this != null && base.gameObject.activeInHierarchy && cumulativeFloat < 1f)
			{
				cumulativeFloat += Time.deltaTime / _durationForFingerPressUnpress;
				_fingerParent.localScale = Vector3.Lerp(_scaleFingerDown, _scaleFingerUp, cumulativeFloat);
				yield return null;
				if (this == null)
				{
					yield break;
				}
			}
		}
	}
}
