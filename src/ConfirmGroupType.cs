/// <summary>
/// What a confirmation group asks about: nothing, exiting, restarting the level, or risking loot.
/// </summary>
public enum ConfirmGroupType
{
    Nothing,
    ExitLevel,
    RestartLevel,
    RiskLoot
}
