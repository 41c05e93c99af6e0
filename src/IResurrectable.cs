/*
 * Empty interface with no members; it only tags implementing types.
 */
using UnityEngine;

public interface IResurrectable
{
}
