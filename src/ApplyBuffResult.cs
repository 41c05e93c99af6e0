/// <summary>
/// Result of ProcessCurrentNonStackableBuff: apply as a new buff, or skip it.
/// </summary>
public enum ApplyBuffResult
{
    ApplyAndNew = 0,
    DontApply
}
