/// <summary>
/// Integer pathfinding tag constants for basic ground, breaking through destructables, and
/// stationary NPCs.
/// </summary>
public static class AstarTags
{
	public const int BASIC_GROUND = 0;
	public const int BREAK_THROUGH_DESTRUCTABLES = 1;
	public const int STATIONARY_NPC = 2;
}
