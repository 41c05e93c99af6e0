/*
 * Holds thresholds that E_Control_SetEffectFraction reads; -1 turns a check off.
 */
using UnityEngine;

public class E_Control_EnableDisable : MonoBehaviour {

    public float disableIfLessThan = -1;
    public float disableIfMoreThan = -1;

    public E_Control_EnableDisable()
    {
    }

}
