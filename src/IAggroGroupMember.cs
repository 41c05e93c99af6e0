/*
 * Member of an AggroGroup: the group is assigned, and aggro is triggered at a target actor.
 */
using UnityEngine;

public interface IAggroGroupMember
{
    AggroGroup AggroGroup { set; }
    void TriggerAggro( Actor target );
}
