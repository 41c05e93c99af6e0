// Stand-in for the Unity engine's Transform, written for this project from the game's calls: a
// hierarchy of local poses with world position, rotation and scale computed through the parents.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[System.NonSerialized] Transform _parent;
		[System.NonSerialized] internal readonly List<Transform> Children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		Quaternion _localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = Normalized(value); } }
		static Quaternion Normalized(Quaternion q)
		{
			float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return m < 1e-6f ? Quaternion.identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		public Transform parent
		{
			get { return _parent != null && !_parent._destroyed ? _parent : null; }
			set { SetParent(value, true); }
		}
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			var before = Engine.ActiveBehaviours(gameObject);
			SetParentRaw(p);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.ActivationChanged(gameObject, before);
		}
		static float Div(float a, float b) { return Mathf.Abs(b) < 1e-6f ? a : a / b; }
		internal void SetParentRaw(Transform p)
		{
			_parent?.Children.Remove(this);
			_parent = p;
			p?.Children.Add(this);
		}

		public Vector3 position
		{
			get { return parent != null ? parent.TransformPoint(localPosition) : localPosition; }
			set { localPosition = parent != null ? parent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return parent != null ? parent.rotation * _localRotation : _localRotation; }
			set { localRotation = parent != null ? Quaternion.Inverse(parent.rotation) * value : value; }
		}
		/// <summary>
		/// Multiplies the scales axis by axis and ignores any rotation between levels, so under a
		/// rotated parent with uneven scale it can differ from Unity's value.
		/// </summary>
		public Vector3 lossyScale { get { return parent != null ? Vector3.Scale(parent.lossyScale, localScale) : localScale; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localPosition + _localRotation * Vector3.Scale(localScale, p);
			return parent != null ? parent.TransformPoint(q) : q;
		}
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = parent != null ? parent.InverseTransformPoint(p) : p;
			q = Quaternion.Inverse(_localRotation) * (q - localPosition);
			return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
		}
		public Matrix4x4 worldToLocalMatrix { get { return new Matrix4x4(InverseTransformPoint); } }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) { Translate(new Vector3(x, y, z), relativeTo); }
		public void Translate(Vector3 translation, Transform relativeTo)
		{
			position += relativeTo != null ? relativeTo.TransformDirection(translation) : translation;
		}
		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) localRotation = _localRotation * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) localRotation = _localRotation * q;
			else rotation = q * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void RotateAround(Vector3 axis, float angle) { Rotate(axis, angle, Space.World); }
		public void RotateAroundLocal(Vector3 axis, float angle) { localRotation = _localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis); }
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		public int childCount { get { return Children.Count(c => !c._destroyed); } }
		public Transform root { get { return parent == null ? this : parent.root; } }
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.Children.FirstOrDefault(c => !c._destroyed && c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parent) if (t == p) return true; return false; }
		public IEnumerator GetEnumerator() { return Children.Where(c => !c._destroyed).ToList().GetEnumerator(); }
		internal string Path() { return parent == null ? name : parent.Path() + "/" + name; }
	}

	// Only the point mapping of a transform's matrix is called.
	public struct Matrix4x4
	{
		readonly System.Func<Vector3, Vector3> _map;
		internal Matrix4x4(System.Func<Vector3, Vector3> map) { _map = map; }
		/// <summary>
		/// A default matrix returns the point unchanged here, unlike Unity, whose default matrix is
		/// all zeros and maps every point to the origin.
		/// </summary>
		public Vector3 MultiplyPoint3x4(Vector3 p) { return _map != null ? _map(p) : p; }
	}
}
