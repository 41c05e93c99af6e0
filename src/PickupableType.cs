/// <summary>
/// What a pickup gives: gold or an item, numbered 0 and 1 in that order.
/// </summary>
public enum PickupableType
{
	Gold,
	Item
}
