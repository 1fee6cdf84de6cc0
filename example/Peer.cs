// One peer of the example, inside its own AssemblyLoadContext: the engine stand-in's state, the
// levels, and the player's commands for this peer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Peer
{
	/// <summary>
	/// Points this peer's copy of the engine at the shared inboxes, servers and output, and gives
	/// the peer an empty inbox. It then registers the levels and loads level 0. Program feeds each
	/// later command line to the returned Command.
	/// </summary>
	public static Func<string, bool> Open(int number, Dictionary<int, Queue<object[]>> inboxes, Dictionary<int, int> servers, TextWriter output)
	{
		Engine.peer = number;
		Engine.output = output;
		Network.inboxes = inboxes;
		Network.servers = servers;
		inboxes[number] = new Queue<object[]>();
		Levels.Register();
		Application.LoadLevel(0);
		return Command;
	}

	static bool Command(string line)
	{
		string[] words = line.Split(new[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1] : "";
		// args splits the rest once more: "send OnClick UI Root/Pause" gives args[0] OnClick and
		// args[1] UI Root/Pause. send, input and axis need both parts, or args[1] throws.
		string[] args = rest.Split(new[] { ' ' }, 2);
		GameObject go;
		switch (words[0])
		{
		case "frame":
			Network.round = int.Parse(rest);
			Engine.Frame();
			break;
		case "down":
			Input.held.Add(Key(rest));
			// A key press enters both sets; up removes it only from held.
			Input.down.Add(Key(rest));
			break;
		case "up":
			Input.held.Remove(Key(rest));
			break;
		case "axis":
			// axis takes the value first, then the axis name, which may contain spaces.
			Input.axes[args[1]] = float.Parse(args[0], CultureInfo.InvariantCulture);
			break;
		case "button":
			GUI.pressed = rest;
			break;
		case "type":
			GUI.typed = rest;
			break;
		case "send":
			if ((go = Found(args[1])) != null) Engine.Send(go, args[0]);
			break;
		case "input":
			if ((go = Found(args[1])) != null && go.GetComponent<UIInput>().enabled) go.GetComponent<UIInput>().value = args[0];
			break;
		case "level":
			Application.LoadLevel(rest);
			break;
		case "show":
			Show();
			break;
		case "inspect":
			if ((go = Found(rest)) != null) Inspect(go);
			break;
		default:
			Engine.Print("unknown command " + line);
			break;
		}
		// Returns false once the engine has quit, and Program then drops this peer.
		return !Engine.quit;
	}

	/// <summary>
	/// Case is ignored, so leftshift gives LeftShift; an unknown name makes Enum.Parse throw.
	/// </summary>
	static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

	/// <summary>The object at PATH; a last step ending in #N is the Nth active object of that name, in the order of creation.</summary>
	static GameObject Found(string path)
	{
		// Group 1 is the parent path, 2 the name and 3 the number N. "UI
		// Root/MultiplayerHost/LabelBack#1" is the first active LabelBack whose parent is the
		// object found at UI Root/MultiplayerHost, and an unknown parent gives null. #0 acts like
		// #1, because Skip ignores a count below 1. A path without #N goes straight to
		// GameObject.Find.
		Match m = Regex.Match(path, @"^(?:(.*)/)?([^/]+)#(\d+)$");
		GameObject parent = m.Groups[1].Success ? GameObject.Find(m.Groups[1].Value) : null;
		GameObject go = !m.Success ? GameObject.Find(path) : m.Groups[1].Success && parent == null ? null : Engine.objects
			.Where(o => o.name == m.Groups[2].Value && o.activeInHierarchy && (parent == null || o.transform.parent == parent.transform))
			.Skip(int.Parse(m.Groups[3].Value) - 1).FirstOrDefault();
		if (go == null) Engine.Print("no active object " + path);
		return go;
	}

	static void Show()
	{
		foreach (GameObject go in Engine.objects.Where(o => o.activeInHierarchy))
			foreach (Behaviour b in go.GetComponents<Behaviour>().Where(b => b.enabled))
			{
				// Newlines are written as \n so each entry stays on one output line.
				if (b is GUIText) Engine.Print("text " + go.name + ": " + ((GUIText)b).text.Replace("\n", "\\n"));
				if (b is UILabel) Engine.Print("text " + go.name + ": " + ((UILabel)b).text.Replace("\n", "\\n"));
				if (b is GUITexture) Engine.Print("texture " + go.name + ": " + Value(((GUITexture)b).texture));
			}
		foreach (string control in GUI.drawn) Engine.Print(control.Replace("\n", "\\n"));
	}

	static void Inspect(GameObject go)
	{
		Engine.Print(go.name + (go.activeInHierarchy ? " active" : " inactive") + " position " + go.transform.position + " tag " + go.tag + " layer " + go.layer);
		Type[] engine = { typeof(UnityEngine.Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };
		foreach (Component c in go.GetComponents<Component>())
		{
			var values = new List<string>();
			// Members declared by the engine base types are left out, so only the component's own
			// public fields and properties are listed.
			foreach (MemberInfo m in c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance).Where(m => !engine.Contains(m.DeclaringType)))
			{
				try
				{
					if (m is FieldInfo) values.Add(m.Name + "=" + Value(((FieldInfo)m).GetValue(c)));
					var p = m as PropertyInfo;
					// Indexers are skipped, and a getter that throws is left out by the catch.
					if (p != null && p.CanRead && p.GetIndexParameters().Length == 0) values.Add(m.Name + "=" + Value(p.GetValue(c)));
				}
				catch (TargetInvocationException) { }
			}
			Engine.Print("  " + c.GetType().Name + (c is Behaviour ? (((Behaviour)c).enabled ? " enabled" : " disabled") : "") + ": " + string.Join(" ", values));
		}
		Engine.Print("  children: " + string.Join(", ", Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).name)));
	}

	static string Value(object v)
	{
		// The cast makes == use UnityEngine.Object's operator instead of a plain reference check.
		if (v is UnityEngine.Object) return (UnityEngine.Object)v == null ? "null" : ((UnityEngine.Object)v).name;
		// Values print with up to three decimals: 1.23456 prints as 1.235 and 2 as 2.
		if (v is float) return ((float)v).ToString("0.###", CultureInfo.InvariantCulture);
		// Collections print as lists of their printed items, while strings are kept whole.
		if (v is IEnumerable && !(v is string)) return "[" + string.Join(", ", ((IEnumerable)v).Cast<object>().Select(Value)) + "]";
		return v == null ? "null" : Convert.ToString(v, CultureInfo.InvariantCulture).Replace("\n", "\\n");
	}
}
