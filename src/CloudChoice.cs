/// <summary>
/// Three-state cloud choice: not yet made, yes, or no.
/// </summary>
public enum CloudChoice
{
    NotYetMade,
    Yes,
    No
}
