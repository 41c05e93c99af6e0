/// <summary>
/// Four screen placements for a tutorial.
/// </summary>
public enum TutorialPivot
{
	BottomRight,
	TopRight,
	MidLeft,
	MidRight
}
