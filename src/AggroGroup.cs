/*
 * Links the aggro-group members found on this object's children to this group, and later makes
 * them aggro on one target in turn. Awake collects the members and gives each a back-reference to
 * the group. Either trigger call starts a coroutine that triggers every member except the one that
 * called it, pausing between members. The group component then destroys itself, so it can fire
 * only once.
 */
using UnityEngine;
using System.Collections;

public class AggroGroup : MonoBehaviour 
{
    [SerializeField]
    float _delayBetweenAggroTriggers = 0.2f;
	
	IAggroGroupMember[] _aggroGroupMemberArr = new IAggroGroupMember[0];
	
	void Awake()
	{		
		ArrayList memberList = new ArrayList();
		// Enumerating a Transform visits only its direct children, so members on deeper
		// descendants are not collected; a child with several member components adds each of them.
		foreach(Transform childTransform in transform)
		{	
			Component[] componentArr = childTransform.GetComponents<Component>();
			IAggroGroupMember aggroGroupMember = null;
			foreach(Component component in componentArr)
			{
				aggroGroupMember = component as IAggroGroupMember;
				if( aggroGroupMember != null )
				{
					aggroGroupMember.AggroGroup = this;
					memberList.Add(aggroGroupMember);
				}
			}
		}	
		_aggroGroupMemberArr = memberList.ToArray(typeof(IAggroGroupMember)) as IAggroGroupMember[];
	}

    public void TriggerAllMembersAggro(IAggroGroupMember triggeringAggroGroupMember, Actor target)
    {
        StartCoroutine(DelayTriggerAllMembersAggro(triggeringAggroGroupMember, target));
    }

    public void TriggerAllMembersAggro(IAggroGroupMember triggeringAggroGroupMember)
    {
        LevelControlInGame lcInGame = LevelControlInGame.Instance;
        // With no in-game level controller nothing is triggered; otherwise the controlled hero
        // becomes the target.
        if (lcInGame != null) StartCoroutine(DelayTriggerAllMembersAggro(triggeringAggroGroupMember, lcInGame.ControlledHero));
    }
	
	IEnumerator DelayTriggerAllMembersAggro(IAggroGroupMember triggeringAggroGroupMember, Actor target)
	{
		IAggroGroupMember aggroGroupMember = null;			
		for(int iter = 0; iter < _aggroGroupMemberArr.Length; iter++)
		{
			aggroGroupMember = _aggroGroupMemberArr[iter];
			// The caller is matched by reference. Example: with 4 members and the default 0.2 s
			// delay, the other 3 are triggered at about 0, 0.2 and 0.4 s.
			if(aggroGroupMember != null && aggroGroupMember != triggeringAggroGroupMember)
			{
				aggroGroupMember.TriggerAggro(target);
				yield return new WaitForSeconds(_delayBetweenAggroTriggers);	
				// A destroyed Unity object compares equal to null, so the coroutine stops if the
				// group was destroyed during the wait.
				if(this == null) yield break;
			}		
		}
		// Removes only this component, not its GameObject, so the group cannot be triggered again.
		Destroy( this );
	}
}
