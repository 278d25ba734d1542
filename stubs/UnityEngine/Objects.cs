// Stand-in of Unity's scene objects (UnityEngine): objects, components, transforms.
// No renderer and no physics engine: components hold what the game sets and reads back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>Копия шаблона (или живого объекта), помещённая в сцену.</summary>
		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied here, and anything else throws. Unity's Instantiate
			// also accepts a component: it copies that component's whole object and returns the
			// matching component.
			GameObject go = original as GameObject;
			if (go == null) throw new ArgumentException("Instantiate: no object to copy");
			GameObject copy = go.Copy(null);
			copy.name = go.name + "(Clone)";
			return copy;
		}

		/// <summary>
		/// Destroy takes effect at once here. In Unity, Destroy waits until the end of the current
		/// frame before the object is gone.
		/// </summary>
		public static void Destroy(Object obj) { DestroyImmediate(obj); }
		public static void DestroyObject(Object obj) { DestroyImmediate(obj); }

		public static void DestroyImmediate(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go == null && obj is Component) go = ((Component)obj).gameObject;
			if (go != null) go.Kill();
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			if (go != null) go.transform.root.gameObject.keep = true;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keep, template;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool live)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			template = !live;
			if (live) Engine.objects.Add(this);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault(c => !c.destroyed);
		}

		public T[] GetComponents<T>() where T : Component
		{
			return components.OfType<T>().Where(c => !c.destroyed).ToArray();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (!template && c is MonoBehaviour) Engine.Awake((MonoBehaviour)c);
			return c;
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => !o.destroyed && o.name == name);
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name, true);
			foreach (Component c in components)
			{
				if (c is Transform) continue;
				Component n = copy.AddComponent(c.GetType());
				c.CopyTo(n);
			}
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.Copy(copy.transform);
			return copy;
		}

		internal void Kill()
		{
			if (destroyed) return;
			destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
			if (transform.parent != null) transform.parent.children.Remove(transform);
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Animation animation { get { return gameObject.animation; } }
		public Light light { get { return gameObject.light; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
		internal virtual void CopyTo(Component other) { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public static void print(object message) { Debug.Log(message); }
	}

	/// <summary>Положение, поворот и масштаб; мировое положение ребёнка следует за поворотом и положением родителя.</summary>
	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public Vector3 position
		{
			// This leaves out the parent's scale. In Unity, a child's world position also scales
			// with its parent's scale.
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void LookAt(Vector3 target) { rotation = Quaternion.LookRotation(target - position); }
		public void LookAt(Transform target) { LookAt(target.position); }

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

		public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
		public int childCount { get { return children.Count; } }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D() { }
		/// <summary>
		/// The size is ignored, and this stub keeps no width or height, unlike Unity's Texture2D.
		/// </summary>
		public Texture2D(int width, int height) { }
	}

	public class Font : Object { }

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, whereas Unity returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		Dictionary<string, object> values = new Dictionary<string, object>();
		public Shader shader;
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetFloat(string property, float value) { values[property] = value; }
		public float GetFloat(string property) { object v; return values.TryGetValue(property, out v) ? (float)v : 0; }
		public void SetTexture(string property, Texture value) { values[property] = value; }
		public Texture GetTexture(string property) { object v; return values.TryGetValue(property, out v) ? (Texture)v : null; }
	}

	public class Renderer : Component
	{
		public Material material = new Material();
		public bool enabled = true;
		/// <summary>
		/// Only the main texture is carried over to a copy. Unity's Instantiate copies every
		/// serialized field of each component.
		/// </summary>
		internal override void CopyTo(Component other) { ((Renderer)other).material.mainTexture = material.mainTexture; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Rigidbody : Component
	{
		/// <summary>Сумма сил, переданных AddForce (ничто не движется от неё).</summary>
		public Vector3 force;
		public void AddForce(Vector3 f) { force += f; }
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		string playing;
		public AnimationClip GetClip(string name) { AnimationClip c; return clips.TryGetValue(name, out c) ? c : null; }
		public void AddClip(AnimationClip clip, string name) { clips[name] = clip; }
		public bool IsPlaying(string name) { return playing == name; }
		public void CrossFade(string name) { playing = name; }
		/// <summary>
		/// The fade length is ignored and the name stays set indefinitely. In Unity, a clip counts
		/// as playing only until it ends.
		/// </summary>
		public void CrossFade(string name, float fadeLength) { playing = name; }
	}

	public enum LightShadows { None, Hard, Soft }

	public class Light : Behaviour
	{
		public LightShadows shadows;
		public float intensity = 1;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		/// <summary>Сколько раз звук был запущен.</summary>
		public int playCount;
		public void Play() { playCount++; }
	}

	/// <summary>
	/// Камера: вид сверху, неизменный при любом положении её transform.
	/// Точка мира (x, z) видна в точке экрана (Screen.width/2 + (x - 3.5) * Scale, Screen.height/2 + (z - 3.5) * Scale),
	/// отсчёт снизу слева, как у Input.mousePosition; доска 8x8 лежит в середине экрана.
	/// </summary>
	public class Camera : Behaviour
	{
		public const float Scale = 40;
		/// <summary>
		/// The first camera found on any object counts as main here. Unity's Camera.main uses a
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(new Vector3((p.x - Screen.width / 2f) / Scale + 3.5f, 100, (p.y - Screen.height / 2f) / Scale + 3.5f), Vector3.down);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			return new Vector3(Screen.width / 2f + (w.x - 3.5f) * Scale, Screen.height / 2f + (w.z - 3.5f) * Scale, 0);
		}
	}

	public static class Physics
	{
		/// <summary>Живой объект с включённым коллайдером, чей след (положение ± масштаб/2 по x и z) содержит точку, с самым высоким верхом.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float best = float.NegativeInfinity;
			foreach (GameObject o in Engine.objects.ToArray())
			{
				Collider c = o.collider;
				if (c == null || !c.enabled) continue;
				Vector3 p = o.transform.position, s = o.transform.lossyScale;
				// Only the ray origin's x and z are used, so the ray always acts as if it points
				// straight down, whatever its direction, unlike Unity's Physics.Raycast.
				if (Math.Abs(ray.origin.x - p.x) > Math.Abs(s.x) / 2 || Math.Abs(ray.origin.z - p.z) > Math.Abs(s.z) / 2) continue;
				float top = p.y + Math.Abs(s.y) / 2;
				if (top > best)
				{
					best = top;
					hit.collider = c;
					hit.point = new Vector3(ray.origin.x, top, ray.origin.z);
				}
			}
			return hit.collider != null;
		}
	}
}
