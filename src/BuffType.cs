/// <summary>
/// Buff kinds with fixed integer values, from Nothing 0 to Mega 6.
/// </summary>
public enum BuffType
{
    Nothing = 0,
    Heal = 1,
    OnFire = 2,
    ColdSlow = 3,
    AuraSlow = 4,
    Frozen = 5,
    Mega = 6
}
