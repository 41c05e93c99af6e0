/*
 * Delegate type taking a pathfinding path and current position, returning an array of positions.
 */
using UnityEngine;

public delegate Vector3[] GetNextTargetDelegate( Pathfinding.Path p, Vector3 currentPosition );
