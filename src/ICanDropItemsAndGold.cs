/*
 * Actor that drops gold and items, with settable drop rates, power level, drop position and item
 * handler.
 */
using UnityEngine;

public interface ICanDropItemsAndGold
{
    void SetDropRateGold( float dropRateGold );
    void SetDropRateItems( float dropRateItem );
    int PowerLevel { get; }
    Vector3 PositionToDropItem { get; }
    ItemHandler ItemHandler { set; }
}
