// Stand-in for the Unity engine (not Unity's code): the built-in components and assets the scripts
// use. Nothing is drawn or heard: sounds print their events, lights and renderers keep their state.
using System.Globalization;

namespace UnityEngine
{
	/// <summary>A named blank asset.</summary>
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class AudioClip : Object { }
	public class AnimationClip : Object { }

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = Color.white;
	}

	public class LensFlare : Behaviour { }
	public class Renderer : Behaviour { }
	public class Camera : Behaviour { }
	public class AudioListener : Behaviour { }

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
		public Color color = Color.white;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
	}

	public class Animation : Behaviour
	{
		public string playing;

		/// <summary>
		/// In this stub CrossFade only records the clip's name; Unity fades the clip in over time.
		/// </summary>
		public void CrossFade(string clip) { playing = clip; }
	}

	public class Terrain : Component
	{
		public float detailObjectDistance, detailObjectDensity, treeDistance, treeBillboardDistance;
	}

	public enum ForceMode { Impulse }

	/// <summary>Keeps the velocity that forces give it; nothing moves the body.</summary>
	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;

		public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force / mass; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true;
		public bool isPlaying;
		float level = 1;

		public float volume
		{
			get { return level; }
			set
			{
				string before = Level(level);
				level = Mathf.Clamp(value, 0, 1);
				if (isPlaying && enabled && Level(level) != before) Engine.Print("volume " + Name(clip) + " " + Level(level));
			}
		}

		static string Level(float v) { return v.ToString("0.#", CultureInfo.InvariantCulture); }
		static string Name(AudioClip c) { return c == null ? "(none)" : c.name; }

		void Awake() { if (playOnAwake && clip != null) Play(); }

		public void Play()
		{
			if (!enabled) return;
			isPlaying = true;
			Engine.Print("play " + Name(clip));
		}

		public void Stop()
		{
			if (!isPlaying) return;
			isPlaying = false;
			Engine.Print("stop " + Name(clip));
		}

		public void PlayOneShot(AudioClip sound) { if (enabled) Engine.Print("play " + Name(sound)); }

		/// <summary>
		/// This stub ignores position and volume; Unity plays the clip from a temporary source
		/// placed at that point.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip sound, Vector3 position, float volume = 1) { Engine.Print("play " + Name(sound)); }
	}
}
