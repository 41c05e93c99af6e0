/*
 * Equippable actor combining fall death, armor, damage factor and flat damage, buff, knockback,
 * knockback resistance and immunity contracts. It adds stat adjusters for speed, bonus lives, pet
 * count, damage reduction and power gain, initializers for auras and several abilities, costume
 * and weapon assignment, and cooldown reduction setters.
 */
using UnityEngine;

public interface ICanEquip : ICanFallDie, IArmorBuffable, IDamageFactorBuffable, IDamageFlatBuffable, IBuffable, IKnockBackable, IKnockBackResBuffable, IKnockBackImmunable
{
    void SpeedBuffDebuff( float speedFactor );
    void BonusLivesBuffDebuff( int lives );
    void ResPetNumBuffDebuff( int resPetNum );
    bool HasRegen { set; }
    void InitializeAuraBurn( float[] dpsPerPowerLevel, float duration, float radius );
    void InitializeAuraColdSlow( float radius );
    /// <summary>
    /// The three flags carry separate choices for body, weapon and shield alongside the costume.
    /// </summary>
    void SetCostume( Costume costume, bool costumeBody, bool costumeWeapon, bool costumeShield );
    void InitializeAuraLightning( float radius, float[] dpsPerPowerLevel, float minDelay, float maxDelay, float minDamageMult, float maxDamageMult );
    void InitializeEnergyBeam();
    void InitializeCollossalMagicBlade( float length, float width, float knockBackPower, float swingTime );
    void InitializeTeleportEvade();
    void InitializeMeteorStorm();
    /// <summary>
    /// Each Alter...CoolDownReduction member takes one float multiplier; there is one member per
    /// named spell, plus a global one.
    /// </summary>
    void AlterHookCoolDownReduction( float cooldownReductionMult );
    void AlterFireWallCoolDownReduction( float cooldownReductionMult );
    void AlterCMBCoolDownReduction( float cooldownReductionMult );
    void AlterTeleportEvadeCoolDownReduction( float cooldownReductionMult );
    void AlterMirrorImageCoolDownReduction( float cooldownReductionMult );
    void AlterFrostNovaCoolDownReduction( float cooldownReductionMult );
    void AlterMeteorCoolDownReduction( float cooldownReductionMult );
    void AlterMeteorStormCoolDownReduction( float cooldownReductionMult );
    void AlterGlobalSpellCoolDownReduction( float cooldownReductionMult );
    void DamageReductionBuffDebuff( float damageReduction );
    void ExtraPowerGainMultBuffDebuff( float extraPowerGainMult );

    void CheckAssignNewWeaponGO( GameObject weaponPrefab, bool overWriteCostume );
}
