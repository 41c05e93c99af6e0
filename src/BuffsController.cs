/*
 * Scene-wide factory for buffs. Each Apply method instantiates a prefab and parents it under the
 * target's Transform, so it moves and is destroyed with the target. It then fills the buff's
 * setters and calls Initialize last, because each Initialize reads those values. Most methods skip
 * corpses unless _buffsHitCorpses is set, and the harmful ones act only when every team bit of the
 * target lies in enemyTeams. Repeat buffs either replace the old one of the same type or, for cold
 * slow, refresh it. Instance finds or creates the single controller.
 */
using UnityEngine;

public class BuffsController : MonoBehaviour
{
    [SerializeField]
    private EffectsController _effectsController;

    /// <summary>
    /// When false, targets that are corpses or turning into corpses get none of the checked buffs.
    /// </summary>
    [SerializeField]
    private bool _buffsHitCorpses;

    [SerializeField]
    private GameObject _healBuffPrefab;

    [SerializeField]
    private GameObject _onFireBuffPrefab;

    [SerializeField]
    private GameObject _coldSlowBuffPrefab;

    [SerializeField]
    private GameObject _frozenBuffPrefab;

    [SerializeField]
    private GameObject _auraSlowBuffPrefab;

    [SerializeField]
    private GameObject _damageFactorBuffPrefab;

    [SerializeField]
    private GameObject _totalDamageMultBuffPrefab;

    [SerializeField]
    private GameObject _totalDamageTakenMultBuffPrefab;

    [SerializeField]
    private GameObject _armorBuffPrefab;

    [SerializeField]
    private GameObject _damageFlatBuffPrefab;
    
    [SerializeField]
    private GameObject _megaBuffPrefab;

    /// <summary>
    /// Scratch reference to the object most recently instantiated by any Apply method. It carries
    /// no meaning between calls.
    /// </summary>
    private GameObject _instantiatedBuff;

    /// <summary>
    /// Each field holds the last buff created of its type and is overwritten on every call.
    /// </summary>
    private BuffHeal _buffHeal;
    private BuffOnFire _buffOnFire;
    private BuffColdSlow _buffColdSlow;
    private BuffFrozen _buffFrozen;
    private BuffAuraSlow _buffAuraSlow;
    private BuffDamageFactor _buffDamageFactor;
    private BuffTotalDamageMult _buffTotalDamageMult;
    private BuffTotalDamageTakenMult _buffTotalDamageTakenMult;
    private BuffArmor _buffArmor;
    private BuffDamageFlat _buffDamageFlat;

    private AchievementsTracker _achievementsTracker;

    private static BuffsController _instance;
    /// <summary>
    /// Lazy singleton lookup. It searches the scene first and otherwise creates a GameObject with a
    /// new controller, whose prefab fields are then unassigned.
    /// </summary>
    public static BuffsController Instance
    {
        get
        {
            if ( _instance == null )
            {
                _instance = FindObjectOfType ( typeof ( BuffsController ) ) as BuffsController;
                if ( _instance == null )
                {
                    GameObject go = new GameObject ( "_BuffsController" );
                    _instance = go.AddComponent<BuffsController> ();
                }
            }
            return _instance;
        }
    }

    void OnDisable ()
    {
        // Clearing the reference here makes the next Instance access search again instead of
        // returning a disabled controller.
        _instance = null;
    }

    void Awake ()
    {
        _achievementsTracker = AchievementsTracker.Instance;
    }

    public BuffHeal ApplyHealBuff ( ICanHeal healer, IHealable iHealable )
    {
        if ( !_buffsHitCorpses
            && ActorStateChecker.IsCorpseOrInCorpseTransition ( iHealable as Actor ) )
        {
            return null;
        }

        _instantiatedBuff = Instantiate ( _healBuffPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
        _instantiatedBuff.transform.parent = iHealable.Transform;
        _buffHeal = _instantiatedBuff.GetComponent<BuffHeal> ();
        _buffHeal.IHealable = iHealable;
        // Both values must be set before Initialize, which sums the level's quantity and the
        // caster damage into the heal rate.
        _buffHeal.PowerLevel = healer.PowerLevel;
        _buffHeal.CasterDamage = healer.TotalDamage;
        _buffHeal.Initialize ();
        return _buffHeal;
    }

    public void ApplyOnFireBuff ( ICanGainLosePower iCanGainLosePower, ICanGetAScore iCanGetAScore, IBurnable iBurnable, float duration, float processedDamageTotal, Team enemyTeams )
    {
        if ( !_buffsHitCorpses
            && ActorStateChecker.IsCorpseOrInCorpseTransition ( iBurnable as Actor ) )
        {
            return;
        }

        NPCGeneric iBurnableGeneric = iBurnable as NPCGeneric;
        // The achievement counts only a fresh ignition of a real enemy. That means a scoring
        // attacker and an NPCGeneric that is neither a mirror-image clone nor raised by a
        // HeroControl. The target must also not already be on fire and must be on an enemy team.
        // This runs before DestroyBuff below, so a re-ignition is not counted.
        if ( iCanGetAScore != null
            && iBurnableGeneric != null
            && !iBurnableGeneric.IsMirrorImageClone
            && iBurnableGeneric.ResurrectCaster as HeroControl == null
            && !iBurnableGeneric.IsBuffInCollection ( BuffType.OnFire )
            && ( iBurnable.Team & enemyTeams ) == iBurnable.Team )
        {
            _achievementsTracker.EnemiesOnFireIncrement ();
        }

        // Team is a bit set, and the check passes only if all of the target's bits are enemy bits.
        // For example, target 0b0100 with enemies 0b0110 passes, but target 0b0101 does not.
        if ( ( iBurnable.Team & enemyTeams ) == iBurnable.Team )
        {
            // Any existing fire buff is destroyed first, so a new ignition replaces the old one
            // instead of stacking. The old flame fades out on its own.
            iBurnable.DestroyBuff ( BuffType.OnFire );
            _instantiatedBuff = Instantiate ( _onFireBuffPrefab, iBurnable.Transform.position, Quaternion.identity ) as GameObject;
            _instantiatedBuff.transform.parent = iBurnable.Transform;
            _buffOnFire = _instantiatedBuff.GetComponent<BuffOnFire> ();
            // The flame is spawned at the target's burn position and parented under the buff, so
            // it follows the buff until destruction detaches it.
            GameObject fireEffect = _effectsController.CreateEffectFlameOnFireBuff ( iBurnable.GetBurnPosition () );
            fireEffect.transform.parent = _buffOnFire.transform;
            _buffOnFire.ICanGainLosePower = iCanGainLosePower;
            _buffOnFire.ICanGetAScore = iCanGetAScore;
            _buffOnFire.IBurnable = iBurnable;
            _buffOnFire.Duration = duration;
            _buffOnFire.ProcessedDamageTotal = processedDamageTotal;
            _buffOnFire.FlameEffectGO = fireEffect;
            _buffOnFire.FlameParticleEmitControl = fireEffect.GetComponent<E_Control_ParticleEmitControl> ();
            // Initialize runs last because it reads ProcessedDamageTotal and checks invincibility.
            // If the target is invincible, it destroys the buff along with its flame child.
            _buffOnFire.Initialize ();
        }
    }

    public void ApplyColdSlowBuff ( int powerLevel, IColdSlowable iColdSlowable, float duration, Team enemyTeams )
    {
        // Null, invincible and untargettable targets are rejected before the team check.
        if ( iColdSlowable == null )
        {
            return;
        }
        if ( !_buffsHitCorpses
            && ActorStateChecker.IsCorpseOrInCorpseTransition ( iColdSlowable as Actor ) )
        {
            return;
        }
        if ( iColdSlowable.Invincible )
        {
            return;
        }
        IInvincibleUntargettable iInvincibleUntargettable = iColdSlowable as IInvincibleUntargettable;
        if ( iInvincibleUntargettable != null
            && iInvincibleUntargettable.InvincibleUntargettable )
        {
            return;
        }
        if ( ( iColdSlowable.Team & enemyTeams ) == iColdSlowable.Team )
        {
            // Cold slow does not stack. An existing BuffColdSlow is refreshed with the new power
            // level and duration instead of creating a second instance.
            IBuff iBuff = iColdSlowable.GetBuffFromCollection ( BuffType.ColdSlow );
            BuffColdSlow buffColdSlow = iBuff as BuffColdSlow;
            if ( buffColdSlow == null )
            {
                _instantiatedBuff = Instantiate ( _coldSlowBuffPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
                _instantiatedBuff.transform.parent = iColdSlowable.Transform;
                _buffColdSlow = _instantiatedBuff.GetComponent<BuffColdSlow> ();
                _buffColdSlow.PowerLevel = powerLevel;
                _buffColdSlow.IColdSlowable = iColdSlowable;
                _buffColdSlow.Duration = duration;
                _buffColdSlow.EffectsController = _effectsController;
                _buffColdSlow.Initialize ();
            }
            else
            {
                buffColdSlow.ReInitialize ( powerLevel, duration );
            }
        }
    }
    public void ApplyFrozenBuff ( float duration, IFreezable iFreezable, Team enemyTeams, Vector3 direction )
    {
        // Zero or negative durations create no frozen buff.
        if ( duration <= 0 )
        {
            return;
        }
        if ( !_buffsHitCorpses
            && ActorStateChecker.IsCorpseOrInCorpseTransition ( iFreezable as Actor ) )
        {
            return;
        }
        if ( ( iFreezable.Team & enemyTeams ) == iFreezable.Team )
        {
            // Only targets in control of themselves are frozen. For any other target, nothing
            // changes, including any frozen buff it already has.
            if ( iFreezable.HasControlOverSelf () )
            {
                iFreezable.DestroyBuff ( BuffType.Frozen );
                _instantiatedBuff = Instantiate ( _frozenBuffPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
                _instantiatedBuff.transform.parent = iFreezable.Transform;
                _buffFrozen = _instantiatedBuff.GetComponent<BuffFrozen> ();
                _buffFrozen.IFreezable = iFreezable;
                _buffFrozen.Duration = duration;
                _buffFrozen.EffectsController = _effectsController;
                _buffFrozen.Direction = direction;
                _buffFrozen.Initialize ();
            }
        }
    }

    /// <summary>
    /// This method and the total damage, armor and flat damage methods make no corpse, team or
    /// duplicate checks. Each call creates a separate buff instance.
    /// </summary>
    public void ApplyDamageFactorBuff ( IDamageFactorBuffable iDamageFactorBuffable, float damageFactor, float duration )
    {
        _instantiatedBuff = Instantiate ( _damageFactorBuffPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
        _instantiatedBuff.transform.parent = iDamageFactorBuffable.Transform;
        _buffDamageFactor = _instantiatedBuff.GetComponent<BuffDamageFactor> ();
        _buffDamageFactor.DamageFactor = damageFactor;
        _buffDamageFactor.Duration = duration;
        _buffDamageFactor.IDamageFactorBuffable = iDamageFactorBuffable;
        _buffDamageFactor.Initialize ();
    }

    public void ApplyTotalDamageMultBuff ( ITotalDamageMultBuffable iTotalDamageMultBuffable, float totalDamageMult, float duration )
    {
        _instantiatedBuff = Instantiate ( _totalDamageMultBuffPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
        _instantiatedBuff.transform.parent = iTotalDamageMultBuffable.Transform;
        _buffTotalDamageMult = _instantiatedBuff.GetComponent<BuffTotalDamageMult> ();
        _buffTotalDamageMult.TotalDamageMult = totalDamageMult;
        _buffTotalDamageMult.Duration = duration;
        _buffTotalDamageMult.ITotalDamageMultBuffable = iTotalDamageMultBuffable;
        _buffTotalDamageMult.Initialize ();
    }

    public void ApplyTotalDamageTakenMultBuff ( ITotalDamageTakenMultBuffable iTotalDamageTakenMultBuffable, float totalDamageTakenMult, float duration )
    {
        _instantiatedBuff = Instantiate ( _totalDamageTakenMultBuffPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
        _instantiatedBuff.transform.parent = iTotalDamageTakenMultBuffable.Transform;
        _buffTotalDamageTakenMult = _instantiatedBuff.GetComponent<BuffTotalDamageTakenMult> ();
        _buffTotalDamageTakenMult.TotalDamageTakenMult = totalDamageTakenMult;
        _buffTotalDamageTakenMult.Duration = duration;
        _buffTotalDamageTakenMult.ITotalDamageTakenMultBuffable = iTotalDamageTakenMultBuffable;
        _buffTotalDamageTakenMult.Initialize ();
    }

    public void ApplyArmorBuff ( IArmorBuffable iArmorBuffable, float armor, float duration )
    {
        _instantiatedBuff = Instantiate ( _armorBuffPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
        _instantiatedBuff.transform.parent = iArmorBuffable.Transform;
        _buffArmor = _instantiatedBuff.GetComponent<BuffArmor> ();
        _buffArmor.Armor = armor;
        _buffArmor.Duration = duration;
        _buffArmor.IArmorBuffable = iArmorBuffable;
        _buffArmor.Initialize ();
    }

    public void ApplyDamageFlatBuff ( IDamageFlatBuffable iDamageFlatBuffable, float damage, float duration )
    {
        _instantiatedBuff = Instantiate ( _damageFlatBuffPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
        _instantiatedBuff.transform.parent = iDamageFlatBuffable.Transform;
        _buffDamageFlat = _instantiatedBuff.GetComponent<BuffDamageFlat> ();
        _buffDamageFlat.Damage = damage;
        _buffDamageFlat.Duration = duration;
        _buffDamageFlat.IDamageFlatBuffable = iDamageFlatBuffable;
        _buffDamageFlat.Initialize ();
    }

    public void ApplyAuraSlowBuff ( int powerLevel, IAuraSlowable iAuraSlowable, float duration )
    {
        if ( !_buffsHitCorpses
            && ActorStateChecker.IsCorpseOrInCorpseTransition ( iAuraSlowable as Actor ) )
        {
            return;
        }
        // Aura slow replaces any existing aura slow and makes no team check.
        iAuraSlowable.DestroyBuff ( BuffType.AuraSlow );
        _instantiatedBuff = Instantiate ( _auraSlowBuffPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
        _instantiatedBuff.transform.parent = iAuraSlowable.Transform;
        _buffAuraSlow = _instantiatedBuff.GetComponent<BuffAuraSlow> ();
        _buffAuraSlow.PowerLevel = powerLevel;
        _buffAuraSlow.IAuraSlowable = iAuraSlowable;
        // A duration of 0 or less leaves CustomDuration unset.
        if ( duration > 0 )
        {
            _buffAuraSlow.CustomDuration = duration;
        }
        _buffAuraSlow.Initialize ();
    }

    public void ApplyMegaBuff ( IMegaBuffable iMegaBuffable, float duration )
    {
        if ( !_buffsHitCorpses
            && ActorStateChecker.IsCorpseOrInCorpseTransition ( iMegaBuffable as Actor ) )
        {
            return;
        }
        _instantiatedBuff = Instantiate ( _megaBuffPrefab, Vector3.zero, Quaternion.identity ) as GameObject;
        _instantiatedBuff.transform.parent = iMegaBuffable.Transform;
        BuffMega buffMega = _instantiatedBuff.GetComponent<BuffMega> ();
        // A duration of 0 or less leaves Duration as the instantiated prefab holds it.
        if ( duration > 0 )
        {
            buffMega.Duration = duration;
        }
        buffMega.IMegaBuffable = iMegaBuffable;
        // Initialize can destroy this object if the target refuses the buff, which is why nothing
        // is returned.
        buffMega.Initialize ();
    }
}
