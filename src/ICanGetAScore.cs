/*
 * Score holder that adds damage dealt and score, exposes level totals, and records best score,
 * damage, rank, perfect runs and found secrets per level ID string.
 */
using UnityEngine;

public interface ICanGetAScore
{
    void AddToDamageDealt( float damage );
    void CheckAssignHighestScore( string levelID, float score );
    void CheckAssignHighestDamage( string levelID, float damage );
    void CheckAssignHighestRank( string levelID, int rank );
    bool CheckRewardAssignPerfectRun( string levelID );
    void AssignAllSecretsFound( string levelID );
    void AddToScore( float score );
    float DamageDealtThisLevel { get; }
    float DamageTakenThisLevel { get; }
    float Score { get; }
}
