/*
 * Contract for knockback sources that can stop a rush.
 */
using UnityEngine;

public interface ICanKnockBack
{
    void StopRush();
}
