// Stand-in for the Unity engine: objects, game objects, components, transforms and behaviours,
// with Unity's lifetime rules (destroyed objects equal null, Awake once when first active,
// OnEnable/OnDisable, messages found by name, coroutines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	/// <summary>
	/// Only Cube and Quad exist here; Unity's PrimitiveType also has Sphere, Capsule, Cylinder and
	/// Plane.
	/// </summary>
	public enum PrimitiveType { Cube, Quad }

	public class Object
	{
		static int s_nextId;
		internal readonly int m_id = ++s_nextId;
		internal bool m_destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }

		internal static bool IsNull(Object o) { return (object)o == null || o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		/// Removes the object at the end of the frame.
		public static void Destroy(Object obj) { Engine.DestroyLater(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		/// The first component of that type on an active object.
		public static Object FindObjectOfType(Type type)
		{
			List<Component> found = Engine.Active<Component>(type.IsInstanceOfType);
			return found.Count > 0 ? found[0] : null;
		}

		/// Clones a game object with its children and components; references into the original
		/// hierarchy point at the clone's counterparts.
		public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original); }

		/// <summary>
		/// Gives the short type name, as "Cube (GameObject)", where Unity prints the
		/// namespace-qualified one, as "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		Transform m_transform;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Engine.Register(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				Transform p = m_transform.parent;
				return m_activeSelf && !m_destroyed && (p == null || p.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
				return;
			m_activeSelf = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return Engine.AddComponent(this, type, true); }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed)
					return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }
		public Component[] GetComponents(Type type)
		{
			return m_components.FindAll(c => type.IsInstanceOfType(c) && !c.m_destroyed).ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), false), c => (T)c);
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(transform, type, includeInactive, found);
			return found.ToArray();
		}
		static void Collect(Transform t, Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy)
				return;
			found.AddRange(t.gameObject.GetComponents(type));
			for (int i = 0; i < t.childCount; i++)
				Collect(t.GetChild(i), type, includeInactive, found);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options)
		{
			if (!Engine.Send(this, methodName, null) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// An active game object by name.
		public static GameObject Find(string name)
		{
			// A name containing '/' is compared as a plain name here, unlike Unity, which reads it
			// as a path through the hierarchy.
			foreach (GameObject go in Engine.Objects())
				if (go.name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		/// A Quad is a MeshFilter and a MeshRenderer; a Cube also has a BoxCollider.
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			// A Quad gets no collider here, while Unity gives it a MeshCollider. The mesh holds
			// only triangle indices and no vertices, where Unity's primitives carry full geometry.
			GameObject go = new GameObject(type.ToString());
			Mesh mesh = new Mesh();
			mesh.name = type.ToString();
			mesh.SetTriangles(type == PrimitiveType.Quad ? new[] { 0, 1, 2, 2, 1, 3 } : new int[36], 0);
			go.AddComponent<MeshFilter>().sharedMesh = mesh;
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
			if (type == PrimitiveType.Cube)
				go.AddComponent<BoxCollider>();
			return go;
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

		/// The engine's own work on this component at the end of each frame.
		internal virtual void Tick() { }

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return m_gameObject.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return m_gameObject.GetComponents(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_gameObject.GetComponentsInChildren<T>(); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_gameObject.GetComponentsInChildren(type, includeInactive); }

		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }

		public Collider collider { get { return m_gameObject.collider; } }
		public Renderer renderer { get { return m_gameObject.renderer; } }
		public Light light { get { return m_gameObject.light; } }
		public Camera camera { get { return m_gameObject.camera; } }
		public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }
		public AudioSource audio { get { return m_gameObject.audio; } }
		public Animation animation { get { return m_gameObject.animation; } }
		public GUIText guiText { get { return m_gameObject.guiText; } }
		public GUITexture guiTexture { get { return m_gameObject.guiTexture; } }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null)
					Engine.Refresh(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_live;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		/// Starts the IEnumerator method of that name; StopCoroutine(name) stops it.
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal float resumeTime;
		internal int lastFrame;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		internal Vector3 m_localPosition;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;
		Transform m_parent;
		readonly List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value.Normalized(); } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// Setting the parent keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (m_parent != null)
					m_parent.m_children.Remove(this);
				m_parent = value;
				if (value != null)
					value.m_children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				m_localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
				Engine.Refresh(gameObject);
			}
		}

		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
			return m_parent == null ? local : m_parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (m_parent != null)
				p = m_parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
			return new Vector3(v.x / m_localScale.x, v.y / m_localScale.y, v.z / m_localScale.z);
		}

		/// Turns by Euler angles about the local axes.
		public void Rotate(Vector3 eulerAngles) { localRotation = m_localRotation * Quaternion.Euler(eulerAngles); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		/// Turns by angle degrees about an axis given in local space.
		public void Rotate(Vector3 axis, float angle) { localRotation = m_localRotation * Quaternion.AngleAxis(angle, axis); }

		/// The world axis-aligned box around a local box.
		internal Bounds WorldBox(Vector3 center, Vector3 size)
		{
			Bounds b = new Bounds(TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(TransformPoint(center + Vector3.Scale(size / 2,
					new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
			return b;
		}

		internal void Detach()
		{
			if (m_parent != null)
				m_parent.m_children.Remove(this);
			m_parent = null;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type[] types;
		public RequireComponent(Type requiredComponent) { types = new[] { requiredComponent }; }
		/// <summary>
		/// There is no two-type constructor here, though Unity has one alongside the one-type and
		/// three-type forms.
		/// </summary>
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { types = new[] { requiredComponent, requiredComponent2, requiredComponent3 }; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu name is dropped. In Unity it only places the component in the editor's Add
		/// Component menu, so running scenes behave the same either way.
		/// </summary>
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
