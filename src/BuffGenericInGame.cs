/*
 * Base component for timed buffs attached to an IBuffable target. Each subclass sets _iBuffable
 * through its own typed setter and then calls Initialize, which registers the buff in the target's
 * collection. DestroySelf removes the buff from that collection before destroying its GameObject.
 * Setting PowerLevel looks up a magnitude in the inspector array and stores it in
 * _quantityFromPower, which subclasses read during Initialize. Duration and RemainingDuration
 * share _duration with _durationTracker, the elapsed time that subclasses advance each frame.
 */
using UnityEngine;

public class BuffGenericInGame : MonoBehaviour, IBuff
{
    public EffectsController EffectsController { get; set; }

    [SerializeField]
    private BuffType _buffType;

    [SerializeField]
    private BuffPolarity _buffPolarity;

    /// <summary>
    /// Magnitude for each power level, indexed by PowerLevel. The array must hold at least one
    /// entry, or the PowerLevel setter throws.
    /// </summary>
    [SerializeField]
    private float[] _quantityPerPowerLevelArr;

    public float Duration
    {
        get
        {
            return _duration;
        }
        set
        {
            _duration = value;
        }
    }

    private int _powerLevel;

    public int PowerLevel
    {
        get
        {
            return _powerLevel;
        }
        set
        {
            _powerLevel = value;
            // Only the upper end is clamped. With three entries, PowerLevel 5 uses index 2.
            if (_powerLevel >= _quantityPerPowerLevelArr.Length)
            {
                _quantityFromPower = _quantityPerPowerLevelArr[_quantityPerPowerLevelArr.Length - 1];
            }
            else
            {
                _quantityFromPower = _quantityPerPowerLevelArr[_powerLevel];
            }
        }
    }

    public BuffType BuffType
    {
        get
        {
            return _buffType;
        }
    }

    public BuffPolarity BuffPolarity
    {
        get
        {
            return _buffPolarity;
        }
    }

    protected float _casterDamage;

    public float CasterDamage
    {
        set
        {
            _casterDamage = value;
        }
    }

    protected float _quantityFromPower;
    protected float _damage;

    protected float _durationTracker;
    protected float _duration;

    /// <summary>
    /// Remaining time is total duration minus elapsed time. Setting it moves the end point: with
    /// elapsed 2 and value 3, _duration becomes 5.
    /// </summary>
    public float RemainingDuration
    {
        get
        {
            return _duration - _durationTracker;
        }
        set
        {
            _duration = _durationTracker + value;
        }
    }
    
    protected IBuffable _iBuffable;

    public Transform Transform
    {
        get
        {
            return transform;
        }
    }

    public virtual void DestroySelf()
    {
        if (_iBuffable != null)
        {
            _iBuffable.RemoveFromBuffCollection(this);
        }
        // Unity's bool check on an object is false once that object is destroyed, so a repeated
        // DestroySelf call skips Destroy.
        if (this)
        {
            Destroy(gameObject);
        }
    }

	// Use this for initialization
	public virtual void Initialize ()
    {
        // The subclass's target setter must run before this call, or the buff is never registered.
        if (_iBuffable != null)
        {
            _iBuffable.AddToBuffCollection(this);
        }
    }
}
