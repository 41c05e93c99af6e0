/*
 * One method sets whether an implementer lives on despite a lost life.
 */
using UnityEngine;

public interface ILiveDespiteLifeLostSettable
{
	void SetLiveDespiteLifeLost( bool live );
}
