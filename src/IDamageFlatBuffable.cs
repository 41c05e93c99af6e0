/*
 * An IBuffable with one method taking a flat float damage amount.
 */
using UnityEngine;

public interface IDamageFlatBuffable : IBuffable
{
	void DamageFlatBuffDebuff( float damage );
}
