/*
 * Spell caster with a resurrection target, state, a respet position, and removal of resurrected
 * pets.
 */
using UnityEngine;

public interface ICanResurrect : ICanCastSpells
{
    void RemoveFromResPets( IResurrectable iResurrectable );
    IResurrectable ResTarget { get; }
    ActorState State { get; }
    Vector3 GetRespetPosition();
}
