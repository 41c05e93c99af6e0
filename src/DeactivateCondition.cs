/// <summary>
/// Deactivation condition: never, or by distance.
/// </summary>
public enum DeactivateCondition
{
    Never = 0,
    Distance
}
