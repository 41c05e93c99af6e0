/*
 * Spell caster that also exposes its fireball cooldown.
 */
using UnityEngine;

public interface ICanFireBall : ICanCastSpells
{
    float FireBallCoolDown { get; }
}
