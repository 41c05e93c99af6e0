/*
 * Contract for picking up an integer amount of gold.
 */
using UnityEngine;

public interface ICanPickupGold
{
    void PickUpGold( int goldAmount );
}
