/// <summary>
/// Fire wall timing: immediate or delayed.
/// </summary>
public enum FireWallType
{
    Immediate,
    Delayed
}
