/*
 * Decides whether an actor can be targeted: null actors, corpses and actors in the resurrection
 * state are rejected, and every other state counts as targetable.
 */
using UnityEngine;

public static class ActorStateChecker  
{
	public static bool IsInTargetableState(Actor actor)
	{
		if(actor == null)
			return false;		
		
		bool isCorpse = IsCorpseOrInCorpseTransition( actor );
		if(isCorpse)
			return false;
		
		return true;
	}
	
	public static bool IsCorpseOrInCorpseTransition(Actor actor)
	{
		if(actor != null)
		{
			if(actor.State == ActorState.Corpse || 
			   actor.State == ActorState.BeingRessurected)
				return true;
		}
		
		return false;
	}
}
