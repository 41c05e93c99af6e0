// Stand-in for the Unity engine's player loop, written for this project: the host (the example, the
// tests) builds scenes and calls Engine.Step to play frames: Awake, OnEnable, Start, FixedUpdate with
// the physics step, Update, the animations' clips, Invoke, coroutines, LateUpdate, then the destroys
// and a level load.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> _objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
		static List<Component> _deferred;
		static float _fixedAccumulator;
		static object _levelToLoad;

		// The host's part: builds the objects of the scene with this name (Application.LoadLevel).
		public static Action<string> SceneBuilder;
		// The scenes in build order, for LoadLevel(int) and loadedLevel.
		public static string[] Levels = new string[0];

		public static void Reset()
		{
			foreach (GameObject go in _objects.ToArray()) go._destroyed = true;
			foreach (GameObject go in _objects) foreach (Component c in go.Components) c._destroyed = true;
			_objects.Clear();
			_destroys.Clear();
			_deferred = null;
			_levelToLoad = null;
			_fixedAccumulator = 0f;
			Time.Reset();
			Physics.Reset();
			Input.touches = new Touch[0];
			Application.loadedLevel = 0;
			Application.loadedLevelName = "";
		}

		internal static void Register(GameObject go) { _objects.Add(go); }
		internal static IEnumerable<GameObject> AllObjects() { return _objects.Where(g => !g._destroyed).ToArray(); }
		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return _objects.Where(g => !g._destroyed).SelectMany(g => g.Components).OfType<MonoBehaviour>().ToArray();
		}

		// Runs build with Awake/OnEnable held back, then wakes what it made, as a scene load does.
		public static void Deferred(Action build)
		{
			bool outer = _deferred == null;
			if (outer) _deferred = new List<Component>();
			try { build(); }
			finally
			{
				if (outer)
				{
					List<Component> made = _deferred;
					_deferred = null;
					foreach (Component c in made) Wake(c);
				}
			}
		}

		// A GameObject kept out of the scene as a prefab: it plays no part until Instantiate copies it.
		public static GameObject Prefab(GameObject go) { go._prefab = true; return go; }

		internal static void Added(Component c)
		{
			if (_deferred != null) _deferred.Add(c);
			else Wake(c);
		}
		static void Wake(Component c)
		{
			var b = c as MonoBehaviour;
			if (b == null || b._destroyed || !b.gameObject.activeInHierarchy) return;
			if (!b._awoken) { b._awoken = true; Call(b, "Awake", null, false); }
			if (b.enabled && b.gameObject.activeInHierarchy && !b._enabledCalled) { b._enabledCalled = true; Call(b, "OnEnable", null, false); }
		}

		internal static HashSet<MonoBehaviour> ActiveBehaviours(GameObject go)
		{
			return new HashSet<MonoBehaviour>(go.Hierarchy(true).SelectMany(g => g.Components).OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled));
		}
		internal static void ActivationChanged(GameObject go, HashSet<MonoBehaviour> before)
		{
			foreach (MonoBehaviour b in go.Hierarchy(true).SelectMany(g => g.Components).OfType<MonoBehaviour>().ToArray())
			{
				bool now = b.isActiveAndEnabled;
				if (before.Contains(b) && !now) Disable(b);
				if (!b.gameObject.activeInHierarchy) b.StopAllCoroutines();
				else if (!b._awoken || (now && !before.Contains(b))) { if (_deferred != null) _deferred.Add(b); else Wake(b); }
			}
		}
		internal static void EnabledChanged(MonoBehaviour b, bool wasActive)
		{
			if (wasActive && !b.isActiveAndEnabled) Disable(b);
			else if (b.isActiveAndEnabled) Wake(b);
		}
		static void Disable(MonoBehaviour b)
		{
			if (!b._enabledCalled) return;
			b._enabledCalled = false;
			Call(b, "OnDisable", null, false);
		}

		// --- messages ---
		static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			lock (_methods)
			{
				if (_methods.TryGetValue(key, out MethodInfo m)) return m;
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				return _methods[key] = m;
			}
		}
		internal static bool HasMethod(MonoBehaviour b, string name) { return Find(b.GetType(), name) != null; }
		internal static object Invoke(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}
		// Calls a message on a behaviour; an IEnumerator result runs as a coroutine (Start, OnTriggerEnter...).
		internal static bool Call(MonoBehaviour b, string name, object arg, bool anyState)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null) return false;
			if (m.GetParameters().Length == 1 && arg == null && m.GetParameters()[0].ParameterType.IsValueType) arg = Activator.CreateInstance(m.GetParameters()[0].ParameterType);
			object result = Invoke(b, name, arg);
			if (result is System.Collections.IEnumerator routine && b) b.StartCoroutine(routine);
			return true;
		}

		// --- destroys ---
		internal static void QueueDestroy(Object obj, float t) { _destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (MonoBehaviour b in go.Hierarchy(true).SelectMany(g => g.Components).OfType<MonoBehaviour>().ToArray())
				{
					if (b.isActiveAndEnabled) Disable(b);
					if (b._awoken) Call(b, "OnDestroy", null, true);
				}
				foreach (GameObject g in go.Hierarchy(true).ToArray())
				{
					foreach (Component c in g.Components) { c._destroyed = true; (c as MonoBehaviour)?.StopAllCoroutines(); }
					g._destroyed = true;
				}
				go.transform.SetParentRaw(null);
				_objects.RemoveAll(g => g._destroyed);
			}
			else if (obj is Component c)
			{
				if (c is Transform) return;
				if (c is MonoBehaviour b)
				{
					if (b.isActiveAndEnabled) Disable(b);
					if (b._awoken) Call(b, "OnDestroy", null, true);
					b.StopAllCoroutines();
				}
				c._destroyed = true;
				c.gameObject.Components.Remove(c);
			}
			else obj._destroyed = true;
		}

		// --- the frame loop ---
		public static void Step() { Step(0.02f); }
		public static void Step(float dt)
		{
			Time.BeginFrame(dt);
			StartPending();
			_fixedAccumulator += dt * Time.timeScale;
			// Every whole fixed step held in the accumulator runs within this one frame, with no
			// limit like the one Unity sets through Time.maximumDeltaTime.
			while (_fixedAccumulator >= Time.fixedDeltaTime && Time.timeScale > 0f)
			{
				_fixedAccumulator -= Time.fixedDeltaTime;
				Time.InFixed = true;
				foreach (MonoBehaviour b in Behaviours()) if (b.isActiveAndEnabled && b._started) Call(b, "FixedUpdate", null, false);
				Physics.Step(Time.fixedDeltaTime);
				foreach (MonoBehaviour b in Behaviours()) RunCoroutines(b, 1);
				Time.InFixed = false;
			}
			StartPending();
			foreach (MonoBehaviour b in Behaviours()) if (b.isActiveAndEnabled && b._started) Call(b, "Update", null, false);
			foreach (Animation a in _objects.Where(g => g.activeInHierarchy).SelectMany(g => g.Components).OfType<Animation>().ToArray()) if (a.enabled && a) a.Tick(Time.deltaTime);
			foreach (MonoBehaviour b in Behaviours()) RunInvokes(b);
			foreach (MonoBehaviour b in Behaviours()) RunCoroutines(b, 0);
			foreach (MonoBehaviour b in Behaviours()) if (b.isActiveAndEnabled && b._started) Call(b, "LateUpdate", null, false);
			foreach (MonoBehaviour b in Behaviours()) RunCoroutines(b, 2);
			EndFrame();
		}
		// Plays frames for this many seconds of unscaled time.
		public static void Run(float seconds, float dt = 0.02f)
		{
			for (int frames = Mathf.RoundToInt(seconds / dt); frames > 0; frames--) Step(dt);
		}

		static void StartPending()
		{
			foreach (MonoBehaviour b in Behaviours())
				if (!b._started && b._awoken && b.isActiveAndEnabled) { b._started = true; Call(b, "Start", null, false); }
		}
		static void RunInvokes(MonoBehaviour b)
		{
			if (!b || !b.gameObject.activeInHierarchy) return;
			foreach (var inv in b._invokes.ToArray())
			{
				if (Time.time < inv.Value || !b) continue;
				b._invokes.Remove(inv);
				Invoke(b, inv.Key, null);
			}
			for (int i = 0; i < b._repeats.Count; i++)
			{
				float[] r = b._repeats[i];
				if (Time.time < r[0]) continue;
				r[0] += Mathf.Max(r[1], 1e-3f);
				Invoke(b, b._repeatNames[i], null);
			}
		}
		static void RunCoroutines(MonoBehaviour b, int phase)
		{
			foreach (Coroutine c in b._coroutines.ToArray()) if (c.Ready(phase)) c.Advance();
		}
		static void EndFrame()
		{
			foreach (var d in _destroys.ToArray())
			{
				if (Time.time + 1e-5f < d.Value) continue;
				_destroys.Remove(d);
				DestroyNow(d.Key);
			}
			if (_levelToLoad != null)
			{
				object level = _levelToLoad;
				_levelToLoad = null;
				LoadNow(level);
			}
		}

		internal static void RequestLoad(object level) { _levelToLoad = level; }
		static void LoadNow(object level)
		{
			string name = level is int i ? (i < Levels.Length ? Levels[i] : i.ToString()) : (string)level;
			// prefabs are assets, not the scene's: what is kept (an item's weapon prefab) may still copy them
			foreach (GameObject go in _objects.Where(g => g.transform.parent == null && !g._keepOnLoad && !g._prefab && !g._destroyed).ToArray()) DestroyNow(go);
			_destroys.RemoveAll(d => !d.Key);
			Application.loadedLevel = Array.IndexOf(Levels, name);
			Application.loadedLevelName = name;
			Time.LevelLoaded();
			Deferred(() => SceneBuilder?.Invoke(name));
			foreach (MonoBehaviour b in Behaviours()) if (b.isActiveAndEnabled) Call(b, "OnLevelWasLoaded", Application.loadedLevel, false);
		}
		// The app going to the background and coming back: OnApplicationPause to every active behaviour.
		public static void Pause(bool pausing)
		{
			foreach (MonoBehaviour b in Behaviours()) if (b.isActiveAndEnabled) Call(b, "OnApplicationPause", pausing, false);
		}
		// Loads a level at once (the host's first scene).
		public static void LoadLevel(string name) { LoadNow(name); }
	}

	public static class Time
	{
		/// <summary>
		/// Time.time stays the frame's time even inside FixedUpdate in this stub, unlike Unity,
		/// where it returns Time.fixedTime there.
		/// </summary>
		public static float time { get; private set; }
		/// <summary>
		/// No Time.maximumDeltaTime cap applies here: a Step with a long dt yields all of it,
		/// scaled, while Unity caps deltaTime.
		/// </summary>
		public static float deltaTime { get { return InFixed ? fixedDeltaTime : _delta * timeScale; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		/// <summary>
		/// This grows only by each Step's unscaled dt, not by the wall clock as in Unity, so the
		/// host sees played time only.
		/// </summary>
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return time - _levelStart; } }
		public static int frameCount { get; private set; }
		internal static bool InFixed;
		static float _delta, _levelStart;

		internal static void BeginFrame(float dt)
		{
			_delta = dt;
			frameCount++;
			time += dt * timeScale;
			realtimeSinceStartup += dt;
		}
		internal static void LevelLoaded() { _levelStart = time; }
		internal static void Reset() { time = 0f; _delta = 0f; _levelStart = 0f; frameCount = 0; realtimeSinceStartup = 0f; timeScale = 1f; fixedDeltaTime = 0.02f; }
	}
}
