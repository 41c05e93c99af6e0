/*
 * An IBuffable that takes a frozen flag and reports self-control.
 */
using UnityEngine;

public interface IFreezable : IBuffable
{
	void ApplyFrozenStatus( bool frozen );
	bool HasControlOverSelf();
}
