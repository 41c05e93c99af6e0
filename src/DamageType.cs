/// <summary>
/// Damage kinds: normal, fire, ice, and normal damage ignoring armor or damage reduction.
/// </summary>
public enum DamageType
{
    normal,
    fire,
    ice,
    ignoreArmorNormal,
    IgnoreDamageReductionNormal
}
