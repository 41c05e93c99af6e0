using UnityEngine;

public class GraphicsSelectPopup : MonoBehaviour
{
	// The popup list's entry (a localization key) for a graphics level.
	public static string GraphicsLevelToPopupListString(PlatformQuality.Level level)
	{
		switch (level)
		{
		case PlatformQuality.Level.Low:
			return "Low";
		case PlatformQuality.Level.High:
			return "High";
		// Medium, and any level without a case of its own, maps to "Medium".
		default:
			return "Medium";
		}
	}
}
