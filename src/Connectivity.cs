/// <summary>
/// Connectivity levels, from fully operational down to no net and no checklist.
/// </summary>
public enum Connectivity
{
    FullyOperational,
    FullNetLocalCheckList,
    NoNetNoCheckList
}
