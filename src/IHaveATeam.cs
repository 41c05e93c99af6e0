/*
 * Exposes a read-only Team for the implementing object.
 */
using UnityEngine;

public interface IHaveATeam
{
	Team Team { get; }
}
