// Stand-in for the Unity engine's objects, game objects and components: only the members that
// src/ and the host call. Nothing is drawn; Engine.cs runs the life cycle and the frame loop.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		internal virtual void Kill() { destroyed = true; }
		internal Object Copy() { return (Object)MemberwiseClone(); }

		/// <summary>
		/// The object is destroyed at once, whereas Unity's Destroy takes effect only after the
		/// current Update loop.
		/// </summary>
		public static void Destroy(Object obj) { if (obj) obj.Kill(); }
		public static void Destroy(Object obj, float t) { Engine.Later(t, () => Destroy(obj)); }
		public static T Instantiate<T>(T original) where T : Object { return (T)(Object)Engine.Clone((GameObject)(Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject go = Engine.Clone((GameObject)(Object)original);
			go.transform.position = position;
			go.transform.rotation = rotation;
			return (T)(Object)go;
		}
		/// <summary>
		/// A Component passed here throws on the cast, while Unity accepts a component and keeps
		/// its GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab = Engine.makingPrefab, kept, active = true;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			active = value;
			if (activeInHierarchy) Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			if (activeInHierarchy) Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}
		void Collect<T>(List<T> found)
		{
			if (!activeInHierarchy) return;
			found.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children) child.gameObject.Collect(found);
		}
		public T GetComponentInParent<T>()
		{
			T c = GetComponent<T>();
			return c != null || transform.parent == null ? c : transform.parent.gameObject.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName)
		{
			// No error is logged when no component has the method, unlike Unity's default
			// SendMessage, which requires a receiver.
			foreach (Component c in components.ToArray()) Engine.Call(c, methodName);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => !o.prefab && o.name == name && o.activeInHierarchy);
		}

		internal override void Kill()
		{
			destroyed = true;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
			foreach (Component c in components.ToArray()) c.Kill();
			transform.parent = null;
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

		internal override void Kill()
		{
			if (destroyed) return;
			destroyed = true;
			gameObject.components.Remove(this);
			MonoBehaviour m = this as MonoBehaviour;
			if ((object)m != null && m.awakened) Engine.Call(m, "OnDestroy");
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		Vector3 euler;
		public Vector3 localPosition, localScale = Vector3.one;
		/// <summary>
		/// rotation, localRotation and eulerAngles are separate values that never affect one
		/// another or position, unlike Unity's, which are views of one rotation.
		/// </summary>
		public Quaternion rotation, localRotation;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Vector3 position
		{
			// Only the parent's position is added; Unity also applies the parent's rotation and
			// scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
		// Read back in [0, 360), as Unity does.
		public Vector3 eulerAngles
		{
			get { return euler; }
			set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}
		static float Wrap(float angle) { angle %= 360f; return angle < 0 ? angle + 360f : angle; }

		internal void CopyFrom(Transform t)
		{
			localPosition = t.localPosition; localScale = t.localScale;
			rotation = t.rotation; localRotation = t.localRotation; euler = t.euler;
		}
	}

	public class RectTransform : Transform { }

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awakened;
		public Coroutine StartCoroutine(System.Collections.IEnumerator routine) { return Engine.Run(this, routine); }
		public void Invoke(string methodName, float time) { Engine.Later(time, () => { if (this) Engine.Call(this, methodName); }); }
		public static void print(object message) { Debug.Log(message); }
	}
}
