/*
 * Empty interface with no members; implementing it only tags the type.
 */
using UnityEngine;

public interface IEquippable
{
}
