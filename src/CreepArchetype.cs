/// <summary>
/// Creep archetypes: standard, tank, or glass cannon.
/// </summary>
public enum CreepArchetype
{
    Standard,
    Tank,
    GlassCannon
}
