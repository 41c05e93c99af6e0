/// <summary>
/// Sets an item may belong to; Nothing is zero, meaning none.
/// </summary>
public enum ItemSet
{
	Nothing = 0,
	Reaper,
	Juggernaut,
	Dragon
}
