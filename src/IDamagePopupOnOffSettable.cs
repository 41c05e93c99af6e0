/*
 * A write-only boolean property switches the implementer's damage popups.
 */
using UnityEngine;

public interface IDamagePopupOnOffSettable
{
	bool DamagePopupOn { set; }
}
