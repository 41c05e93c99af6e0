/// <summary>
/// Global override for living on after hero death: none, live, or die.
/// </summary>
public enum GlobalOverrideLiveDespiteHeroDeath
{
    NoOverride = 0,
    Live,
    Die
}
