/// <summary>
/// Costume choices: none, normal, Reaper, Juggernaut and Dragon.
/// </summary>
public enum Costume
{
	Nothing,
	Normal,
	Reaper,
	Juggernaut,
	Dragon
}
