/// <summary>
/// Starts the inherited finger animation once the object is active.
/// </summary>
public class TutorialTapToMoveAnimated : TutorialAnimatedFingerGUI
{
	protected override void Update()
	{
		if (base.gameObject.activeInHierarchy && !_initialized)
		{
			Initialize();
		}
	}
}
