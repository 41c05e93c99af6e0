// Stand-in for the Unity engine's rendering, sound, animation and particles, written for this project
// from the game's calls: plain holders of values that draw and play nothing, but for the animation
// clips' time and events, run by the frame loop. Camera projects with a plain perspective projection
// of Screen's size.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { public float mipMapBias; public int width = 1, height = 1; }
	public class Shader : Object
	{
		/// <summary>
		/// Gives a new shader for any name, unlike Unity, which gives null when no shader of that
		/// name is found.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Material : Object
	{
		readonly Dictionary<string, object> _props = new Dictionary<string, object>();
		public Shader shader;
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; _props = new Dictionary<string, object>(source._props); name = source.name; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		T Get<T>(string key, T fallback) { return _props.TryGetValue(key, out object v) && v is T t ? t : fallback; }
		/// <summary>
		/// True for _Color and _MainTex on every material and for any name once set, whereas Unity
		/// checks the shader's properties.
		/// </summary>
		public bool HasProperty(string name) { return _props.ContainsKey(name) || name == "_Color" || name == "_MainTex"; }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetColor(string name, Color value) { _props[name] = value; }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetFloat(string name, float value) { _props[name] = value; }
		public Texture GetTexture(string name)
		{
			// An unset texture is made on first read here, where Unity gives null.
			if (!_props.ContainsKey(name)) _props[name] = new Texture { name = name };
			return (Texture)_props[name];
		}
		public void SetTexture(string name, Texture value) { _props[name] = value; }
		public Vector2 GetTextureOffset(string name) { return Get(name + "_Offset", Vector2.zero); }
		public void SetTextureOffset(string name, Vector2 offset) { _props[name + "_Offset"] = offset; }
		public Vector2 GetTextureScale(string name) { return Get(name + "_Scale", Vector2.one); }
		public void SetTextureScale(string name, Vector2 scale) { _props[name + "_Scale"] = scale; }
	}

	public class Renderer : Component
	{
		Material _material;
		public bool enabled = true, castShadows, receiveShadows;
		public Material sharedMaterial { get { return _material ?? (_material = new Material()); } set { _material = value; } }
		/// <summary>
		/// Gives the shared material itself, unlike Unity, which hands each renderer its own copy
		/// on first access.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { _material = value; } }
		public Material[] materials { get { return new[] { material }; } set { _material = value.Length > 0 ? value[0] : null; } }
		/// <summary>
		/// A box centred at the position, sized by the lossy scale; Unity gives the world bounds of
		/// what is rendered.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time = 5f, startWidth = 1f, endWidth = 1f, minVertexDistance = 0.1f; public bool autodestruct; }
	public class ParticleRenderer : Renderer { public float lengthScale, velocityScale, maxParticleSize; }

	public class ParticleEmitter : Component
	{
		public bool emit = true, enabled = true, useWorldSpace, oneShot;
		public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3f, maxEnergy = 3f, minEmission = 50f, maxEmission = 50f, emitterVelocityScale;
		public Vector3 worldVelocity, localVelocity, rndVelocity;
		public int EmittedCount;
		/// <summary>
		/// Adds maxEmission on each call, whereas Unity emits a random count between minEmission
		/// and maxEmission.
		/// </summary>
		public void Emit() { EmittedCount += (int)maxEmission; }
		public void Emit(int count) { EmittedCount += count; }
	}
	public class ParticleAnimator : Component
	{
		public bool autodestruct, doesAnimateColor = true;
		public Color[] colorAnimation = new Color[5];
		public Vector3 force, rndForce, localRotationAxis, worldRotationAxis;
		public float sizeGrow, damping = 1f;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth, orthographicSize = 5f, aspect = 16f / 9f;
		public bool orthographic;
		public int cullingMask = -1;
		public Color backgroundColor = Color.black;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public static Camera main
		{
			get
			{
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
					if (((Camera)o).tag == "MainCamera") return (Camera)o;
				return null;
			}
		}
		public static Camera[] allCameras { get { return System.Array.ConvertAll(FindObjectsOfType(typeof(Camera)), o => (Camera)o); } }
		float Focal { get { return Screen.height * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.InverseTransformPoint(position);
			if (orthographic)
				return new Vector3(Screen.width * 0.5f + p.x * Screen.height * 0.5f / orthographicSize, Screen.height * 0.5f + p.y * Screen.height * 0.5f / orthographicSize, p.z);
			float z = Mathf.Abs(p.z) < 1e-6f ? 1e-6f : p.z;
			return new Vector3(Screen.width * 0.5f + p.x / z * Focal, Screen.height * 0.5f + p.y / z * Focal, p.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = orthographic ? ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)) : transform.position;
			return new Ray(origin, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - origin);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float x = position.x - Screen.width * 0.5f, y = position.y - Screen.height * 0.5f;
			if (orthographic)
				return transform.TransformPoint(new Vector3(x * orthographicSize / (Screen.height * 0.5f), y * orthographicSize / (Screen.height * 0.5f), position.z));
			return transform.TransformPoint(new Vector3(x * position.z / Focal, y * position.z / Focal, position.z));
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		// A clip of lengthSamples samples at frequency a second; no sound is held.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, time, minDistance = 1f, maxDistance = 500f, panLevel = 1f;
		public bool loop, playOnAwake = true, mute, ignoreListenerVolume;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		/// <summary>
		/// The delay is ignored, whereas Unity starts after it; nothing ends playback here, so
		/// isPlaying stays true until Stop or Pause.
		/// </summary>
		public void Play(ulong delay) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public class AnimationEvent { public float time; public string functionName; }
	public struct Keyframe { public float time, value; public Keyframe(float time, float value) { this.time = time; this.value = value; } }
	public class AnimationCurve { public Keyframe[] keys; public AnimationCurve(params Keyframe[] keys) { this.keys = keys; } }
	public class AnimationClip : Object
	{
		// As long as the last key of its curves; the curves themselves move nothing here.
		public float length { get; private set; }
		public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
		{
			foreach (Keyframe key in curve.keys) length = Mathf.Max(length, key.time);
		}
		public WrapMode wrapMode;
		public AnimationEvent[] events = new AnimationEvent[0];
		public void AddEvent(AnimationEvent evt) { System.Array.Resize(ref events, events.Length + 1); events[events.Length - 1] = evt; }
	}
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f, time, weight, length = 1f, normalizedTime;
		public bool enabled;
		public WrapMode wrapMode;
		public int layer;
	}
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true, animatePhysics;
		public WrapMode wrapMode;
		public string Playing;
		public bool isPlaying { get { return Playing != null; } }
		public AnimationState this[string name]
		{
			get
			{
				// An unknown name gets a new empty state, where Unity gives null.
				if (!_states.TryGetValue(name, out AnimationState s)) _states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		public bool Play() { return Play(clip != null ? clip.name : ""); }
		/// <summary>
		/// Always returns true and ignores mode, whereas Unity returns false when there is no clip
		/// of that name.
		/// </summary>
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			if (Playing != animation) this[animation].time = 0f;
			Playing = animation; this[animation].enabled = true; return true;
		}
		public void Stop() { Playing = null; }
		public void Stop(string name) { if (Playing == name) Playing = null; }
		public void AddClip(AnimationClip clip, string newName) { this[newName].clip = clip; }
		public System.Collections.IEnumerator GetEnumerator() { return _states.Values.GetEnumerator(); }

		// The frame loop's part: the default clip starts by itself (playAutomatically), the playing clip's
		// time runs on, each event passed is sent to the animated object (and up its parents, so an effect
		// animated under its owner calls the owner back), and a clip that does not loop stops at its end.
		bool _autoPlayed;
		internal void Tick(float dt)
		{
			if (!_autoPlayed && playAutomatically && clip != null && Playing == null) Play();
			_autoPlayed = true;
			if (Playing == null) return;
			AnimationState state = this[Playing];
			AnimationClip playing = state.clip ?? (clip != null && clip.name == Playing ? clip : null);
			if (playing == null) return;
			float from = state.time;
			state.time += dt * state.speed;
			foreach (AnimationEvent evt in playing.events)
				if (evt.time >= from && evt.time < state.time && this) gameObject.SendMessageUpwards(evt.functionName);
			if (state.time >= playing.length && (playing.wrapMode == WrapMode.Default || playing.wrapMode == WrapMode.Once) && Playing == state.name) Playing = null;
		}
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static Color fogColor, ambientLight;
		public static float fogDensity, fogStartDistance, fogEndDistance = 300f;
	}
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
