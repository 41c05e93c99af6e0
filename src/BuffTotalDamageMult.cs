/*
 * Timed damage multiplier that stands apart from IBuff. Initialize adds TotalDamageMult to the
 * target, and DestroySelf adds its negation, so the pair cancels out. Update ends it once elapsed
 * time passes Duration.
 */
using UnityEngine;

public class BuffTotalDamageMult : MonoBehaviour
{
    [SerializeField]
    private float _totalDamageMult;
    public float TotalDamageMult
    {
        get
        {
            return _totalDamageMult;
        }
        set
        {
            _totalDamageMult = value;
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

    private ITotalDamageMultBuffable _iTotalDamageMultBuffable;
    public ITotalDamageMultBuffable ITotalDamageMultBuffable
    {
        set
        {
            _iTotalDamageMultBuffable = value;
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
        // The target setter must run before this call.
        _iTotalDamageMultBuffable.TotalDamageMultBuffDebuff ( _totalDamageMult );
    }

    public void DestroySelf ()
    {
        if ( _iTotalDamageMultBuffable != null )
        {
            // The removal uses the current field value, so it cancels the addition only if
            // TotalDamageMult was not changed in between. For example, +0.5 is added at start and
            // -0.5 at end.
            _iTotalDamageMultBuffable.TotalDamageMultBuffDebuff ( _totalDamageMult * -1 );
        }
        Destroy ( gameObject );
    }
}
