/*
 * Empty interface: implementing it adds no members, only a type tag.
 */
using UnityEngine;

public interface ICanTriggerCheckpoints
{
}
