/*
 * Checkpoint trigger that also exposes enemy teams.
 */
using UnityEngine;

public interface ICanTriggerEndLevel : ICanTriggerCheckpoints
{
    Team EnemyTeams { get; }
}
