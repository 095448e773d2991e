// Stand-in for the engine (UnityEngine 3.x): the built-in components the game uses. Nothing is
// drawn or heard; each keeps the state that its callers set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
	}

	public class AudioClip : Object { }
	public class RenderTexture : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}
	public class MeshRenderer : Renderer { }

	// Every collider is a box of size around its object (no rotation).
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 size = Vector3.one;
	}
	public class BoxCollider : Collider { }
	public class MeshCollider : Collider { }
	public class CapsuleCollider : Collider { }
	public class CharacterController : Collider
	{
		public float radius = 0.1f;
		public void Move(Vector3 motion)
		{
			// Moves by the whole motion with no collision test, unlike Unity, which stops the
			// controller against colliders.
			if (enabled) transform.position += motion;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		public void AddForce(Vector3 force) => velocity += force * 0.02f / mass;
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier)
		{
			Vector3 away = transform.position - (position - Vector3.up * upwardsModifier);
			if (away.magnitude <= radius) velocity += away.normalized * force * 0.02f / mass;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public AudioClip oneShot;
		public float volume = 1;
		public float pitch = 1;
		/// <summary>
		/// isPlaying stays true until Stop is called, unlike Unity, where it turns false when the
		/// clip ends.
		/// </summary>
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) => oneShot = clip;
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
	}

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000;
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	// Records which clip plays; clip is the one Play() without a name plays.
	public class Animation : Behaviour
	{
		public string clip;
		public string playing;
		public bool isPlaying => playing != null;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
		public void Play() => playing = clip;
		public void Play(string name) => playing = name;
		public void Stop() => playing = null;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float fov { get => fieldOfView; set => fieldOfView = value; }
		public static Camera main
		{
			get
			{
				foreach (GameObject o in GameObject.FindGameObjectsWithTag("MainCamera"))
					if (o.camera && o.camera.enabled) return o.camera;
				return null;
			}
		}
	}

	public class Light : Behaviour { }
	public class Skybox : Behaviour { }
	public class ParticleEmitter : Component { public bool emit = true; }
	public class GUIText : Behaviour { public string text = ""; }
	public class GUITexture : Behaviour { public Color color = Color.white; }
	public class TextMesh : Component { public string text = ""; }
	public class InteractiveCloth : Component { public float thickness; }

	public class Terrain : Behaviour
	{
		public Terrain left, top, right, bottom;
		public bool flushed;
		public void SetNeighbors(Terrain left, Terrain top, Terrain right, Terrain bottom)
		{
			this.left = left; this.top = top; this.right = right; this.bottom = bottom;
			flushed = false;
		}
		public void Flush() => flushed = true;
	}

	public static class Shader
	{
		public static Dictionary<string, float> globals = new Dictionary<string, float>();
		public static void SetGlobalFloat(string name, float value) => globals[name] = value;
	}

	// Drawing is the renderer's, which this stand-in doesn't have.
	public static class Graphics
	{
		public static void Blit(RenderTexture source, RenderTexture dest, Material mat) { }
	}

	public static class RenderSettings
	{
		public static float fogDensity;
		public static Color ambientLight;
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static bool lockCursor, fullScreen;
		public static int width = 1280, height = 720;
		public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
		internal static Resolution? next;
		internal static bool nextFull;
		// Applied at the end of the frame.
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			next = new Resolution { width = width, height = height };
			nextFull = fullscreen;
		}
	}

	public static class Application
	{
		public static bool isEditor => false;
		public static void LoadLevelAdditive(string name) => Engine.levels[name]();
		public static void Quit() => Engine.quit = true;
	}

	public static class Time
	{
		public static float time;
		/// <summary>
		/// Fixed at 1/60 s, unlike Unity, which measures each frame.
		/// </summary>
		public static float deltaTime => 1 / 60f;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public class WaitForSeconds
	{
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum KeyCode { None, Tab, Escape, E, N, S, V, W, Y, Z, F5 }

	// Set by the host: what is held now; Down and Up are true for one frame.
	public static class Input
	{
		public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static HashSet<string> buttons = new HashSet<string>();
		public static HashSet<int> mouse = new HashSet<int>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<KeyCode> wasKeys = new HashSet<KeyCode>();
		internal static HashSet<string> wasButtons = new HashSet<string>();
		internal static HashSet<int> wasMouse = new HashSet<int>();

		public static bool GetKey(KeyCode k) => keys.Contains(k);
		public static bool GetKeyDown(KeyCode k) => keys.Contains(k) && !wasKeys.Contains(k);
		public static bool GetKeyUp(KeyCode k) => !keys.Contains(k) && wasKeys.Contains(k);
		public static bool GetButtonDown(string b) => buttons.Contains(b) && !wasButtons.Contains(b);
		public static bool GetMouseButton(int b) => mouse.Contains(b);
		public static bool GetMouseButtonDown(int b) => mouse.Contains(b) && !wasMouse.Contains(b);
		public static bool GetMouseButtonUp(int b) => !mouse.Contains(b) && wasMouse.Contains(b);
		/// <summary>
		/// Returns the value the host set, with no smoothing, unlike Unity's smoothed keyboard
		/// axes.
		/// </summary>
		public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
	}

	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
