/// <summary>
/// Energy beam rotation without a target: none, clockwise, anticlockwise, or between points.
/// </summary>
public enum EnergyBeamNoTargetRotateMode
{
	Nothing,
	ClockWise,
	AntiClockWise,
	BetweenPoints
}
