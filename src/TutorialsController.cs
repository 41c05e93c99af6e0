using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 *  The in-game tutorials, shown only while the player has tutorials on. A tutorial with an animated
 *  finger (scene GUI groups, e.g. TutorialDragAnimated) plays that; the power-level one shows the in-game
 *  GUI's animated power-level splashes; the others pop up the tutorials' help screen for that action
 *  through the in-game GUI (GUIActivateDeactivateInGame). Each shows once per level. The fire ball hold
 *  tutorial lasts until the charged fire ball has knocked its target back, and rewards the player with coins.
 */

public class TutorialsController : MonoBehaviour
{
	[System.Serializable]
	private class AnimatedTutorial
	{
		[SerializeField]
		private TutorialPopup _tutorialPopup;
		[SerializeField]
		private GameObject _animatedGUIGroup;
		[SerializeField]
		private float _duration; // 0: until it is ended

		public TutorialPopup TutorialPopup { get { return _tutorialPopup; } }
		public GameObject AnimatedGUIGroup { get { return _animatedGUIGroup; } }
		public float Duration { get { return _duration; } }
	}

	// SET
	[SerializeField]
	private AnimatedTutorial[] _animatedTutorialArr = new AnimatedTutorial[0];
	[SerializeField]
	private int _fireBallHoldTutorialReward = 100; // coins, paid into the level's gold

	// INTERNAL
	private List<TutorialPopup> _shownList = new List<TutorialPopup>();
	private AnimatedTutorial _activeAnimatedTutorial;
	private int _animatedTutorialNum;
	private bool _fireBallHoldRewardGiven;

	private static TutorialsController _instance;
	public static TutorialsController Instance
	{
		get
		{
			// Finds the scene's controller. If there is none, it makes an empty one with no
			// animated tutorials set.
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(TutorialsController)) as TutorialsController;
				if (_instance == null)
				{
					GameObject go = new GameObject("_TutorialsController");
					_instance = go.AddComponent<TutorialsController>();
				}
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		// Cleared so the next Instance call looks again instead of returning a disabled or
		// destroyed controller.
		_instance = null;
	}

	public bool AnimatedTutorialActive
	{
		get { return _activeAnimatedTutorial != null; }
	}

	public int FireBallHoldTutorialReward
	{
		get { return _fireBallHoldTutorialReward; }
	}

	public void CheckMakeTutorialFromTrigger(TutorialPopup tutorialPopup)
	{
		// Each tutorial shows at most once per controller. An animated one counts as shown at
		// once, but a popup only counts once the GUI has shown it, so without an in-game GUI a
		// later trigger tries again.
		if (!SaveLoadHandler.Instance.TutorialsOn || _shownList.Contains(tutorialPopup))
		{
			return;
		}
		AnimatedTutorial animatedTutorial = FindAnimatedTutorial(tutorialPopup);
		if (animatedTutorial != null)
		{
			_shownList.Add(tutorialPopup);
			BeginAnimatedTutorial(animatedTutorial);
		}
		else if (ShowTutorialPopup(tutorialPopup))
		{
			_shownList.Add(tutorialPopup);
		}
	}

	// The in-game GUI shows it, when the scene has one.
	private bool ShowTutorialPopup(TutorialPopup tutorialPopup)
	{
		GUIActivateDeactivateInGame guiActivateDeactivateInGame = GUIActivateDeactivateInGame.Instance;
		if (guiActivateDeactivateInGame == null)
		{
			return false;
		}
		if (tutorialPopup == TutorialPopup.PowerLevel)
		{
			guiActivateDeactivateInGame.ShowAnimatedPowerLevelTutorialSplash();
		}
		else
		{
			guiActivateDeactivateInGame.ShowTutorialFromTrigger(tutorialPopup);
		}
		return true;
	}

	// The hero's charged fire ball knocked the tutorial's target back: the tutorial is done, its reward goes
	// into the level's gold as a gold pick-up does.
	public void EndFireBallHoldAnimatedTutorial()
	{
		// The tutorial is ended only when fire ball hold is the one playing. The reward is paid on
		// the first call either way, and never again by this controller.
		if (_activeAnimatedTutorial != null && _activeAnimatedTutorial.TutorialPopup == TutorialPopup.FireBallHold)
		{
			EndAnimatedTutorial();
		}
		if (!_fireBallHoldRewardGiven)
		{
			_fireBallHoldRewardGiven = true;
			ItemMoneyPickupController.Instance.GainGold(_fireBallHoldTutorialReward);
		}
	}

	private AnimatedTutorial FindAnimatedTutorial(TutorialPopup tutorialPopup)
	{
		foreach (AnimatedTutorial animatedTutorial in _animatedTutorialArr)
		{
			// An entry without a GUI group is passed over, so its tutorial falls back to the
			// popup.
			if (animatedTutorial != null && animatedTutorial.TutorialPopup == tutorialPopup && animatedTutorial.AnimatedGUIGroup != null)
			{
				return animatedTutorial;
			}
		}
		return null;
	}

	private void BeginAnimatedTutorial(AnimatedTutorial animatedTutorial)
	{
		// Only one animated group is on at a time.
		if (_activeAnimatedTutorial != null)
		{
			EndAnimatedTutorial();
		}
		_activeAnimatedTutorial = animatedTutorial;
		// The number tags this tutorial's timer, so a timer left from an earlier tutorial sees a
		// newer number and ends nothing.
		_animatedTutorialNum++;
		NGUITools.SetActive(animatedTutorial.AnimatedGUIGroup, true);
		// A duration of 0 or below starts no timer.
		if (animatedTutorial.Duration > 0f)
		{
			StartCoroutine(EndAnimatedTutorialAfterCR(animatedTutorial.Duration, _animatedTutorialNum));
		}
	}

	private IEnumerator EndAnimatedTutorialAfterCR(float duration, int animatedTutorialNum)
	{
		yield return new WaitForSeconds(duration);
		if (this == null)
		{
			yield break;
		}
		if (animatedTutorialNum == _animatedTutorialNum && _activeAnimatedTutorial != null)
		{
			EndAnimatedTutorial();
		}
	}

	private void EndAnimatedTutorial()
	{
		// Needs an active tutorial; its callers check for one first.
		NGUITools.SetActive(_activeAnimatedTutorial.AnimatedGUIGroup, false);
		_activeAnimatedTutorial = null;
	}
}
