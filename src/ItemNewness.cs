/// <summary>
/// Item ownership states; NeverOwned is zero, the default value.
/// </summary>
public enum ItemNewness
{
	NeverOwned = 0,
	New,
	Seen,
	JustSold
}
