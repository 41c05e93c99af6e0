/*
 * Serializable settings for one cut scene, edited through the private serialized fields. They
 * cover fade timings and a screen color for the start and the end, a black-screen delay at the
 * start, an animation clip, and dialogue lines with optional manual start and end times. Each
 * property reads or writes its field directly, with no checks.
 */
using UnityEngine;

[System.Serializable]
public class CutSceneInfo  {
	[SerializeField]
	private float _fadeInTimeBegin;
	[SerializeField]
	private float _fadeOutTimeBegin;
	[SerializeField]
	private Color _colorBegin;
	[SerializeField]
	private float _blackScreenDelayBegin;
	[SerializeField]
	private bool _putDialogueInFrontOfBlackScreenBegin;
	
	/// <summary>
	/// The end group has only fade times and a color, with no delay or dialogue-placement flag like
	/// the begin group.
	/// </summary>
	[SerializeField]
	private float _fadeInTimeEnd;
	[SerializeField]
	private float _fadeOutTimeEnd;
	[SerializeField]
	private Color _colorEnd;


	[SerializeField]
	private AnimationClip _aniClip;

	/// <summary>
	/// _hasDialogue, _manualDialogueTiming and _textInScreenCenter start as false; the other fields
	/// take serialized values or type defaults.
	/// </summary>
	[SerializeField]
	private bool _hasDialogue=false;
	[SerializeField]
	private string[] _dialogueArr;
	[SerializeField]
	private bool _manualDialogueTiming=false;
	/// <summary>
	/// The start-time and end-time arrays are kept apart from _dialogueArr, and nothing in this
	/// class keeps their lengths equal to it.
	/// </summary>
	[SerializeField]
	private float[] _manualDialogueStartTimesArr;
	[SerializeField]
	private float[] _manualDialogueEndTimesArr;
	[SerializeField]
	private bool _textInScreenCenter=false;

	public bool TextInScreenCenter {
		get {
			return _textInScreenCenter;
		}
		set {
			_textInScreenCenter = value;
		}
	}

	public float[] ManualDialogueStartTimesArr {
		get {
			return _manualDialogueStartTimesArr;
		}
		set {
			_manualDialogueStartTimesArr = value;
		}
	}

	public float[] ManualDialogueEndTimesArr {
		get {
			return _manualDialogueEndTimesArr;
		}
		set {
			_manualDialogueEndTimesArr = value;
		}
	}

	public bool ManualDialogueTiming {
		get {
			return _manualDialogueTiming;
		}
		set {
			_manualDialogueTiming = value;
		}
	}

	public float BlackScreenDelayBegin {
		get {
			return _blackScreenDelayBegin;
		}
		set {
			_blackScreenDelayBegin = value;
		}
	}

	public bool PutDialogueInFrontOfBlackScreenBegin {
		get {
			return _putDialogueInFrontOfBlackScreenBegin;
		}
		set {
			_putDialogueInFrontOfBlackScreenBegin = value;
		}
	}

	public bool HasDialogue {
		get {
			return _hasDialogue;
		}
		set {
			_hasDialogue = value;
		}
	}

	public string[] DialogueArr {
		get {
			return _dialogueArr;
		}
		set {
			_dialogueArr = value;
		}
	}

	public AnimationClip AnimationClip {
		get {
			return _aniClip;
		}
		set {
			_aniClip = value;
		}
	}

	public float FadeInTimeBegin {
		get {
			return _fadeInTimeBegin;
		}
		set {
			_fadeInTimeBegin = value;
		}
	}

	public float FadeOutTimeBegin {
		get {
			return _fadeOutTimeBegin;
		}
		set {
			_fadeOutTimeBegin = value;
		}
	}

	public Color ColorBegin {
		get {
			return _colorBegin;
		}
		set {
			_colorBegin = value;
		}
	}

	public float FadeInTimeEnd {
		get {
			return _fadeInTimeEnd;
		}
		set {
			_fadeInTimeEnd = value;
		}
	}

	public float FadeOutTimeEnd {
		get {
			return _fadeOutTimeEnd;
		}
		set {
			_fadeOutTimeEnd = value;
		}
	}

	public Color ColorEnd {
		get {
			return _colorEnd;
		}
		set {
			_colorEnd = value;
		}
	}
}
