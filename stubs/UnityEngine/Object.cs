// Stand-in for the Unity engine (not Unity's code): objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Alive(a) ? ReferenceEquals(a, b) : !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }

		public static void Destroy(Object o, float delay = 0)
		{
			if (ReferenceEquals(o, null)) return;
			Engine.timers.Add(new Engine.Timer { at = Time.time + delay, kill = o });
		}

		public static void DontDestroyOnLoad(Object o)
		{
			Transform t = o is GameObject ? ((GameObject)o).transform : ((Component)o).transform;
			while (t.parent != null) t = t.parent;
			// Marks the root of the hierarchy; Unity accepts only root objects here and warns for
			// any other.
			t.gameObject.kept = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Engine.Clone(source, null, map);
			// A plain copy's views stay unassigned (0): only Network.Instantiate gives them an id that the peers share.
			if (Network.nextOwned == 0) foreach (NetworkView view in map.Values.OfType<NetworkView>()) view.viewID = 0;
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.Wake(copy);
			return map[original];
		}

		public static Object Instantiate(Object original)
		{
			Transform t = original is Component ? ((Component)original).transform : ((GameObject)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true, kept;
		public string tag = "Untagged";
		public int layer;
		public Transform transform;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = new Transform { gameObject = this };
			components.Add(transform);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (activeInHierarchy == was) return;
			foreach (Behaviour b in transform.Subtree().SelectMany(t => t.gameObject.components).OfType<Behaviour>().ToList())
				if (b.woke && b.enabled) Engine.Call(b, value ? "OnEnable" : "OnDisable");
			if (value) Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			// RequireComponent attributes are not read, so no required components are added as
			// Unity would add them.
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (!Engine.loading && activeInHierarchy) Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

		public Light light { get { return GetComponent<Light>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		/// <summary>The first active object of that name, or a path from it: "A/B".</summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split(new[] { '/' }, 2);
			GameObject go = Engine.objects.FirstOrDefault(o => o.name == path[0] && o.activeInHierarchy);
			if (go == null || path.Length == 1) return go;
			Transform child = go.transform.Find(path[1]);
			return child != null && child.gameObject.activeInHierarchy ? child.gameObject : null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array here, where Unity throws.
			return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
	}

	public class Component : Object
	{
		internal bool woke, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
		/// <summary>
		/// Inactive children are included, which Unity leaves out unless includeInactive is true.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component { return transform.Subtree().SelectMany(t => t.GetComponents<T>()).ToArray(); }

		public Light light { get { return GetComponent<Light>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (woke && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void InvokeRepeating(string method, float delay, float rate)
		{
			Engine.timers.Add(new Engine.Timer { at = Time.time + delay, every = rate, owner = this, method = method });
		}

		/// <summary>Runs the routine to its first yield now, then on the clock after each Update.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			// Nothing is returned, where Unity returns a Coroutine.
			var timer = new Engine.Timer { owner = this, routine = routine };
			if (Engine.Step(timer)) Engine.timers.Add(timer);
		}

		public void StartCoroutine(string method, object value = null)
		{
			MethodInfo m = Engine.Method(GetType(), method);
			StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
		}
	}

	public sealed class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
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

		public Vector3 position
		{
			// Parent scale is never applied to positions, unlike Unity's transforms.
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		/// <summary>A child by name, or by a path of names "A/B"; inactive children too.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		internal IEnumerable<Transform> Subtree()
		{
			return new[] { this }.Concat(children.ToList().SelectMany(c => c.Subtree()));
		}
	}
}
