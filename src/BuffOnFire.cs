/*
 * Damage-over-time fire buff. The controller sets the target, the attacker's power and score
 * interfaces, duration, damage rate and flame effect, then calls Initialize. Each frame
 * ApplyEffect advances elapsed time and passes the per-second rate times frame time to the
 * target's Burn. The buff ends once Duration is reached or the target is gone. DestroySelf stops
 * the flame particles and detaches the flame object, so it lingers for two seconds after the buff
 * itself is destroyed.
 */
using UnityEngine;

public class BuffOnFire : BuffGenericInGame
{
    private IBurnable _iBurnable;

    public IBurnable IBurnable
    {
        set
        {
            _iBurnable = value;
            _iBuffable = value;
        }
    }

    private ICanGainLosePower _iCanGainLosePower;

    public ICanGainLosePower ICanGainLosePower
    {
        get
        {
            return _iCanGainLosePower;
        }
        set
        {
            _iCanGainLosePower = value;
        }
    }

	private ICanGetAScore _iCanGetAScore;
	
    public ICanGetAScore ICanGetAScore
    {
        get
        {
            return _iCanGetAScore;
        }
        set
        {
            _iCanGetAScore = value;
        }
    }
	
    private GameObject _flameEffectGO;

    public GameObject FlameEffectGO
    {
        set
        {
            _flameEffectGO = value;
        }
    }

    private E_Control_ParticleEmitControl _flameParticleEmitControl;

    public E_Control_ParticleEmitControl FlameParticleEmitControl
    {
        set
        {
            _flameParticleEmitControl = value;
        }
    }

    private float _processedDamageTotal;

    public float ProcessedDamageTotal
    {
        set
        {
            _processedDamageTotal = value;
        }
    }

    private float _damagePerSecond;

    protected void ApplyEffect ()
    {
        _durationTracker += Time.deltaTime;
        // This is the damage for one frame. For example, 20 per second at a 0.05 s frame deals 1.
        float damage = _damagePerSecond * Time.deltaTime;

        // The end check runs before Burn, so the frame that reaches Duration deals no damage.
        if ( _durationTracker >= _duration
            || _iBurnable == null )
        {
            DestroySelf ();
        }
        else
        {
            _iBurnable.Burn ( _iCanGainLosePower, damage, DamageType.fire, _iCanGetAScore );
        }
    }

    void Update ()
    {
        ApplyEffect ();
    }

    public override void Initialize ()
    {
        // A missing or invincible target gets no buff. Plain Destroy suffices because nothing was
        // registered yet, and it also removes the flame child.
        if ( _iBurnable == null
            || _iBurnable.Invincible )
        {
            Destroy ( gameObject );
        }
        else
        {
            base.Initialize ();
            CalculateDamagePerSecond ();
        }
    }

    private void CalculateDamagePerSecond ()
    {
        // The total passed in is used directly as the per-second rate, with no division by
        // Duration.
        _damagePerSecond = _processedDamageTotal;
    }

    public override void DestroySelf ()
    {
        if ( _flameParticleEmitControl != null )
        {
            _flameParticleEmitControl.SetParticlesEmit ( false );
            // Detaching keeps the flame from being destroyed along with this GameObject, so
            // existing particles can finish over the 2 second delay.
            _flameEffectGO.transform.parent = null;
            Destroy ( _flameEffectGO, 2f );
        }
        base.DestroySelf ();
    }
}
