/*
 * Spell caster with a settable fire wall look target and fire wall control.
 */
using UnityEngine;

public interface ICanFirewall : ICanCastSpells
{
    GameObject FireWallLookAtTarget { set; }
    SpellControlFireWall SpellControlFireWall { get ; set ; }
}
