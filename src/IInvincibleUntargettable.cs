/*
 * Exposes one read-only flag for the invincible and untargettable state.
 */
using UnityEngine;

public interface IInvincibleUntargettable
{
	bool InvincibleUntargettable { get; }
}
