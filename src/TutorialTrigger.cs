/*
 * When a living hero enters the trigger collider, asks TutorialsController to show the linked
 * popup. It then destroys each listed companion trigger and its own GameObject, so that none of
 * the group fires again.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
	[SerializeField]
	private TutorialPopup _tutorialPopup;

	[SerializeField]
	private GameObject[] _otherTriggersArr;

	private TutorialsController _tutorialsController;

	private LevelControlInGame _levelControlInGame;

	private void OnTriggerEnter(Collider col)
	{
		ColliderInfo colliderInfo = new ColliderInfo(col);
		// Ignores anything that is not a HeroControl, and also a hero in the Corpse state.
		if (colliderInfo.Actor as HeroControl == null || colliderInfo.Actor.State == ActorState.Corpse)
		{
			return;
		}
		if (_tutorialsController == null)
		{
			_tutorialsController = TutorialsController.Instance;
		}
		_tutorialsController.CheckMakeTutorialFromTrigger(_tutorialPopup);
		for (int i = 0; i < _otherTriggersArr.Length; i++)
		{
			// Skips entries that are unassigned or already destroyed, for example by another
			// trigger in the same group.
			if (_otherTriggersArr[i] != null)
			{
				Object.Destroy(_otherTriggersArr[i]);
			}
		}
		Object.Destroy(base.gameObject);
	}
}
