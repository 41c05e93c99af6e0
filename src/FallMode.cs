/// <summary>
/// Fall mode: preset, or dependent on the projectile.
/// </summary>
public enum FallMode
{
    Preset,
    ProjectileDependant
}
