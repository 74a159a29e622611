// Stand-in for the Unity engine's screen side: GUI elements placed in viewport space, cameras, input,
// renderers, textures and sound, kept as plain state with no drawing and no audio.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Resolution { public int width, height; }

	public static class Screen
	{
		/// <summary>
		/// The screen is fixed at 800 by 480 pixels and 240 dpi here. Unity reports the real
		/// display.
		/// </summary>
		public static int width => 800;
		public static int height => 480;
		public static float dpi => 240f;
		public static Resolution currentResolution => new Resolution { width = width, height = height };
	}

	public class GUIElement : Behaviour
	{
		public virtual Rect GetScreenRect() => default;
		/// <summary>True when the point lies inside the element's rect, active or not, as in Unity.</summary>
		public bool HitTest(Vector3 screenPosition) => GetScreenRect().Contains(screenPosition);
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Rect pixelInset;

		public override Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			float w = Screen.width, h = Screen.height;
			return new Rect(p.x * w - s.x * w / 2 + pixelInset.x, p.y * h - s.y * h / 2 + pixelInset.y,
				s.x * w + pixelInset.width, s.y * h + pixelInset.height);
		}
	}

	public class GUIText : GUIElement
	{
		public string text = "";

		/// <summary>10 px a character of the longest line by 20 px a line, from its position.</summary>
		public override Rect GetScreenRect()
		{
			string[] lines = (text ?? "").Split('\n');
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width, p.y * Screen.height, 10 * lines.Max(l => l.Length), 20 * lines.Length);
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera")
			.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		float Tan => MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		float Aspect => (float)Screen.width / Screen.height;

		public Ray ScreenPointToRay(Vector3 p)
		{
			var local = new Vector3((p.x / Screen.width * 2 - 1) * Tan * Aspect, (p.y / Screen.height * 2 - 1) * Tan, 1f);
			return new Ray(transform.position, transform.rotation * local);
		}

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (point - transform.position);
			return new Vector3((local.x / local.z / (Tan * Aspect) + 1) / 2 * Screen.width,
				(local.y / local.z / Tan + 1) / 2 * Screen.height, local.z);
		}
	}

	public enum KeyCode { None, Escape, Return, Space, T, R, F6, F7, F8, F9, UpArrow, DownArrow, LeftArrow, RightArrow, LeftAlt }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Input as the host sets it: keys and mouse buttons held, the mouse position, fingers down.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
		static readonly bool[] buttons = new bool[3], lastButtons = new bool[3];
		static readonly Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();
		static readonly Dictionary<int, Vector2> lastFingers = new Dictionary<int, Vector2>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static bool[] buttonDown = new bool[3], buttonUp = new bool[3];

		public static Vector3 mousePosition;
		public static bool multiTouchEnabled;
		public static Touch[] touches { get; private set; } = new Touch[0];
		public static int touchCount => touches.Length;

		public static void SetKey(KeyCode key, bool isDown) { if (isDown) held.Add(key); else held.Remove(key); }
		public static void SetMouseButton(int button, bool isDown) => buttons[button] = isDown;
		public static void SetTouch(int fingerId, Vector2 position) => fingers[fingerId] = position;
		public static void LiftTouch(int fingerId) => fingers.Remove(fingerId);

		internal static void BeginFrame()
		{
			down = new HashSet<KeyCode>(held.Except(last));
			up = new HashSet<KeyCode>(last.Except(held));
			last.Clear();
			last.UnionWith(held);
			buttonDown = buttons.Select((b, i) => b && !lastButtons[i]).ToArray();
			buttonUp = buttons.Select((b, i) => !b && lastButtons[i]).ToArray();
			Array.Copy(buttons, lastButtons, 3);
			var list = fingers.Select(f => new Touch { fingerId = f.Key, position = f.Value,
				phase = lastFingers.ContainsKey(f.Key) ? TouchPhase.Stationary : TouchPhase.Began }).ToList();
			list.AddRange(lastFingers.Where(f => !fingers.ContainsKey(f.Key))
				.Select(f => new Touch { fingerId = f.Key, position = f.Value, phase = TouchPhase.Ended }));
			touches = list.ToArray();
			lastFingers.Clear();
			foreach (var f in fingers) lastFingers[f.Key] = f.Value;
		}

		public static bool GetKey(KeyCode key) => last.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetMouseButtonDown(int button) => buttonDown[button];
		public static bool GetMouseButtonUp(int button) => buttonUp[button];

		/// <summary>
		/// Only the arrow keys drive these axes here. Unity's default Input Manager also maps WASD
		/// and joysticks. An unknown axis or button name gives 0 or false here, where Unity throws
		/// an ArgumentException for a name that is not set up.
		/// </summary>
		public static float GetAxisRaw(string axis) => axis switch
		{
			"Horizontal" => (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0),
			"Vertical" => (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0),
			_ => 0f,
		};

		public static bool GetButton(string button) => button switch
		{
			"Jump" => GetKey(KeyCode.Space),
			"Fire2" => GetKey(KeyCode.LeftAlt),
			_ => false,
		};
	}

	public class Material { public string name = ""; }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { ARGB32 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public void Apply() { }
	}

	public class AudioClip : Object { }
	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1f, volume = 1f;
		public bool playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play only sets a flag and plays nothing. isPlaying stays true until Stop, and
		/// playOnAwake is never acted on. In Unity, isPlaying turns false when the clip ends, and
		/// playOnAwake starts the clip on Awake.
		/// </summary>
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
