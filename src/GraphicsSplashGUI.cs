/*
 * On Awake, shows the current graphics quality level as localized text on a label, switched to the
 * current localization font.
 */
using UnityEngine;

public class GraphicsSplashGUI : MonoBehaviour
{

	[SerializeField]
	private UILabel _labelGraphicsLevel;

	void Awake()
	{
		_labelGraphicsLevel.font = Localization.instance.currentFont;
		_labelGraphicsLevel.text = Localization.instance.Get(
			GraphicsSelectPopup.GraphicsLevelToPopupListString(PlatformQuality.Instance.CurrentLevel));
	}
}
