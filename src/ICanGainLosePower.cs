/*
 * Actor whose power rises and falls, adjusting at new power levels; LosePower also receives the
 * other ICanGainLosePower party.
 */
using UnityEngine;

public interface ICanGainLosePower
{
    void GainPower( float powerGained );
    void LosePower( float powerLost, ICanGainLosePower iCanGainLosePower );
    void MakeAdjustmentsForNewPowerLevel( int powerLevel );
    Team Team { get; }
    float Power { get; }
    int PowerLevel { get; }
    Team EnemyTeams { get; }
    Transform Transform { get; }
    ActorState State { get; }
}
