/*
 * One parameterless method grants an implementer knock-back immunity.
 */
using UnityEngine;

public interface IKnockBackImmunable
{
	void GrantKnockBackImmunity();
}
