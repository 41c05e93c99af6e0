/// <summary>
/// Two settings: all spells share one range, or each has its own.
/// </summary>
public enum SpellsMaxRangeSetting
{
	AllSameRange,
	IndividualRanges
}
