/// <summary>
/// Drop pool tiers: nothing, then low, standard, premium and boss.
/// </summary>
public enum DropPool
{
    Nothing = 0,
    Low,
    Standard,
    Premium,
    Boss
}
