// Stand-in for the Unity 4 engine (UnityEngine), part 2: game objects, transforms and components.
// Written from what the game's scripts call; the frame loop that drives them is in UnityPlayer.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			go.kept = true;
		}
		/// <summary>The first component of type T on an active object.</summary>
		public static T FindObjectOfType<T>() where T : class
		{
			foreach (GameObject go in Player.live.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T) return c as T;
			return null;
		}
		/// <summary>Only textures are destroyed by the scripts; with no renderer they hold nothing to free.</summary>
		public static void Destroy(Object obj) { }
		/// <summary>
		/// Gives the bare name, where Unity adds the type in parentheses, as in "Ball
		/// (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept, built, destroyed;
		bool active = true;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			built = Player.building;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Player.live.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>An object that first becomes active Awakes its components, and its children's, at once.</summary>
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			// Unity also sends OnEnable on activation and OnDisable on deactivation; this stub
			// sends neither, and deactivating sends nothing at all.
			if (activeInHierarchy && !Player.building) Player.Wake(this);
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (c is T) return c as T;
			return null;
		}
		public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			Player.made.Add(c);
			if (activeInHierarchy && !Player.building) Player.Awake(c);
			return c;
		}

		/// <summary>The first active object with exactly this name.</summary>
		public static GameObject Find(string name)
		{
			// A name containing '/' is matched literally here, while Unity reads it as a path down
			// the hierarchy.
			return Player.live.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field, so switching it sends no OnEnable or OnDisable, which Unity's enabled
		/// property does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Calls the named method after the given game time, enabled or not.</summary>
		public void Invoke(string methodName, float time) { Player.invokes.Add(new Player.Pending(this, methodName, Time.time + time)); }
		public void CancelInvoke() { Player.invokes.RemoveAll(p => p.target == this); }
		/// <summary>Runs the routine up to its first yield now; yield null resumes next frame, WaitForEndOfFrame at this frame's end.</summary>
		public object StartCoroutine(IEnumerator routine)
		{
			Player.Resume(this, routine);
			return routine;
		}
	}

	/// <summary>Position, z angle and scale, relative to the parent.</summary>
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 local, scale = new Vector3(1, 1, 1);
		float angle;

		public Vector3 localPosition { get { return local; } set { local = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Quaternion localRotation { get { return Quaternion.FromZ(angle); } set { angle = Wrap(value.ZDegrees); } }
		public Vector3 localEulerAngles { get { return new Vector3(0, 0, angle); } set { angle = Wrap(value.z); } }

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position, lossy = lossyScale;
				float turn = worldAngle;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = world;
				angle = Wrap(turn - (value == null ? 0 : value.worldAngle));
				Vector3 p = value == null ? new Vector3(1, 1, 1) : value.lossyScale;
				scale = new Vector3(Div(lossy.x, p.x), Div(lossy.y, p.y), Div(lossy.z, p.z));
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? local : parentTransform.TransformPoint(local); }
			set { local = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		internal float worldAngle { get { return angle + (parentTransform == null ? 0 : parentTransform.worldAngle); } }
		internal Vector3 lossyScale
		{
			get
			{
				Vector3 p = parentTransform == null ? new Vector3(1, 1, 1) : parentTransform.lossyScale;
				return new Vector3(scale.x * p.x, scale.y * p.y, scale.z * p.z);
			}
		}

		/// <summary>
		/// Turns about z only: x and y are dropped, where Unity would also turn about those axes;
		/// relativeTo in the overload below is ignored too.
		/// </summary>
		public void Rotate(float x, float y, float z) { angle = Wrap(angle + z); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(x, y, z); }
		public void Rotate(Vector3 eulers) { Rotate(eulers.x, eulers.y, eulers.z); }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = Turn(new Vector3(p.x * scale.x, p.y * scale.y, p.z * scale.z), angle) + local;
			return parentTransform == null ? q : parentTransform.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 q = Turn((parentTransform == null ? w : parentTransform.InverseTransformPoint(w)) - local, -angle);
			return new Vector3(Div(q.x, scale.x), Div(q.y, scale.y), Div(q.z, scale.z));
		}

		internal static Vector3 Turn(Vector3 v, float degrees)
		{
			double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
			return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
		static float Wrap(float a)
		{
			a %= 360;
			if (a < 0) a += 360;
			return a >= 360 ? 0 : a;
		}
	}

	public class Renderer : Component
	{
		public int sortingOrder;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		/// <summary>The sprite's size times the object's world scale.</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector2 size = sprite == null ? Vector2.zero : sprite.size;
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}
	}

	public class Sprite : Object
	{
		internal Vector2 size;
		/// <summary>Host API (not Unity's): a blank sprite of the given size in world units.</summary>
		public Sprite(string name, float width, float height) { this.name = name; size = new Vector2(width, height); }
	}

	public class AudioClip : Object
	{
		/// <summary>Host API (not Unity's): a silent clip.</summary>
		public AudioClip(string name) { this.name = name; }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		/// <summary>Host API (not Unity's).</summary>
		public TextAsset(string text) { this.text = text; }
	}

	/// <summary>No sound device: playing only sets isPlaying.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
		public TextAnchor anchor;
		public TextAlignment alignment;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		/// <summary>The axis-aligned box around the turned, scaled corners, as (min, max).</summary>
		internal void WorldBox(out Vector2 min, out Vector2 max)
		{
			min = new Vector2(float.MaxValue, float.MaxValue);
			max = new Vector2(float.MinValue, float.MinValue);
			for (int i = 0; i < 4; i++)
			{
				Vector3 c = transform.TransformPoint(new Vector3(offset.x + size.x * (i % 2 - 0.5f), offset.y + size.y * (i / 2 - 0.5f), 0));
				min = new Vector2(Math.Min(min.x, c.x), Math.Min(min.y, c.y));
				max = new Vector2(Math.Max(max.x, c.x), Math.Max(max.y, c.y));
			}
		}
	}

	/// <summary>A marker: trigger contacts need one on either side, as in Unity.</summary>
	public class Rigidbody2D : Component { }

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;
		/// <summary>
		/// orthographic is never read, so a camera set to perspective still maps points
		/// orthographically, unlike Unity.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float half = orthographicSize, aspect = (float)Screen.width / Screen.height;
			return new Vector3((p.x - c.x) / (half * aspect) * Screen.width / 2 + Screen.width / 2f,
				(p.y - c.y) / half * Screen.height / 2 + Screen.height / 2f, p.z - c.z);
		}
	}
}
