/*
 * An IBuffable with one method accepting a float healing amount.
 */
using UnityEngine;

public interface IHealable : IBuffable
{
	void AcceptHealing( float healing );
}
