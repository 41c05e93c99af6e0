/// <summary>
/// Item quality grades, listed in order from Nothing up to Legendary.
/// </summary>
public enum ItemQuality
{
	Nothing,
	Poor,
	Common,
	UnCommon,
	Rare,
	Epic,
	Legendary
}
