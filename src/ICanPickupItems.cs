/*
 * Item picker exposing power level and accepting picked-up items.
 */
using UnityEngine;

public interface ICanPickupItems
{
    void PickUpItem( PickedUpItem pickedUpItem );
    int PowerLevel { get; }
}
