// Stand-in for the Unity engine: cameras, lights, colliders and box-shaped physics queries,
// straight-line navigation, animation states, audio sources and projectors, each plain.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum LightType { Spot, Directional, Point }
	public enum WrapMode { Default = 0, ClampForever = 8 }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;

		/// The enabled camera of an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Objects())
					if (go.tag == "MainCamera" && go.activeInHierarchy) {
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled)
							return c;
					}
				return null;
			}
		}

		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		/// Copies the other camera's settings, place and layer.
		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView;
			nearClipPlane = other.nearClipPlane;
			farClipPlane = other.farClipPlane;
			depth = other.depth;
			cullingMask = other.cullingMask;
			clearFlags = other.clearFlags;
			targetTexture = other.targetTexture;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
			gameObject.layer = other.gameObject.layer;
		}

		/// The direction, in the camera's space, through a pixel, with z = 1.
		Vector3 ViewDirection(float px, float py)
		{
			float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3((2 * px / pixelWidth - 1) * t * aspect, (2 * py / pixelHeight - 1) * t, 1);
		}

		/// A ray from the near plane through the pixel (origin bottom left).
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 dir = transform.rotation * ViewDirection(position.x, position.y);
			return new Ray(transform.position + dir * nearClipPlane, dir);
		}

		/// The world point at position.z in front of the camera under the pixel.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * (ViewDirection(position.x, position.y) * position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3((l.x / (l.z * t * aspect) + 1) / 2 * pixelWidth, (l.y / (l.z * t) + 1) / 2 * pixelHeight, l.z);
		}
	}

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public float intensity = 0.5f;
		public int cullingMask = -1;
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		static readonly string[] Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "", "Focus" };

		/// Unity's built-in layers and this project's "Focus" layer (8); -1 for another name.
		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(Names, layerName);
		}
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// Its own rigidbody or a parent's.
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null)
						return r;
				}
				return null;
			}
		}

		/// The world axis-aligned box.
		public abstract Bounds bounds { get; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return transform.WorldBox(center, size); } }
	}

	public class CharacterController : Collider
	{
		public float height = 2;
		public float radius = 0.5f;
		public Vector3 center;
		Vector3 m_velocity, m_last;
		bool m_placed;

		/// How fast it moved over the last frame.
		public Vector3 velocity { get { return m_velocity; } }

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
				return new Bounds(transform.TransformPoint(center), new Vector3(2 * r, Math.Max(height * Math.Abs(s.y), 2 * r), 2 * r));
			}
		}

		internal override void Tick()
		{
			Vector3 p = transform.position;
			m_velocity = m_placed ? (p - m_last) / Time.deltaTime : Vector3.zero;
			m_last = p;
			m_placed = true;
		}
	}

	public class Rigidbody : Component
	{
		public bool freezeRotation;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	/// Casts against the world boxes of the enabled colliders of active objects, widened by the
	/// cast's size; a collider that already holds the start of the cast is not hit.
	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray.origin, Vector3.zero, ray.direction, out hitInfo, distance, layerMask);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(origin, Vector3.one * radius, direction, out hitInfo, distance, layerMask);
		}

		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			Vector3 half = (point2 - point1) / 2;
			return Cast(point1 + half, new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z)) + Vector3.one * radius,
				direction, out hitInfo, distance, layerMask);
		}

		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float distance, int layerMask)
		{
			RaycastHit hit;
			return CapsuleCast(point1, point2, radius, direction, out hit, distance, layerMask);
		}

		static bool Cast(Vector3 origin, Vector3 halfSize, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0)
				return false;
			float best = float.PositiveInfinity;
			foreach (Collider c in Engine.Active<Collider>(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0)) {
				Bounds box = c.bounds;
				Bounds wide = new Bounds(box.center, box.size + halfSize * 2);
				if (Inside(wide, origin))
					continue;
				float enter = 0;
				int axis = -1;
				if (!Enter(wide, origin, dir, ref enter, ref axis) || enter > distance || enter >= best)
					continue;
				best = enter;
				Vector3 at = origin + dir * enter;
				Vector3 normal = Vector3.zero;
				normal[axis] = dir[axis] > 0 ? -1 : 1;
				hitInfo = new RaycastHit {
					collider = c,
					distance = enter,
					normal = normal,
					point = Vector3.Min(Vector3.Max(at, box.min), box.max)
				};
			}
			return hitInfo.collider != null;
		}

		static bool Inside(Bounds b, Vector3 p)
		{
			for (int i = 0; i < 3; i++)
				if (p[i] <= b.min[i] || p[i] >= b.max[i])
					return false;
			return true;
		}

		/// Slab test: the distance at which the ray enters the box and the axis of that face.
		static bool Enter(Bounds b, Vector3 o, Vector3 d, ref float enter, ref int axis)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(d[i]) < 1e-9f) {
					if (o[i] < b.min[i] || o[i] > b.max[i])
						return false;
					continue;
				}
				float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
				if (t1 > t2) {
					float t = t1;
					t1 = t2;
					t2 = t;
				}
				if (t1 > near) {
					near = t1;
					axis = i;
				}
				far = Math.Min(far, t2);
			}
			if (near > far || near < 0 || axis < 0)
				return false;
			enter = near;
			return true;
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position;
	}

	/// The whole world walks: there is no navigation mesh to sample.
	public static class NavMesh
	{
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
		{
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}

		public static int GetNavMeshLayerFromName(string layerName) { return layerName == "Default" ? 0 : -1; }
	}

	/// Walks in a straight line toward its destination.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3 m_destination;
		bool m_hasDestination;

		public Vector3 destination
		{
			get { return m_hasDestination ? m_destination : transform.position; }
			set { m_destination = value; m_hasDestination = true; }
		}

		public float remainingDistance { get { return m_hasDestination ? Vector3.Distance(transform.position, m_destination) : 0; } }

		internal override void Tick()
		{
			if (!enabled || !m_hasDestination)
				return;
			Vector3 to = m_destination - transform.position;
			float step = speed * Time.deltaTime;
			transform.position = to.magnitude <= step ? m_destination : transform.position + to.normalized * step;
		}
	}

	public class Projector : Behaviour
	{
		public float nearClipPlane = 0.1f;
	}

	public class AnimationClip : Object
	{
		/// Seconds; set by the host, since the stand-in's clips have no curves.
		public float length = 1;
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		public bool enabled;
		public float weight;
		public float time;
		public float speed = 1;

		public string name { get; internal set; }
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	/// Plays clip states: their time advances by their speed; nothing is posed, there are no curves.
	public class Animation : Behaviour
	{
		readonly List<AnimationState> m_states = new List<AnimationState>();
		public WrapMode wrapMode;

		/// The state of that clip name, or null.
		public AnimationState this[string name] { get { return m_states.Find(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			m_states.RemoveAll(s => s.name == newName);
			m_states.Add(new AnimationState { clip = clip, name = newName });
		}

		/// Enables that state from its current time and stops the others.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			foreach (AnimationState s in m_states)
				s.enabled = s == state;
			state.weight = 1;
			return true;
		}

		public void Sample() { }

		internal override void Tick()
		{
			if (!enabled)
				return;
			foreach (AnimationState s in m_states) {
				if (!s.enabled)
					continue;
				s.time += s.speed * Time.deltaTime;
				if (wrapMode == WrapMode.ClampForever)
					s.time = Mathf.Clamp(s.time, 0, s.length);
				else if (s.time > s.length || s.time < 0) {
					s.time = 0;
					s.enabled = false;
				}
			}
		}
	}

	/// A silent clip of some length.
	public class AudioClip : Object
	{
		float m_length;

		public float length { get { return m_length; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_length = (float)lengthSamples / frequency;
			return clip;
		}
	}

	/// Plays for its clip's length of game time.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		float m_playedFor = -1;

		public bool isPlaying { get { return m_playedFor >= 0; } }

		public void Play() { m_playedFor = clip != null ? 0 : -1; }
		public void Stop() { m_playedFor = -1; }

		internal override void Tick()
		{
			if (m_playedFor < 0)
				return;
			m_playedFor += Time.deltaTime;
			if (clip == null || m_playedFor >= clip.length - 1e-4f)
				m_playedFor = -1;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}
}
