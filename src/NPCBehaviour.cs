/// <summary>
/// Behaviour kinds an NPC carries; Normal, value zero, is the default.
/// </summary>
public enum NPCBehaviour
{
	Normal = 0,
	HeroResPet
}
