// Stand-in for the Unity engine (not Unity's code): application, screen, input from the example,
// IMGUI that records what was drawn, settings and the console.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Debug.DrawRay does nothing in this stub, whereas Unity draws the line in the Scene view.
	/// </summary>
	public static class Application
	{
		public static int loadedLevel;

		public static void LoadLevel(int index) { Engine.Load(index); }
		public static void LoadLevel(string name) { Engine.Load(Engine.levels.FindIndex(l => l.Key == name)); }

		public static void Quit()
		{
			Engine.Print("quit");
			Engine.quit = true;
		}
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static bool fullScreen, showCursor = true, lockCursor;
		public static Resolution[] resolutions =
		{
			new Resolution { width = 800, height = 600 },
			new Resolution { width = 1280, height = 720 },
			new Resolution { width = 1920, height = 1080 },
		};

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
			Engine.Print("screen " + width + "x" + height + (fullscreen ? " fullscreen" : " windowed"));
		}
	}

	public enum KeyCode { None, Escape, A, D, F, G, R, S, W, UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, Mouse0 }

	/// <summary>Keys, mouse buttons and axes as the example sets them.</summary>
	public static class Input
	{
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();

		/// <summary>An axis that `axis` has not set follows the keys, as in Unity's default input settings.</summary>
		public static float GetAxis(string name)
		{
			float v;
			if (axes.TryGetValue(name, out v)) return v;
			// Key axes jump straight to -1, 0 or 1 here, whereas Unity's default Horizontal and
			// Vertical axes ramp by sensitivity and gravity. An unknown axis name gives 0 here;
			// Unity throws an ArgumentException for an axis that is not set up.
			if (name == "Horizontal") return Keys(KeyCode.D, KeyCode.RightArrow) - Keys(KeyCode.A, KeyCode.LeftArrow);
			if (name == "Vertical") return Keys(KeyCode.W, KeyCode.UpArrow) - Keys(KeyCode.S, KeyCode.DownArrow);
			return 0;
		}

		static float Keys(KeyCode key, KeyCode arrow) { return GetKey(key) || GetKey(arrow) ? 1 : 0; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(Convert.ToString(message)); }
		public static void LogWarning(object message) { Engine.Print(Convert.ToString(message)); }
		public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
	}

	public class GUIContent
	{
		public string text;

		public GUIContent(string text) { this.text = text; }
	}

	/// <summary>Records the controls of each OnGUI pass; a button the player pressed returns true once.</summary>
	public static class GUI
	{
		public static List<string> drawn = new List<string>();
		public static string pressed, typed;

		public static bool Button(Rect position, GUIContent content)
		{
			drawn.Add("button " + content.text);
			if (pressed != content.text) return false;
			pressed = null;
			return true;
		}

		public static void Label(Rect position, string text) { drawn.Add("label " + text); }

		public static string TextArea(Rect position, string text, int maxLength)
		{
			if (typed != null) text = new string(typed.Take(maxLength).ToArray());
			typed = null;
			drawn.Add("field " + text);
			return text;
		}
	}

	public static class QualitySettings
	{
		static int level = 3;

		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = index; }
	}

	public static class RenderSettings
	{
		public static bool fog;
		public static float fogDensity;
	}
}
