/// <summary>
/// Attack sound choices: none, ranged, slash, claw slash and Jackal.
/// </summary>
public enum AttackSound
{
	Nothing,
	Ranged,
	Slash,
	ClawSlash,
	Jackal
}
