/// <summary>
/// NoImpact is zero, so an unset field of this type reads as NoImpact.
/// </summary>
public enum ImpactOnGraph
{
	NoImpact = 0,
	BreakThroughTag,
	Obstacle
}
