// Stand-in for NGUI 2.x, written for this project from the game's calls (src/): widgets, labels,
// sprites, grid and table layout, slider and scroll bar values, panels, localization and NGUITools.
// Nothing is drawn; the members the game uses keep their values and the layout moves real transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] Color mColor = Color.white;
	[SerializeField] Pivot mPivot = Pivot.Center;
	[SerializeField] int mDepth;

	public Color color { get { return mColor; } set { mColor = value; } }
	public float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	// Size in local units before the transform's scale (a sprite is one unit square).
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	// Snaps the local position to whole pixels.
	public virtual void MakePixelPerfect()
	{
		// Only the position is rounded in this stub. NGUI's sprite also resets its scale to the
		// sprite's pixel size, so here a new sprite name keeps the old scale.
		Vector3 p = transform.localPosition;
		p.x = Mathf.Round(p.x);
		p.y = Mathf.Round(p.y);
		transform.localPosition = p;
	}

	// The widget's rectangle in its own local space, placed by the pivot.
	internal void LocalRect(out Vector2 min, out Vector2 max)
	{
		Vector2 size = relativeSize;
		float fx = 0.5f, fy = 0.5f;
		switch (mPivot)
		{
			case Pivot.TopLeft: case Pivot.Left: case Pivot.BottomLeft: fx = 0f; break;
			case Pivot.TopRight: case Pivot.Right: case Pivot.BottomRight: fx = 1f; break;
		}
		switch (mPivot)
		{
			case Pivot.TopLeft: case Pivot.Top: case Pivot.TopRight: fy = 1f; break;
			case Pivot.BottomLeft: case Pivot.Bottom: case Pivot.BottomRight: fy = 0f; break;
		}
		min = new Vector2(-fx * size.x, -fy * size.y);
		max = new Vector2((1f - fx) * size.x, (1f - fy) * size.y);
	}
}

public class UIFont : Object { }
public class UIAtlas : Object { }

public class UILabel : UIWidget
{
	const float CharWidth = 0.5f;
	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;
	[SerializeField] int mLineWidth;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	public UIFont font { get { return mFont; } set { mFont = value; } }
	public int lineWidth { get { return mLineWidth; } set { mLineWidth = value; } }

	// Width in font-size units (every character half a unit wide), height in lines; lineWidth (in pixels,
	// so divided by the label's scale) wraps the words.
	public override Vector2 relativeSize
	{
		get
		{
			float scale = Mathf.Abs(transform.localScale.x);
			int maxChars = mLineWidth > 0 && scale > 1e-6f ? Math.Max(1, (int)(mLineWidth / (scale * CharWidth))) : int.MaxValue;
			int lines = 0, widest = 0;
			foreach (string raw in mText.Split('\n'))
			{
				int len = 0;
				bool first = true;
				foreach (string word in raw.Split(' '))
				{
					if (first) { len = word.Length; first = false; }
					else if (len + 1 + word.Length <= maxChars) len += 1 + word.Length;
					else { widest = Math.Max(widest, len); lines++; len = word.Length; }
					while (len > maxChars) { widest = maxChars; lines++; len -= maxChars; }
				}
				widest = Math.Max(widest, len);
				lines++;
			}
			return new Vector2(widest * CharWidth, lines);
		}
	}
}

public class UISprite : UIWidget
{
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }

	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";
	[SerializeField] FillDirection mFillDirection = FillDirection.Radial360;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	public FillDirection fillDirection { get { return mFillDirection; } set { mFillDirection = value; } }
}

public class UISlicedSprite : UISprite { }

public class UIFilledSprite : UISprite
{
	[SerializeField] float mFillAmount = 1f;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

// Lays the active children out in cells, row by row (Horizontal) or column by column (Vertical),
// maxPerLine to a line (0: no limit); sorted orders them by name.
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;

	void Start() { Reposition(); }

	public void Reposition()
	{
		int x = 0, y = 0;
		foreach (Transform t in NGUITools.ActiveChildren(transform, sorted))
		{
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

// Lays the active children out in a table of `columns` columns (0: one row), each cell as big as the
// widest child of its column and the tallest of its row (measured from the widgets beneath it), plus
// padding on every side; rows go down or up.
public class UITable : MonoBehaviour
{
	public enum Direction { Down, Up }

	public int columns;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;
	public bool sorted;

	void Start() { Reposition(); }

	public void Reposition()
	{
		List<Transform> list = NGUITools.ActiveChildren(transform, sorted);
		if (list.Count == 0) return;
		int cols = columns > 0 ? columns : list.Count;
		int rows = (list.Count + cols - 1) / cols;
		var mins = new Vector2[list.Count];
		var maxs = new Vector2[list.Count];
		var colWidth = new float[cols];
		var rowHeight = new float[rows];
		for (int i = 0; i < list.Count; i++)
		{
			Bounds(list[i], out mins[i], out maxs[i]);
			colWidth[i % cols] = Mathf.Max(colWidth[i % cols], maxs[i].x - mins[i].x);
			rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], maxs[i].y - mins[i].y);
		}
		for (int i = 0; i < list.Count; i++)
		{
			int c = i % cols, r = i / cols;
			float x = padding.x, y = padding.y;
			for (int k = 0; k < c; k++) x += colWidth[k] + 2f * padding.x;
			for (int k = 0; k < r; k++) y += rowHeight[k] + 2f * padding.y;
			Vector3 p = list[i].localPosition;
			p.x = x - mins[i].x;
			p.y = direction == Direction.Down ? -y - maxs[i].y : y - mins[i].y;
			list[i].localPosition = p;
		}
	}

	// The box of the active widgets under a child, in the table's space, relative to the child's position.
	void Bounds(Transform child, out Vector2 min, out Vector2 max)
	{
		bool any = false;
		min = max = Vector2.zero;
		foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>(true))
		{
			if (!NGUITools.ActiveUpTo(w.transform, child)) continue;
			Vector2 a, b;
			w.LocalRect(out a, out b);
			foreach (Vector3 corner in new[] { new Vector3(a.x, a.y), new Vector3(a.x, b.y), new Vector3(b.x, a.y), new Vector3(b.x, b.y) })
			{
				Vector3 p = transform.InverseTransformPoint(w.transform.TransformPoint(corner)) - child.localPosition;
				if (!any) { min = max = p; any = true; }
				else { min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y)); max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y)); }
			}
		}
	}
}

// sliderValue is kept in 0..1; a change (and the slider's Start) sends OnSliderChange(float) to its GameObject.
public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float sliderValue { get { return mValue; } set { Set(value, false); } }

	void Start() { Set(mValue, true); }

	void Set(float value, bool force)
	{
		value = Mathf.Clamp01(value);
		if (!force && value == mValue) return;
		mValue = value;
		gameObject.SendMessage("OnSliderChange", mValue, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIScrollBar : MonoBehaviour
{
	[SerializeField] float mScroll;
	public float scrollValue { get { return mScroll; } set { mScroll = Mathf.Clamp01(value); } }
}

// A button wired in the scene to a method of another object: a tap sends functionName to target (its
// own GameObject when none is set), with the button's GameObject as the argument.
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIPanel : MonoBehaviour { }

/// <summary>
/// Empty in this stub: no dragging or scrolling, unlike NGUI's draggable panel.
/// </summary>
public class UIDraggablePanel : MonoBehaviour { }

// Moves a panel to a local position; the stand-in arrives at once.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		go.transform.localPosition = pos;
		return sp;
	}
}

// Sets the UILabel on its GameObject to the text for `key` (the label's own text when no key is given)
// and to the language's font when there is one; does so on Start, OnEnable and language changes.
public class UILocalize : MonoBehaviour
{
	public string key;
	[NonSerialized] bool mStarted;

	void OnEnable() { if (mStarted) Localize(); }
	void Start() { mStarted = true; Localize(); }

	public void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label == null) return;
		if (string.IsNullOrEmpty(key)) key = label.text;
		if (string.IsNullOrEmpty(key)) return;
		Localization loc = Localization.instance;
		UIFont font = loc.currentFont;
		if (font != null) label.font = font;
		label.text = loc.Get(key);
	}
}

// The language tables: the host fills `languages` (language -> key -> text) or calls Set, and may give
// fonts per language (`fonts`, SetFont) with `defaultFont` for the others. The chosen language is kept in
// PlayerPrefs ("Language") and read again on the next start.
public class Localization : MonoBehaviour
{
	static Localization mInstance;

	public readonly Dictionary<string, Dictionary<string, string>> languages = new Dictionary<string, Dictionary<string, string>>();
	public readonly Dictionary<string, UIFont> fonts = new Dictionary<string, UIFont>();
	public UIFont defaultFont;
	[SerializeField] string mLanguage = "English";

	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType<Localization>();
				if (mInstance == null)
				{
					var go = new GameObject("Localization");
					DontDestroyOnLoad(go);
					mInstance = go.AddComponent<Localization>();
				}
			}
			return mInstance;
		}
	}

	void Awake()
	{
		if (mInstance == null) mInstance = this;
		mLanguage = PlayerPrefs.GetString("Language", mLanguage);
	}
	void OnDestroy() { if (mInstance == this) mInstance = null; }

	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			PlayerPrefs.SetString("Language", value);
			foreach (UILocalize l in FindObjectsOfType<UILocalize>())
				if (l.isActiveAndEnabled) l.Localize();
		}
	}

	public UIFont currentFont
	{
		get
		{
			UIFont f;
			return mLanguage != null && fonts.TryGetValue(mLanguage, out f) && f != null ? f : defaultFont;
		}
	}

	public void Set(string language, string key, string value)
	{
		Dictionary<string, string> table;
		if (!languages.TryGetValue(language, out table)) languages[language] = table = new Dictionary<string, string>();
		table[key] = value;
	}

	public void SetFont(string language, UIFont font) { fonts[language] = font; }

	public string Get(string key)
	{
		Dictionary<string, string> table;
		string value;
		if (key != null && mLanguage != null && languages.TryGetValue(mLanguage, out table) && table.TryGetValue(key, out value)) return value;
		return key;
	}
}

public static class NGUITools
{
	// Switches the object itself, as NGUI 2.x does; turning on an object all of whose children are off turns
	// them on too (and so on down), as a branch saved in the older, unnested active state comes on whole.
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		go.SetActive(state);
		if (!state) return;
		foreach (Transform child in go.transform)
			if (child.gameObject.activeSelf) return;
		foreach (Transform child in go.transform) SetActive(child.gameObject, true);
	}

	// The same for each child, leaving the object itself as it is.
	public static void SetActiveChildren(GameObject go, bool state)
	{
		if (go == null) return;
		foreach (Transform child in go.transform) SetActive(child.gameObject, state);
	}

	public static void Destroy(Object obj)
	{
		if (obj != null) Object.Destroy(obj);
	}

	public static GameObject AddChild(GameObject parent) { return AddChild(parent, null); }

	// A new child (a copy of the prefab when one is given) at the parent's origin, on the parent's layer;
	// it wakes once it is in place.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = null;
		Engine.Deferred(() =>
		{
			go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
			if (parent != null)
			{
				go.transform.parent = parent.transform;
				go.layer = parent.layer;
			}
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
		});
		return go;
	}

	internal static List<Transform> ActiveChildren(Transform t, bool sorted)
	{
		var list = new List<Transform>();
		foreach (Transform child in t) if (child.gameObject.activeSelf) list.Add(child);
		return sorted ? list.OrderBy(c => c.name, StringComparer.Ordinal).ToList() : list;
	}

	internal static bool ActiveUpTo(Transform t, Transform root)
	{
		for (; t != null; t = t.parent)
		{
			if (!t.gameObject.activeSelf) return false;
			if (t == root) return true;
		}
		return true;
	}
}
