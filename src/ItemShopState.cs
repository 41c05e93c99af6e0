/// <summary>
/// An item's shop state: none, available, stats hidden or locked.
/// </summary>
public enum ItemShopState
{
	Nothing,
	Available,
	HiddenStats,
	Locked
}
