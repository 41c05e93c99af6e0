/*
 * Spell caster that also exposes a position for healing.
 */
using UnityEngine;

public interface ICanHeal : ICanCastSpells
{
    Vector3 Position { get; }
}
