/// <summary>
/// Buff polarity with fixed values: Nuetral 0, Positive 1, Negative 2.
/// </summary>
public enum BuffPolarity
{
    Nuetral = 0,
    Positive = 1,
    Negative = 2
}
