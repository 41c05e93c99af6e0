/*
 * Starts a cut scene once the hero enters this trigger. OnTriggerEnter only raises a flag, and the
 * next Update passes _cutScene to LevelControlInGame and destroys this object.
 */
using UnityEngine;

public class CutSceneTrigger : MonoBehaviour {
	[SerializeField]
	private CutScene _cutScene;

	private LevelControlInGame _levelControlInGame;

	private bool _triggerCutScene=false;

	private SoundsController _soundsController;

	void OnTriggerEnter(Collider collider)
	{
		ColliderInfo colliderInfo=new ColliderInfo(collider);
		if (colliderInfo.Actor as HeroControl==null)
		{
			return;
		}

		if (_levelControlInGame==null)
		{
			// Cached before the flag is set, so Update has it once the flag is true.
			_levelControlInGame=LevelControlInGame.Instance;
		}

		_triggerCutScene=true;
	}

	void Update()
	{
		if (_triggerCutScene)
		{
			_levelControlInGame.BeginCutSceneMode(_cutScene);
			Destroy(gameObject);
		}
	}
}
