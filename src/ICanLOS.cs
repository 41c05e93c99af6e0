/*
 * Line-of-sight source exposing eye height and transform.
 */
using UnityEngine;

public interface ICanLOS
{
    float EyeHeight { get; }
    Transform Transform { get; }
}
