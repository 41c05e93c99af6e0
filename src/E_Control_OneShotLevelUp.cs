using UnityEngine;

/// <summary>
/// Carries only its threshold; this class has no behaviour of its own.
/// </summary>
public class E_Control_OneShotLevelUp : MonoBehaviour {

    // E_Control_SetEffectFraction activates this object once the effect fraction passes it.
    public float requiredPower;

    public E_Control_OneShotLevelUp()
    {
    }

}
