/// <summary>
/// Equipment slots an item fills; Weapon comes first, with value zero.
/// </summary>
public enum ItemSlot
{
	Weapon,
	Shield,
	Accessory,
	Armor,
	Costume
}
