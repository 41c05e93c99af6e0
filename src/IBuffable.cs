using UnityEngine;

/// <summary>
/// Holds buffs keyed by type, exposes team, state and invincibility, and decides whether a new
/// non-stackable buff applies.
/// </summary>
public interface IBuffable
{
    void AddToBuffCollection( IBuff iBuff );
    void RemoveFromBuffCollection( IBuff iBuff );
    void DestroyBuff( BuffType buffType );
    IBuff GetBuffFromCollection( BuffType buffType );
    Transform Transform { get; }
    ActorState State { get; }
    bool Invincible { get; }
    ApplyBuffResult ProcessCurrentNonStackableBuff( IBuff iBuff );
    Team Team { get; }
}
