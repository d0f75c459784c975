// Stands in for Unity: the screen, clock, random numbers, input, 2D raycast, immediate-mode GUI,
// PlayerPrefs and Application that Block Fall's scripts call. The GUI draws nothing: each call is
// recorded for the player to print, and a Button answers the player's click.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; internal set; } = 1080;
		public static int height { get; internal set; } = 1920;
	}

	// One frame is 0.02 s of game time.
	public static class Time
	{
		internal static int frames;
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get { return frames * 0.02f; } }
	}

	public static class Random
	{
		static int current;
		static System.Random generator = new System.Random();

		public static int seed
		{
			get { return current; }
			set { current = value; generator = new System.Random(value); }
		}

		public static int Range(int min, int max)
		{
			return generator.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			return min + (float)generator.NextDouble() * (max - min);
		}
	}

	public enum TouchPhase
	{
		Began
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// A click from the player is the mouse; there is no touch screen.
	public static class Input
	{
		public static int touchCount { get { return 0; } }

		public static Touch GetTouch(int index)
		{
			return new Touch();
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && Engine.clicked;
		}

		public static Vector3 mousePosition
		{
			get { return new Vector3(Engine.clickPoint.x, Screen.height - Engine.clickPoint.y, 0); }
		}
	}

	public struct RaycastHit2D
	{
		public Transform transform;

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.transform != null;
		}
	}

	public static class Physics2D
	{
		// Only the point test that the scripts make: the collider whose box holds the origin.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			BoxCollider2D box = Engine.colliders().FirstOrDefault(b => Engine.holds(b, origin, Vector2.zero));
			return new RaycastHit2D { transform = box == null ? null : box.transform };
		}
	}

	public class GUIStyleState
	{
		public Color textColor = Color.white;
	}

	public class GUIStyle
	{
		public int fontSize;
		public bool wordWrap;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin
	{
		public GUIStyle box = new GUIStyle(), label = new GUIStyle(), button = new GUIStyle();
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();

		public static bool Button(Rect position, string text)
		{
			return Button(position, text, skin.button);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			draw("Button", position, text, style);
			return Engine.clicked && position.Contains(Engine.clickPoint);
		}

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			return Button(position, image.name, style);
		}

		public static void Box(Rect position, string text)
		{
			draw("Box", position, text, skin.box);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			draw("Box", position, text, style);
		}

		public static void Label(Rect position, string text)
		{
			draw("Label", position, text, skin.label);
		}

		static void draw(string kind, Rect position, string text, GUIStyle style)
		{
			Engine.drawing.Add(new Drawn { kind = kind, rect = position, text = text, fontSize = style.fontSize, color = style.normal.textColor });
		}
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			return values.TryGetValue(key, out int value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		// The scene changes at the end of the frame.
		public static void LoadLevel(int index)
		{
			Engine.pendingLevel = index;
		}

		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = Engine.indexOf(name);
		}

		public static void OpenURL(string url)
		{
			Engine.report("open " + url);
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
