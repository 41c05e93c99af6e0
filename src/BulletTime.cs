/*
 * Slow-motion effect that survives scene loads. Reset starts it, and Update then holds
 * Time.timeScale at targetTimeScale for duration seconds. It then eases the scale back to 1 over
 * lerpDuration, and finally sets exactly 1 and stops. Timing uses realtimeSinceStartup because
 * scaled time would itself be slowed.
 */
using UnityEngine;

public class BulletTime : MonoBehaviour
{
    [SerializeField]
    private float targetTimeScale = 0.3f;
    [SerializeField]
    private float duration = 3.0f;
    [SerializeField]
    private float lerpDuration = 1.0f;

    private float startTime;
    public bool _active;

    void Awake ()
    {
        DontDestroyOnLoad ( gameObject );
    }

    public void Reset ()
    {
        startTime = Time.realtimeSinceStartup;
        _active = true;
    }

    void Update ()
    {
        if ( _active )
        {
            if ( Time.realtimeSinceStartup > startTime + duration + lerpDuration )
            {
                Time.timeScale = 1.0f;
                _active = false;
            }
            else
            {
                if ( Time.realtimeSinceStartup < startTime + duration )
                {
                    Time.timeScale = targetTimeScale;
                }
                else
                {
                    // The lerp factor runs from 0 to 1 across the ease window. For example, with
                    // duration 3, lerpDuration 1 and target 0.3, at 3.5 s after Reset the factor
                    // is 0.5 and timeScale is 0.65.
                    Time.timeScale = Mathf.Lerp ( targetTimeScale, 1.0f, 1 - ( ( startTime + duration + lerpDuration - Time.realtimeSinceStartup ) / lerpDuration ) );
                }
            }
        }
    }
}
