/*
 * Spell caster exposing eye, cast and feet positions, casting hand, power level, total damage,
 * team and enemy teams.
 */
using UnityEngine;

public interface ICanCastSpells
{
    Vector3 GetEyePosition();
    Vector3 GetCastPosition();
    Vector3 GetFeetPosition();
    int PowerLevel { get; }
    float TotalDamage { get; }
    Team Team { get; }
    Transform Transform { get; }
    Team EnemyTeams { get; }
    Transform GetCastingHandTrans();
}
