/*
 * An IBuffable that applies and ends a given BuffMega.
 */
using UnityEngine;

public interface IMegaBuffable : IBuffable
{
	void ApplyMegaBuff( BuffMega buffMega );
	void EndMegaBuff( BuffMega buffMega );
}
