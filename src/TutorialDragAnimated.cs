/*
 * Loops an animation of a finger sprite on the GUI layer that demonstrates a drag gesture. Once
 * the object is active, Update calls Initialize a single time. Initialize picks a motion coroutine
 * from the serialized tutorial type and also starts a scaling coroutine and a sprite-swapping
 * coroutine. Only the motion coroutines write _fingerState; the other two poll it and react to
 * StartPress and EndUnPress, so it acts as the shared clock. _movementIndex picks the
 * _movementSpeeds entry used by the lerp helpers, which move the finger in GUI space, in world
 * space projected to GUI space, or along a rotator arc.
 */
using System.Collections;
using UnityEngine;

public class TutorialDragAnimated : MonoBehaviour
{
	[SerializeField]
	private UISprite _finger;

	[SerializeField]
	private Transform _guiParent;

	[SerializeField]
	private Transform _fingerParent;

	/// <summary>
	/// Progress rate per leg, indexed by _movementIndex. Each lerp adds deltaTime times the entry,
	/// so a value of 2 finishes a leg in 0.5 s. The array needs an entry for every index a mode
	/// reaches: index 0 for Resurrect, 0–1 for FrostNova, ShieldBash and FireWall, and 0–2 for
	/// Meteor.
	/// </summary>
	[SerializeField]
	private float[] _movementSpeeds;

	[SerializeField]
	private DragAnimatedTutorialType _dragAnimatedTutorialType;

	/// <summary>
	/// The coroutines rotate this object and read _rotatorChild's world position as the point on
	/// the arc that the finger follows.
	/// </summary>
	[SerializeField]
	private GameObject _rotatorParent;

	[SerializeField]
	private GameObject _rotatorChild;

	/// <summary>
	/// This anchor and the two destination anchors are already in GUI space. FrostNova and Meteor
	/// copy their positions directly, without projection.
	/// </summary>
	[SerializeField]
	private GameObject _fingerScreenOrigin;

	[SerializeField]
	private GameObject _fingerScreenDestination;

	[SerializeField]
	private GameObject _fingerScreenDestinationTwo;

	/// <summary>
	/// Only the Reposition coroutines write this. ScaleFingerParentCR and
	/// CyclePressedNotPressedSpritesCR busy-wait on it.
	/// </summary>
	private FingerState _fingerState;

	/// <summary>
	/// Selects the speed for the current leg. Each motion coroutine sets it back to 0 at the end of
	/// its loop.
	/// </summary>
	private int _movementIndex;

	private IconController _iconController;

	private Transform _worldSpaceRefStart;

	private Transform _worldSpaceRefEnd;

	private EffectsController _effectsController;

	private Camera _mainCam;

	private Camera _guiCam;

	private bool _initialized;

	private LevelControlInGame _levelControlInGame;

	/// <summary>
	/// Sets how long the press is held before a drag, the hold after it, and each shrink or grow
	/// scale lerp. The sprite swaps use 90% and 10% of it.
	/// </summary>
	[SerializeField]
	private float _durationForFingerPressUnpress = 1f;

	[SerializeField]
	private Vector3 _scaleFingerUp = new Vector3(1.1f, 1.1f, 1.1f);

	[SerializeField]
	private Vector3 _scaleFingerDown = new Vector3(0.95f, 0.95f, 0.95f);

	private void Initialize()
	{
		_effectsController = EffectsController.Instance;
		_levelControlInGame = LevelControlInGame.Instance;
		// PositionWorldToGuiSpace needs both cameras, so they are read before any motion coroutine
		// starts.
		_mainCam = _effectsController.MainCam;
		_guiCam = _effectsController.GUICam;
		switch (_dragAnimatedTutorialType)
		{
		case DragAnimatedTutorialType.FrostNova:
			StartCoroutine(RepositionFingerFrostNovaCR());
			break;
		case DragAnimatedTutorialType.ShieldBash:
		case DragAnimatedTutorialType.FireWall:
			StartCoroutine(RepositionFingerCR());
			break;
		case DragAnimatedTutorialType.Resurrect:
			StartCoroutine(RepositionFingerWithRotatorCR());
			break;
		case DragAnimatedTutorialType.Meteor:
			StartCoroutine(RepositionMeteorCR());
			break;
		}
		// The scale and sprite coroutines run alongside whichever motion coroutine was chosen, and
		// they follow it through _fingerState.
		StartCoroutine(ScaleFingerParentCR());
		StartCoroutine(CyclePressedNotPressedSpritesCR());
		_initialized = true;
	}

	private IEnumerator CyclePressedNotPressedSpritesCR()
	{
		if (_iconController == null)
		{
			_iconController = IconController.Instance;
		}
		// Re-checking this != null after every yield stops the loop once the component has been
		// destroyed.
		while (this != null && base.gameObject.activeInHierarchy)
		{
			_finger.spriteName = _iconController.FingerNotPressed;
			_finger.MakePixelPerfect();
			// The not-pressed sprite shows for 90% of the hold. With a duration of 1, the pressed
			// sprite appears at 0.9 s, which is 0.1 s before the motion coroutine's StartPress
			// wait ends and the drag begins.
			yield return new WaitForSeconds(_durationForFingerPressUnpress * 0.9f);
			if (this == null || !base.gameObject.activeInHierarchy)
			{
				yield break;
			}
			_finger.spriteName = _iconController.FingerPressed;
			_finger.MakePixelPerfect();
			// The finger stays pressed for the whole drag and only lifts after the motion
			// coroutine reaches EndUnPress.
			while (this != null && _fingerState != FingerState.EndUnPress)
			{
				yield return null;
				if (this == null)
				{
					yield break;
				}
			}
			// The finger lifts 10% of the duration into the end hold. The loop then waits for the
			// next StartPress, so each cycle stays in step with the motion loop.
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
				if (this == null)
				{
					yield break;
				}
			}
		}
	}

	private void Update()
	{
		// Initialization is deferred until the object is active in the hierarchy, because Unity
		// cannot start coroutines on an inactive GameObject.
		if (base.gameObject.activeInHierarchy && !_initialized)
		{
			Initialize();
		}
	}

	private IEnumerator ScaleFingerParentCR()
	{
		float cumulativeFloat = 0f;
		while (this != null && base.gameObject.activeInHierarchy)
		{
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
				// With a duration of 1 at 60 fps, each frame adds about 0.0167, so the shrink
				// takes about 60 frames. Vector3.Lerp clamps t, so a final value a little above 1
				// lands exactly on _scaleFingerDown.
				cumulativeFloat += Time.deltaTime / _durationForFingerPressUnpress;
				_fingerParent.localScale = Vector3.Lerp(_scaleFingerUp, _scaleFingerDown, cumulativeFloat);
				yield return null;
				if (this == null)
				{
					yield break;
				}
			}
			// Holds the shrunk scale through the drag until EndUnPress, then grows back to
			// _scaleFingerUp.
			while (this != null && _fingerState != FingerState.EndUnPress)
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
				_fingerParent.localScale = Vector3.Lerp(_scaleFingerDown, _scaleFingerUp, cumulativeFloat);
				yield return null;
				if (this == null)
				{
					yield break;
				}
			}
		}
	}

	private IEnumerator RepositionFingerFrostNovaCR()
	{
		while (this != null && base.gameObject.activeInHierarchy)
		{
			_fingerState = FingerState.StartPress;
			// Snaps to the origin anchor each cycle, so the finger starts from the same screen
			// point even if an earlier leg was cut short.
			_guiParent.position = _fingerScreenOrigin.transform.position;
			yield return new WaitForSeconds(_durationForFingerPressUnpress);
			if (this == null || !base.gameObject.activeInHierarchy)
			{
				yield break;
			}
			_fingerState = FingerState.Flicking;
			// The two forward legs both run at _movementIndex 0, taking the finger from origin to
			// the first destination and then to the second.
			yield return StartCoroutine(LerpPositionGuiSpaceCR(_fingerScreenOrigin.transform.position, _fingerScreenDestination.transform.position, _guiParent.transform));
			if (this == null)
			{
				yield break;
			}
			yield return StartCoroutine(LerpPositionGuiSpaceCR(_fingerScreenDestination.transform.position, _fingerScreenDestinationTwo.transform.position, _guiParent.transform));
			if (this == null)
			{
				yield break;
			}
			_fingerState = FingerState.EndUnPress;
			yield return new WaitForSeconds(_durationForFingerPressUnpress);
			if (this == null || !base.gameObject.activeInHierarchy)
			{
				yield break;
			}
			// The return leg uses the second speed entry, and the index is reset to 0 for the next
			// cycle.
			_movementIndex++;
			_fingerState = FingerState.BackToStart;
			yield return StartCoroutine(LerpPositionGuiSpaceCR(_fingerScreenDestinationTwo.transform.position, _fingerScreenOrigin.transform.position, _guiParent));
			if (this == null || !base.gameObject.activeInHierarchy)
			{
				yield break;
			}
			_movementIndex = 0;
		}
	}

	private IEnumerator RepositionFingerWithRotatorCR()
	{
		OnDeathTutorialTrigger trigger = OnDeathTutorialTrigger.Instance;
		Transform centerTrans = trigger.transform;
		// This runs every frame beside the loop. It keeps the rotator centred on the projected
		// trigger position and parks the finger on the rotator child, so the finger tracks the
		// trigger while idle as well.
		StartCoroutine(RepositionRotatorCR(centerTrans));
		while (this != null && base.gameObject.activeInHierarchy)
		{
			_fingerState = FingerState.StartPress;
			yield return new WaitForSeconds(_durationForFingerPressUnpress);
			if (this == null || !base.gameObject.activeInHierarchy)
			{
				yield break;
			}
			_fingerState = FingerState.Flicking;
			// Makes one full turn around the trigger. This mode never increments _movementIndex,
			// so it always uses _movementSpeeds[0].
			yield return StartCoroutine(LerpRotatorChildAndPositionCR(Vector3.zero, new Vector3(0f, 0f, 360f), _guiParent));
			if (this == null)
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

	private IEnumerator RepositionRotatorCR(Transform worldPosTrans)
	{
		while (this != null && base.gameObject.activeInHierarchy)
		{
			// Reprojects each frame, so the rotator follows the trigger even when the main camera
			// moves.
			PositionWorldToGuiSpace(worldPosTrans.position, _rotatorParent.transform);
			_guiParent.transform.position = _rotatorChild.transform.position;
			yield return null;
			if (this == null)
			{
				yield break;
			}
		}
	}

	private IEnumerator RepositionMeteorCR()
	{
		while (this != null && base.gameObject.activeInHierarchy)
		{
			_fingerState = FingerState.StartPress;
			_guiParent.position = _fingerScreenOrigin.transform.position;
			yield return new WaitForSeconds(_durationForFingerPressUnpress);
			if (this == null || !base.gameObject.activeInHierarchy)
			{
				yield break;
			}
			_fingerState = FingerState.Flicking;
			yield return StartCoroutine(LerpPositionGuiSpaceCR(_fingerScreenOrigin.transform.position, _fingerScreenDestination.transform.position, _guiParent.transform));
			if (this == null)
			{
				yield break;
			}
			// Jumps the finger onto the rotator child so that the arc sweep starts from the
			// child's current position.
			_guiParent.transform.position = _rotatorChild.transform.position;
			if (this == null || !base.gameObject.activeInHierarchy)
			{
				yield break;
			}
			_movementIndex++;
			// Sweeps from +90 to −90 degrees around z at speed index 1. The return leg at 307
			// starts from where the child ends the sweep and uses index 2.
			yield return StartCoroutine(LerpRotatorChildAndPositionCR(new Vector3(0f, 0f, 90f), new Vector3(0f, 0f, -90f), _guiParent));
			if (this == null)
			{
				yield break;
			}
			_fingerState = FingerState.EndUnPress;
			yield return new WaitForSeconds(_durationForFingerPressUnpress);
			if (this == null || !base.gameObject.activeInHierarchy)
			{
				yield break;
			}
			_movementIndex++;
			_fingerState = FingerState.BackToStart;
			yield return StartCoroutine(LerpPositionGuiSpaceCR(_rotatorChild.transform.position, _fingerScreenOrigin.transform.position, _guiParent));
			if (this == null || !base.gameObject.activeInHierarchy)
			{
				yield break;
			}
			_movementIndex = 0;
		}
	}

	private IEnumerator RepositionFingerCR()
	{
		// Both points are computed once, from the hero's position when this coroutine starts. In
		// the default case they stay at the zero vector.
		Vector3 worldPositionDragOrigin = Vector3.zero;
		Vector3 worldPositionDragDestination = Vector3.zero;
		switch (_dragAnimatedTutorialType)
		{
		case DragAnimatedTutorialType.ShieldBash:
			worldPositionDragOrigin = _levelControlInGame.ControlledHero.GetShieldBashAnimatedTutorialBeginPosition();
			// ShieldBash drags 10 world units along +z from the hero-provided start point.
			worldPositionDragDestination = worldPositionDragOrigin + new Vector3(0f, 0f, 10f);
			break;
		case DragAnimatedTutorialType.FireWall:
			// FireWall starts at an offset of (−3, 0, 7) from the hero's eye position and drags 10
			// units along +x.
			worldPositionDragOrigin = _levelControlInGame.ControlledHero.GetEyePosition() + new Vector3(-3f, 0f, 7f);
			worldPositionDragDestination = worldPositionDragOrigin + new Vector3(10f, 0f, 0f);
			break;
		default:
			DebugController.NonErrorDebugLog("default switch/case for _dragAnimatedTutorialType fired, expand the switch case to cover this!");
			break;
		}
		// Places the finger on the drag origin before the first StartPress hold, so it does not
		// appear at its scene position.
		PositionWorldToGuiSpace(worldPositionDragOrigin, _guiParent);
		while (this != null && base.gameObject.activeInHierarchy)
		{
			_fingerState = FingerState.StartPress;
			yield return new WaitForSeconds(_durationForFingerPressUnpress);
			if (this == null || !base.gameObject.activeInHierarchy)
			{
				yield break;
			}
			_fingerState = FingerState.Flicking;
			yield return StartCoroutine(LerpPositionCR(worldPositionDragOrigin, worldPositionDragDestination));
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
			_movementIndex++;
			_fingerState = FingerState.BackToStart;
			yield return StartCoroutine(LerpPositionCR(worldPositionDragDestination, worldPositionDragOrigin));
			if (this == null || !base.gameObject.activeInHierarchy)
			{
				yield break;
			}
			_movementIndex = 0;
		}
	}

	private IEnumerator LerpPositionCR(Vector3 worldSpacePosStart, Vector3 worldSpacePosEnd)
	{
		float cumulativeFloat = 0f;
		while (this != null && base.gameObject.activeInHierarchy && cumulativeFloat < 1f)
		{
			// Clamping to 1 makes the last frame land exactly on the end point. For example, speed
			// 2 reaches 1 after about 0.5 s.
			cumulativeFloat += Time.deltaTime * _movementSpeeds[_movementIndex];
			if (cumulativeFloat >= 1f)
			{
				cumulativeFloat = 1f;
			}
			Vector3 worldSpacePos = Vector3.Lerp(worldSpacePosStart, worldSpacePosEnd, cumulativeFloat);
			// The lerp happens in world space and the result is projected every frame, so the drag
			// line stays attached to the world even if the main camera moves.
			PositionWorldToGuiSpace(worldSpacePos, _guiParent);
			yield return null;
			if (this == null)
			{
				yield break;
			}
		}
	}

	private IEnumerator LerpPositionGuiSpaceCR(Vector3 guiSpacePosStart, Vector3 guiSpacePosEnd, Transform transToPosition)
	{
		float cumulativeFloat = 0f;
		while (this != null && base.gameObject.activeInHierarchy && cumulativeFloat < 1f)
		{
			cumulativeFloat += Time.deltaTime * _movementSpeeds[_movementIndex];
			if (cumulativeFloat >= 1f)
			{
				cumulativeFloat = 1f;
			}
			// The start and end are Vector3 values captured when the call is made, so moving an
			// anchor during the leg does not change the path.
			transToPosition.position = Vector3.Lerp(guiSpacePosStart, guiSpacePosEnd, cumulativeFloat);
			yield return null;
			if (this == null)
			{
				yield break;
			}
		}
	}

	private IEnumerator LerpRotatorChildAndPositionCR(Vector3 originEuler, Vector3 destinationEuler, Transform transToPosition)
	{
		float cumulativeFloat = 0f;
		while (this != null && base.gameObject.activeInHierarchy && cumulativeFloat < 1f)
		{
			cumulativeFloat += Time.deltaTime * _movementSpeeds[_movementIndex];
			if (cumulativeFloat >= 1f)
			{
				cumulativeFloat = 1f;
			}
			// Lerping the Euler vector and then building a quaternion lets 0→360 produce a full
			// turn. A quaternion interpolation would see the two ends as the same rotation and not
			// move.
			_rotatorParent.transform.localRotation = Quaternion.Euler(Vector3.Lerp(originEuler, destinationEuler, cumulativeFloat));
			transToPosition.transform.position = _rotatorChild.transform.position;
			yield return null;
			if (this == null)
			{
				yield break;
			}
		}
	}

	private void PositionWorldToGuiSpace(Vector3 worldSpacePos, Transform transToPosition)
	{
		// Projects to screen pixels with the main camera. z is then zeroed so that depth from the
		// main camera is not carried into the GUI camera unprojection.
		Vector3 vector = _mainCam.WorldToScreenPoint(worldSpacePos);
		vector.z = 0f;
		vector = _guiCam.ScreenToWorldPoint(vector);
		transToPosition.position = vector;
		Vector3 localPosition = transToPosition.localPosition;
		// Forces local depth to 10 under the parent, whatever depth the GUI camera's unprojection
		// gives.
		localPosition.z = 10f;
		transToPosition.localPosition = localPosition;
	}
    
    private enum DragAnimatedTutorialType
	{
		ShieldBash,
		FireWall,
		FrostNova,
		Resurrect,
		Meteor
	}

	/// <summary>
	/// The scale and sprite coroutines only wait on StartPress and EndUnPress. Flicking and
	/// BackToStart are set but never waited on.
	/// </summary>
	private enum FingerState
	{
		StartPress,
		Flicking,
		EndUnPress,
		BackToStart
	}
}
