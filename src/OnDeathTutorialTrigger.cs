using UnityEngine;

// When its actor dies, the tutorial for what can be done with the corpse (resurrection) shows; the
// tutorial's finger circles round this trigger, which stays where the actor died.
public class OnDeathTutorialTrigger : MonoBehaviour
{
	[SerializeField]
	private Actor _actor;
	[SerializeField]
	private TutorialPopup _tutorialPopup = TutorialPopup.Ressurect;

	private static OnDeathTutorialTrigger _instance;
	public static OnDeathTutorialTrigger Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(OnDeathTutorialTrigger)) as OnDeathTutorialTrigger;
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		_instance = null;
	}

	/// <summary>
	/// The actor is taken from this object, or else from its parent; with neither, nothing
	/// subscribes and the tutorial never shows.
	/// </summary>
	void Start()
	{
		if (_actor == null)
		{
			_actor = GetComponent<Actor>();
		}
		if (_actor == null && transform.parent != null)
		{
			_actor = transform.parent.GetComponent<Actor>();
		}
		if (_actor != null)
		{
			_actor.OnDeath += OnActorDeath;
		}
	}

	void OnDestroy()
	{
		if (_actor != null)
		{
			_actor.OnDeath -= OnActorDeath;
		}
	}

	private void OnActorDeath(Actor dyingActor)
	{
		// One-shot: unsubscribed on the first death, so a later death does not trigger it again.
		// The removal in OnDestroy is then harmless.
		dyingActor.OnDeath -= OnActorDeath;
		// outlives the corpse
		if (dyingActor.gameObject != gameObject)
		{
			transform.parent = null;
		}
		// Instance now points at the trigger whose actor died, whichever one FindObjectOfType
		// would return.
		_instance = this;
		TutorialsController.Instance.CheckMakeTutorialFromTrigger(_tutorialPopup);
	}
}
