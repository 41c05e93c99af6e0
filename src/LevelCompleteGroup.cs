/*
 * Polls a serialized list of NPCs every 0.1 seconds and, once each counted NPC is a corpse, passes
 * the one with the latest death time to the level controller to finish the level. The coroutine
 * started in Start runs the check and ends right after calling CompleteLevel.
 */
using UnityEngine;
using System.Collections;

public class LevelCompleteGroup : MonoBehaviour
{
	[SerializeField]
	NPCGeneric[] _levelCompleteNPCArr = null;
	LevelControlInGame _levelControlInGame;
	float _checkThreshold = 0.1f;
	bool _allDead = true;

	void Start()
	{
		StartCoroutine(RepeatCheckActorsDeadCR());
	}

	IEnumerator RepeatCheckActorsDeadCR()
	{
		while(this != null)
		{
			_allDead = true;
			for(int i = 0; i < _levelCompleteNPCArr.Length; ++i)
			{
				NPCGeneric npc = _levelCompleteNPCArr[i];
				// Null entries and HeroResPet NPCs never block completion, so an empty array
				// completes the level on the first check.
				if(npc != null && npc.State != ActorState.Corpse && npc.NPCBehaviour != NPCBehaviour.HeroResPet)
				{
					_allDead = false;
					break;
				}
			}
			
			if(_allDead)
			{
				CompleteLevel();
				yield break;
			}

			yield return new WaitForSeconds(_checkThreshold);

			if(this == null)
				yield break;
		}
	}

	void CompleteLevel()
	{
		NPCGeneric lastKilled = null;
		for(int i = 0; i < _levelCompleteNPCArr.Length; ++i)
		{
			if(_levelCompleteNPCArr[i] == null)
				continue;
			
			if(lastKilled == null || lastKilled.TimeOfDeath < _levelCompleteNPCArr[i].TimeOfDeath)
				lastKilled = _levelCompleteNPCArr[i];
		}

		if(_levelControlInGame == null)
			_levelControlInGame = LevelControlInGame.Instance;

		_levelControlInGame.DelayThenLevelComplete(lastKilled);
	}
}
