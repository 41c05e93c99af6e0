/*
 * One method reports the world position an implementer's popups use.
 */
using UnityEngine;

public interface IGeneratePopups
{
	Vector3 GetPopupPosition();
}
