/*
 * Sets rag-doll-on-toss and exposes the rag doll's XZ and Y velocities.
 */
using UnityEngine;

public interface ITossable
{
	void SetRagDollOnToss( bool ragDollOnToss );
	float RagDollXZVelocity { get; }
	float RagDollYVelocity { get; }
}
