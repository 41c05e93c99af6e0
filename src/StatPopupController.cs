/*
 * Shows one explanatory text popup under a given parent transform. The popup is either a copy of
 * the prefab or, when no prefab is set, a label built here with the icon controller's font and
 * scale. Every new request first destroys the popups still listed, so only one is shown at a time.
 * Each popup is also destroyed on its own after a set duration. The list may therefore hold popups
 * that are already gone, which DestroyPopups skips.
 */
using UnityEngine;
using System.Collections.Generic;

// The little popup that explains a stat or spell icon when it is tapped (ButtonStatIcon, ButtonSpellIcon).
public class StatPopupController : MonoBehaviour
{
	//a popup with a UILabel in it; without one a plain label is made
	[SerializeField]
	private GameObject _statPopupPrefab;
	[SerializeField]
	private Vector3 _popupOffset = new Vector3(0f, 40f, -20f);
	[SerializeField]
	private float _popupDuration = 3f;
	[SerializeField]
	private int _popupDepth = 20;

	private List<GameObject> _popups = new List<GameObject>();

	private static StatPopupController _instance;
	public static StatPopupController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(StatPopupController)) as StatPopupController;
				if (_instance == null)
				{
					GameObject go = new GameObject("_StatPopupController");
					_instance = go.AddComponent<StatPopupController>();
				}
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		_instance = null;
	}

	public void InitiateStatPopup(string popupText, Transform parent)
	{
		//one explanation at a time
		DestroyPopups();

		// Null or empty text still clears the old popup; it just shows no new one.
		if (string.IsNullOrEmpty(popupText))
		{
			return;
		}

		GameObject popupGO;
		UILabel label;
		if (_statPopupPrefab != null)
		{
			popupGO = Instantiate(_statPopupPrefab) as GameObject;
			popupGO.transform.parent = parent;
			// Changing the parent keeps the world scale, so the local scale is reset to one
			// afterwards.
			popupGO.transform.localScale = Vector3.one;
			label = popupGO.GetComponentInChildren<UILabel>();
		}
		else
		{
			IconController iconController = IconController.Instance;
			popupGO = new GameObject("StatPopup");
			popupGO.layer = 10;
			popupGO.transform.parent = parent;
			popupGO.transform.localScale = iconController.CommonFontSizeSmall;
			label = popupGO.AddComponent<UILabel>();
			label.font = iconController.Font;
			label.depth = _popupDepth;
			label.pivot = UIWidget.Pivot.Center;
		}
		// The offset is applied after parenting, so it is relative to the parent; with the default
		// it sits 40 units above and 20 units toward the camera.
		popupGO.transform.localPosition = _popupOffset;

		// A prefab with no UILabel among its children still appears, but no text is set on it.
		if (label != null)
		{
			label.text = popupText;
		}

		_popups.Add(popupGO);
		// The timed destroy turns this list entry into one that compares equal to null.
		Destroy(popupGO, _popupDuration);
	}

	public void DestroyPopups()
	{
		for (int i = 0; i < _popups.Count; i++)
		{
			if (_popups[i] != null)
			{
				// The popup is deactivated first because Destroy only takes effect at the end of
				// the frame.
				NGUITools.SetActive(_popups[i], false);
				Destroy(_popups[i]);
			}
		}
		_popups.Clear();
	}
}
