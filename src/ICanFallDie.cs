/*
 * Contract for anything that can die by falling.
 */
using UnityEngine;

public interface ICanFallDie
{
    void FallDie();
}
