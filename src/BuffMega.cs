/*
 * Exclusive size and knock-back buff. Initialize asks the IMegaBuffable target how to treat its
 * current non-stackable buff, and only on ApplyAndNew does it register and apply this one. The
 * target reads the knock-back and scale values through the getters. Each frame adds elapsed time
 * and ends the buff once Duration is reached. DestroySelf tells the target to end the effect
 * before the base class unregisters and destroys it.
 */
using UnityEngine;

public class BuffMega : BuffGenericInGame
{
    private IMegaBuffable _iMegaBuffable;
    public IMegaBuffable IMegaBuffable
    {
        set
        {
            _iMegaBuffable = value;
            _iBuffable = value;
        }
    }

    [SerializeField]
    private float _knockBackPower = 10f;

    public float KnockBackPower
    {
        get
        {
            return _knockBackPower;
        }
    }

    [SerializeField]
    private float _knockBackYPower = 2f;

    public float KnockBackYPower
    {
        get
        {
            return _knockBackYPower;
        }
    }

    [SerializeField]
    private float _knockBackDamage = 100f;

    public float KnockBackDamage
    {
        get
        {
            return _knockBackDamage;
        }
    }

    [SerializeField]
    private Vector3 _scaleTo = new Vector3 ( 1.5f, 1.5f, 1.5f );

    public Vector3 ScaleTo
    {
        get
        {
            return _scaleTo;
        }
    }

    [SerializeField]
    private float _scaleSpeed = 1f;

    public float ScaleSpeed
    {
        get
        {
            return _scaleSpeed;
        }
    }

    public override void Initialize ()
    {
        // Any other ApplyBuffResult value leaves this object alive but unregistered and unapplied,
        // since the switch has no default case.
        switch ( _iMegaBuffable.ProcessCurrentNonStackableBuff ( this ) )
        {
            case ApplyBuffResult.ApplyAndNew:
            {
                base.Initialize ();
                _iMegaBuffable.ApplyMegaBuff ( this );
                break;
            }

            case ApplyBuffResult.DontApply:
            {
                // Plain Destroy is used because nothing was registered or applied, so there is
                // nothing to undo.
                Destroy ( gameObject );
                break;
            }
        }

    }

    private void Update ()
    {
        _durationTracker += Time.deltaTime;
        // The >= comparison means a buff whose elapsed time exactly equals Duration ends on that
        // frame.
        if ( _durationTracker >= _duration )
        {
            DestroySelf ();
        }
    }

    public override void DestroySelf ()
    {
        if ( _iMegaBuffable != null )
        {
            _iMegaBuffable.EndMegaBuff ( this );
        }
        base.DestroySelf ();
    }
}
