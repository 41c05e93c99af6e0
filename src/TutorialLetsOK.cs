/// <summary>
/// Three tutorial values, one for each named step.
/// </summary>
public enum TutorialLetsOK
{
	LetsBuy,
	LetsEquip,
	LetsUseBlessings
}
