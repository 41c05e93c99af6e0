/*
 * Contract for movers sent toward a destination waypoint.
 */
using UnityEngine;

public interface ICanMove
{
    void MoveToWaypoint( Vector3 destination );
}
