/*
 * Hook user exposing eye and return positions, weapon object, control check, and finishing the
 * attack on a hookable.
 */
using UnityEngine;

public interface ICanHook
{
    Vector3 GetEyePosition();
    void ExecuteHookFinishAttack( IHookable iHookable );
    Vector3 GetHookReturnPosition();
    GameObject WeaponGO { get; }
    Transform Transform { get; }
    bool HasControlOverSelf();
}
