// Stand-in for the Unity 4 engine's input, screen, camera, art, sound, animation and saved
// settings, written here from what the game's scripts call; not the engine's code. Nothing is
// drawn, heard or animated: each part holds what is set on it, and GUI.DrawTexture prints what it
// would draw.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Input {
		/// <summary>Set by the host between frames.</summary>
		public static Vector3 mousePosition;
		/// <summary>Mouse button 0, set by the host between frames.</summary>
		public static bool mouseButtonHeld;
		static bool held, heldBefore;

		internal static void NextFrame() {
			heldBefore = held;
			held = mouseButtonHeld;
		}

		public static bool GetMouseButton(int button) => held;
		public static bool GetMouseButtonDown(int button) => held && !heldBefore;
		public static bool GetMouseButtonUp(int button) => !held && heldBefore;
	}

	public enum ScreenOrientation { LandscapeLeft }

	public static class Screen {
		/// <summary>Set by the host.</summary>
		public static int width = 1280, height = 720;
		public static ScreenOrientation orientation;
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;

		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

		/// <summary>A plain perspective projection; z is the depth in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float scale = Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360);
			return new Vector3(Screen.width / 2f + p.x / p.z * scale, Screen.height / 2f + p.y / p.z * scale, p.z);
		}
	}

	public static class GUI {
		public static void DrawTexture(Rect position, Texture image) => Console.WriteLine($"GUI.DrawTexture {position} {image.name}");
	}

	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object {
		public Rect rect;
	}

	public class Material : Object {
		public Color color = new Color(1, 1, 1, 1);
		public Texture mainTexture;
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
	}

	public class ParticleSystem : Component {
		public float playbackSpeed = 1;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
	}

	public class AudioClip : Object { }

	public enum AudioRolloffMode { Linear }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool playOnAwake = true, loop;
		public float volume = 1;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) { }
	}

	public class AnimationClip : Object { }

	public class AnimationState {
		public float speed = 1;
	}

	public enum PlayMode { StopAll }

	/// <summary>Keeps a state for any clip name, and the clip last played.</summary>
	public class Animation : Behaviour, IEnumerable {
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;

		public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState();

		public bool Play(string animation, PlayMode mode = PlayMode.StopAll) {
			_ = this[animation];
			clip = new AnimationClip { name = animation };
			return true;
		}

		public void Stop() { }
		public IEnumerator GetEnumerator() => states.Values.GetEnumerator();
	}

	public static class Resources {
		public static Object Load(string path) => Engine.resources.TryGetValue(path, out Object o) ? o : null;
		public static Object Load(string path, Type systemTypeInstance) => Load(path) is Object o && systemTypeInstance.IsInstanceOfType(o) ? o : null;
	}

	public static class PlayerPrefs {
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		public static void SetInt(string key, int value) => values[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
		/// <summary>Writes key=value lines to PlayerPrefs.txt beside the program.</summary>
		public static void Save() =>
			File.WriteAllLines(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"), values.Select(p => p.Key + "=" + p.Value));
	}
}
