/// <summary>
/// Where a force applies: center, collider top, or actual impact position.
/// </summary>
public enum ForcePosition
{
    Center,
    TopOfCollider,
    ActualImpactPosition,
}
