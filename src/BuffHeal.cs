/*
 * Heal-over-time buff. Initialize fixes _damage as the power-level quantity plus the caster's
 * damage. Each frame then heals the IHealable target by that amount times frame time, until the
 * target is gone.
 */
using UnityEngine;

public class BuffHeal : BuffGenericInGame
{
    private IHealable _iHealable;
    public IHealable IHealable
    {
        set
        {
            _iHealable = value;
            // Both fields point at the same target, so the base class can register and unregister
            // this buff.
            _iBuffable = value;
        }
    }

    protected void ApplyEffect ( float healing )
    {
        if ( _iHealable == null )
        {
            DestroySelf ();
        }
        else
        {
            _iHealable.AcceptHealing ( healing );
        }
    }

    void Update ()
    {
        ApplyEffect ( Time.deltaTime * _damage );
    }

    public override void Initialize ()
    {
        base.Initialize ();
        // PowerLevel and CasterDamage must be set first. For example, quantity 4 plus caster
        // damage 6 heals 10 per second.
        _damage = _quantityFromPower + _casterDamage;
    }
}
