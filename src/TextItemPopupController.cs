/*
 * Shows queued texts one after another on a single label. Each text is looked up as a localization
 * key, shown at full alpha for the display time, and then faded to zero over the fade time. One
 * coroutine drains the whole queue, and the _showing flag keeps a second one from starting. Texts
 * added while the coroutine runs are picked up by its loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Short texts popping up over the game ("Checkpoint", "Secret Found!", announcements), one after the
// other: each shows for a while, then fades away.
public class TextItemPopupController : MonoBehaviour
{
	// SET
	[SerializeField]
	private UILabel _popupLabel;
	[SerializeField]
	private float _displayTime = 2f;
	[SerializeField]
	private float _fadeTime = 0.5f;

	// INTERNAL
	private Queue<string> _textQueue = new Queue<string>();
	private bool _showing;

	private static TextItemPopupController _instance;
	public static TextItemPopupController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(TextItemPopupController)) as TextItemPopupController;
				if (_instance == null)
				{
					GameObject go = new GameObject("_TextItemPopupController");
					_instance = go.AddComponent<TextItemPopupController>();
				}
			}
			return _instance;
		}
	}

	void OnDisable()
	{
		_instance = null;
		// Disabling stops the running coroutine, so the flag is reset to let a later call start a
		// new one; queued texts are kept.
		_showing = false;
	}

	void Awake()
	{
		if (_popupLabel == null)
		{
			GameObject labelGO = new GameObject("PopupTextLabel");
			labelGO.transform.parent = transform;
			_popupLabel = labelGO.AddComponent<UILabel>();
		}
		// The label stays hidden until the first text is shown.
		NGUITools.SetActive(_popupLabel.gameObject, false);
	}

	public void PopupTextLabel(string text)
	{
		_textQueue.Enqueue(text);
		// An inactive object cannot start a coroutine; the text stays queued until a later call
		// arrives while the object is active.
		if (!_showing && gameObject.activeInHierarchy)
		{
			StartCoroutine(ShowPopupsCR());
		}
	}

	private IEnumerator ShowPopupsCR()
	{
		_showing = true;
		while (_textQueue.Count > 0)
		{
			// Get returns the key itself when the current language has no entry for it.
			_popupLabel.text = Localization.instance.Get(_textQueue.Dequeue());
			_popupLabel.alpha = 1f;
			NGUITools.SetActive(_popupLabel.gameObject, true);
			yield return new WaitForSeconds(_displayTime);
			// After the wait, the component may have been destroyed, in which case the coroutine
			// stops.
			if (this == null)
			{
				yield break;
			}
			float fraction = 0f;
			while (fraction < 1f)
			{
				// With a fade time of 0.5 and frames of 0.1 seconds, the fade takes five frames; a
				// fade time of zero jumps straight to transparent.
				fraction = _fadeTime > 0f ? fraction + Time.deltaTime / _fadeTime : 1f;
				_popupLabel.alpha = Mathf.Lerp(1f, 0f, fraction);
				yield return null;
				if (this == null)
				{
					yield break;
				}
			}
			NGUITools.SetActive(_popupLabel.gameObject, false);
		}
		_showing = false;
	}
}
