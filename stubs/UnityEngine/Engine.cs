// Stand-in for the Unity engine (not Unity's code): the player loop that the example drives, with
// messages sent by reflection, the clock, timers, coroutines, level loads and the printed events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Timer
		{
			public float at, every = -1;
			public MonoBehaviour owner;
			public string method;
			public IEnumerator routine;
			public Object kill;
		}

		public static TextWriter output = Console.Out;
		public static int peer = 1;
		public static List<GameObject> objects = new List<GameObject>();
		/// <summary>The levels by index: their names and what builds them.</summary>
		public static List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		/// <summary>Templates by name, outside the scene: Instantiate copies them, Find does not see them.</summary>
		public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		public static bool quit;
		internal static List<Timer> timers = new List<Timer>();
		internal static bool loading;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Takes an object the level built out of the scene and keeps it as a prefab.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (Transform t in go.transform.Subtree()) objects.Remove(t.gameObject);
			return prefabs[go.name] = go;
		}

		public static void Print(string text) { output.WriteLine("[" + peer + "] " + text); }

		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
				methods[key] = m;
			}
			return m;
		}

		/// <summary>Sends a message to one component; an exception is printed and the frame goes on.</summary>
		public static void Call(Component c, string message, params object[] args)
		{
			MethodInfo m = Method(c.GetType(), message);
			if (m == null) return;
			try
			{
				m.Invoke(c, args.Take(m.GetParameters().Length).ToArray());
			}
			catch (Exception e)
			{
				Exception inner = e is TargetInvocationException ? e.InnerException : e;
				Print(inner.GetType().Name + ": " + inner.Message + " (" + c.GetType().Name + "." + message + ")");
			}
		}

		/// <summary>Sends a message to every component of an active object.</summary>
		public static void Send(GameObject go, string message, params object[] args)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToList()) if (!c.destroyed) Call(c, message, args);
		}

		/// <summary>Sends a message to every active object.</summary>
		public static void Broadcast(string message, params object[] args)
		{
			foreach (GameObject go in objects.ToList()) Send(go, message, args);
		}

		static List<MonoBehaviour> Running()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.woke && b.enabled).ToList();
		}

		/// <summary>One frame: network, Start, triggers, Update, timers and coroutines, OnGUI, destroys.</summary>
		public static void Frame()
		{
			Network.Receive();
			foreach (MonoBehaviour b in Running()) if (!b.destroyed && !b.started && b.enabled) { b.started = true; Call(b, "Start"); }
			Physics.Step();
			foreach (MonoBehaviour b in Running()) if (!b.destroyed && b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
			foreach (Timer t in timers.ToList()) if (t.at <= Time.time + 0.0001f) Fire(t);
			GUI.drawn.Clear();
			foreach (MonoBehaviour b in Running()) if (!b.destroyed && b.started) Call(b, "OnGUI");
			GUI.pressed = null;
			Network.Serialize();
			Input.down.Clear();
			Time.time += Time.deltaTime;
		}

		static void Fire(Timer t)
		{
			if (!ReferenceEquals(t.kill, null))
			{
				timers.Remove(t);
				Kill(t.kill);
				return;
			}
			if (t.owner.destroyed || (t.routine != null && !t.owner.gameObject.activeInHierarchy))
			{
				timers.Remove(t);
				return;
			}
			if (t.routine != null)
			{
				if (!Step(t)) timers.Remove(t);
				return;
			}
			if (t.every > 0) t.at += t.every; else timers.Remove(t);
			if (t.owner.enabled && t.owner.gameObject.activeInHierarchy) Call(t.owner, t.method);
		}

		/// <summary>Runs a coroutine to its next yield and sets when it goes on; false once it ends.</summary>
		internal static bool Step(Timer t)
		{
			try
			{
				if (!t.routine.MoveNext()) return false;
			}
			catch (Exception e)
			{
				Print(e.GetType().Name + ": " + e.Message + " (" + t.owner.GetType().Name + " coroutine)");
				return false;
			}
			var wait = t.routine.Current as WaitForSeconds;
			t.at = Time.time + (wait != null ? wait.seconds : 0.001f);
			return true;
		}

		/// <summary>Awake, then OnEnable, for each component of the active objects below root that has not woken.</summary>
		internal static void Wake(GameObject root)
		{
			foreach (Transform t in root.transform.Subtree().ToList())
			{
				if (!t.gameObject.activeInHierarchy) continue;
				foreach (Component c in t.gameObject.components.ToList())
				{
					if (c.woke || c.destroyed) continue;
					c.woke = true;
					Call(c, "Awake");
					if (!(c is Behaviour) || ((Behaviour)c).enabled) Call(c, "OnEnable");
				}
			}
		}

		internal static void Kill(Object o)
		{
			if (o.destroyed) return;
			var c = o as Component;
			if (c != null)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			var go = (GameObject)o;
			go.transform.parent = null;
			foreach (Transform t in go.transform.Subtree().ToList())
			{
				t.gameObject.destroyed = true;
				foreach (Component k in t.gameObject.components) k.destroyed = true;
				objects.Remove(t.gameObject);
			}
		}

		/// <summary>Copies an object with its children and its components' fields; references inside the copy point into the copy.</summary>
		internal static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			bool wasLoading = loading;
			loading = true;
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
				map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in source.transform.children) Clone(child.gameObject, copy.transform, map);
			loading = wasLoading;
			if (parent == null)
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			return copy;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized) continue;
					object v = f.GetValue(from);
					Object o = v as Object;
					if (!ReferenceEquals(o, null) && map.ContainsKey(o)) v = map[o];
					else if (v is Array) v = ((Array)v).Clone();
					else if (v is IList && v.GetType().IsGenericType) v = Activator.CreateInstance(v.GetType(), v);
					f.SetValue(to, v);
				}
		}

		/// <summary>Loads a level at once: all but the kept objects go, the level is built, then woken.</summary>
		internal static void Load(int index)
		{
			Print("level " + levels[index].Key);
			foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Kill(go);
			timers.RemoveAll(t => t.owner != null && t.owner.destroyed);
			Application.loadedLevel = index;
			Network.sceneViews = 0;
			loading = true;
			levels[index].Value();
			loading = false;
			foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) Wake(go);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string path) { }
	}
}
