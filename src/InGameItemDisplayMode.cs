/// <summary>
/// Nothing is zero, so an unset field of this type reads as Nothing.
/// </summary>
public enum InGameItemDisplayMode
{
	Nothing = 0,
	LevelComplete,
	Death,
	EndlessLevelRespite
}
