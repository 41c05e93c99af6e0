/*
 * Returns whether a teleport evade against the given spell caster runs.
 */
using UnityEngine;

public interface ICanTeleportEvade
{
    bool CheckExecuteTeleportEvade( ICanCastSpells iCanCastSpells );
}
