/*
 * Timed damage-taken multiplier that stands apart from IBuff. Initialize adds TotalDamageTakenMult
 * to the target, and DestroySelf adds its negation, so the two calls cancel. Update ends it once
 * elapsed time passes Duration.
 */
using UnityEngine;

public class BuffTotalDamageTakenMult : MonoBehaviour
{
    [SerializeField]
    private float _totalDamageTakenMult;
    public float TotalDamageTakenMult
    {
        get
        {
            return _totalDamageTakenMult;
        }
        set
        {
            _totalDamageTakenMult = value;
        }
    }

    [SerializeField]
    private float _duration;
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

    private float _durationTracker;

    private ITotalDamageTakenMultBuffable _iTotalDamageTakenMultBuffable;
    public ITotalDamageTakenMultBuffable ITotalDamageTakenMultBuffable
    {
        set
        {
            _iTotalDamageTakenMultBuffable = value;
        }
    }

    void Update ()
    {
        _durationTracker += Time.deltaTime;
        if ( _durationTracker > _duration )
        {
            DestroySelf ();
        }
    }

    public void Initialize ()
    {
        // The ITotalDamageTakenMultBuffable setter must run before this call.
        _iTotalDamageTakenMultBuffable.TotalDamageTakenMultBuffDebuff ( _totalDamageTakenMult );
    }

    public void DestroySelf ()
    {
        if ( _iTotalDamageTakenMultBuffable != null )
        {
            // This cancels the earlier addition only if the field was not changed since
            // Initialize. For example, +0.2 is added at start and -0.2 at end.
            _iTotalDamageTakenMultBuffable.TotalDamageTakenMultBuffDebuff ( _totalDamageTakenMult * -1 );
        }
        Destroy ( gameObject );
    }
}
