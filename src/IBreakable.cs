/*
 * Breakable object with a settable impact origin and a Break method.
 */
using UnityEngine;

public interface IBreakable
{
    void Break();
    Vector3 ImpactOrigin { set; }
}
