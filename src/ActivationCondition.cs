/// <summary>
/// Conditions for activation: distance, or line of sight.
/// </summary>
public enum ActivationCondition
{
    Distance = 0,
    LineOfSight
}
