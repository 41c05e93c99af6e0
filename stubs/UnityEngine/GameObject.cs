// Stand-in for the Unity engine's GameObject, Component, Behaviour and MonoBehaviour, written for this
// project from the game's calls: components with Awake/OnEnable/Start run by Engine's frame loop,
// the legacy shortcuts (rigidbody, collider, renderer...), SendMessage reaching private methods,
// coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> Components = new List<Component>();
		[NonSerialized] internal bool _activeSelf = true, _keepOnLoad, _prefab;
		readonly Transform _transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.Attach(this);
			Components.Add(_transform);
			Engine.Register(this);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is kept here, while Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// A plain string comparison: a tag that is not defined just gives false in this stub,
		/// while Unity's CompareTag logs an error for it.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }
		public bool activeSelf { get { return _activeSelf; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool activeInHierarchy
		{
			get
			{
				if (_destroyed || !_activeSelf || _prefab) return false;
				Transform p = _transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			var before = Engine.ActiveBehaviours(this);
			_activeSelf = value;
			Engine.ActivationChanged(this, before);
		}
		public void SetActiveRecursively(bool state)
		{
			SetActive(state);
			foreach (Transform child in _transform) child.gameObject.SetActiveRecursively(state);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = AddComponentUnawake(type);
			Engine.Added(c);
			return c;
		}
		internal Component AddComponentUnawake(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null && !req.m_Type0.IsAbstract) AddComponent(req.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			Cloner.FillSerializedDefaults(c);
			c.Attach(this);
			Components.Add(c);
			return c;
		}

		internal IEnumerable<Component> Live { get { return Components.Where(c => !c._destroyed); } }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return Live.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return Live.FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponents<T>() { return Live.OfType<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return Live.Where(type.IsInstanceOfType).ToArray(); }
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			return Hierarchy(false).SelectMany(g => g.Live).FirstOrDefault(type.IsInstanceOfType);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Hierarchy(includeInactive).SelectMany(g => g.Live).OfType<T>().ToArray(); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return Hierarchy(includeInactive).SelectMany(g => g.Live).Where(type.IsInstanceOfType).ToArray();
		}
		public T GetComponentInParent<T>()
		{
			// Inactive objects on the way up are searched too in this stub, while Unity's
			// GetComponentInParent returns components on active GameObjects only.
			for (Transform t = _transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null && !(c is Object o && !o)) return c;
			}
			return default(T);
		}
		internal IEnumerable<GameObject> Hierarchy(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform child in _transform.Children.ToArray())
				foreach (GameObject g in child.gameObject.Hierarchy(includeInactive)) yield return g;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in Live.ToArray())
				if (c is MonoBehaviour b) received |= Engine.Call(b, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// options is ignored: each object up the chain gets DontRequireReceiver, so no error
			// is logged when nothing receives the message, unlike Unity with RequireReceiver.
			for (Transform t = _transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// options is ignored here as well, so a broadcast that nothing receives logs no error,
			// unlike Unity with RequireReceiver.
			foreach (GameObject g in Hierarchy(false).ToArray()) g.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (name.Contains("/") ? go.transform.Path().EndsWith(name.TrimStart('/')) : go.name == name) return go;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that is not defined just matches nothing here, giving an empty array or null from
		/// FindGameObjectWithTag, where Unity throws for an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.AllObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}

	public class Component : Object
	{
		[NonSerialized] GameObject _gameObject;
		internal virtual void Attach(GameObject go) { _gameObject = go; }

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }
		public override string name { get { return _gameObject.name; } set { _gameObject.name = value; } }
		public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
		public bool CompareTag(string t) { return _gameObject.CompareTag(t); }

		public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
		public Component GetComponent(string type) { return _gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return _gameObject.GetComponents(type); }
		public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return _gameObject.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return _gameObject.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return _gameObject.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
		public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { _gameObject.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { _gameObject.BroadcastMessage(methodName, value, options); }

		public Rigidbody rigidbody { get { return _gameObject.rigidbody; } }
		public Collider collider { get { return _gameObject.collider; } }
		public Renderer renderer { get { return _gameObject.renderer; } }
		public Camera camera { get { return _gameObject.camera; } }
		public ParticleEmitter particleEmitter { get { return _gameObject.particleEmitter; } }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				bool wasActive = isActiveAndEnabled;
				_enabled = value;
				if (this is MonoBehaviour b) Engine.EnabledChanged(b, wasActive);
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && !_destroyed && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool _awoken, _started, _enabledCalled;
		[NonSerialized] internal readonly List<Coroutine> _coroutines = new List<Coroutine>();
		[NonSerialized] internal readonly List<KeyValuePair<string, float>> _invokes = new List<KeyValuePair<string, float>>();
		[NonSerialized] internal readonly List<float[]> _repeats = new List<float[]>();
		[NonSerialized] internal readonly List<string> _repeatNames = new List<string>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine(this, routine);
			_coroutines.Add(co);
			co.Advance();
			return co;
		}
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var routine = Engine.Invoke(this, methodName, value) as IEnumerator;
			if (routine == null) return null;
			var co = StartCoroutine(routine);
			co.MethodName = methodName;
			return co;
		}
		public void StopCoroutine(string methodName) { foreach (Coroutine c in _coroutines.Where(c => c.MethodName == methodName).ToArray()) c.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in _coroutines.Where(c => c.Root == routine).ToArray()) c.Stop(); }
		public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in _coroutines.ToArray()) c.Stop(); }

		public void Invoke(string methodName, float time) { _invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time)); }
		public void CancelInvoke() { _invokes.Clear(); _repeats.Clear(); _repeatNames.Clear(); }
		public void CancelInvoke(string methodName)
		{
			_invokes.RemoveAll(i => i.Key == methodName);
			for (int i = _repeatNames.Count - 1; i >= 0; i--)
				if (_repeatNames[i] == methodName) { _repeatNames.RemoveAt(i); _repeats.RemoveAt(i); }
		}
		public bool IsInvoking(string methodName) { return _invokes.Any(i => i.Key == methodName) || _repeatNames.Contains(methodName); }
		public bool IsInvoking() { return _invokes.Count > 0 || _repeats.Count > 0; }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float Seconds;
		public WaitForSeconds(float seconds) { Seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// A running coroutine: nested IEnumerators and Coroutines are waited for; WaitForSeconds counts scaled time.
	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour _owner;
		readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal readonly IEnumerator Root;
		internal string MethodName;
		internal bool Done;
		object _waiting;
		float _until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { _owner = owner; Root = routine; _stack.Push(routine); }
		internal void Stop() { Done = true; _owner._coroutines.Remove(this); }

		// phase: 0 after Update, 1 fixed update, 2 end of frame
		internal bool Ready(int phase)
		{
			if (Done) return false;
			if (_waiting is WaitForFixedUpdate) return phase == 1;
			if (_waiting is WaitForEndOfFrame) return phase == 2;
			if (phase != 0) return false;
			if (_waiting is WaitForSeconds) return Time.time >= _until;
			if (_waiting is Coroutine other) return other.Done;
			return true;
		}

		internal void Advance()
		{
			while (!Done && _stack.Count > 0)
			{
				if (!_owner || !_owner.gameObject.activeInHierarchy) { Stop(); return; }
				IEnumerator top = _stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Stop(); return; }
				if (Done) return;
				if (!moved) { _stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { _stack.Push(nested); continue; }
				_waiting = y;
				if (y is WaitForSeconds w) _until = Time.time + w.Seconds;
				if (y is Coroutine c && c.Done) continue;
				return;
			}
			if (_stack.Count == 0) Stop();
		}
	}
}
