// Stands in for Unity: the engine's own part, driven by the player (player/). It loads the scenes
// that the player registers, runs the frames (Start, FixedUpdate, physics, Update, coroutines,
// OnGUI), takes clicks, records what the GUI draws and reports sounds, links and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct Drawn
	{
		public string kind, text;
		public Rect rect;
		public int fontSize;
		public Color color;
	}

	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float resumeAt;
		}

		internal static readonly List<GameObject> live = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
		static (string name, Action build)[] scenes;
		static bool loading;
		internal static int pendingLevel = -1;
		internal static bool clicked;
		internal static Vector2 clickPoint;
		internal static List<Drawn> drawing = new List<Drawn>();

		public static List<Drawn> drawn { get; private set; } = new List<Drawn>();
		public static Action<string> report = s => { };
		public static IEnumerable<GameObject> objects { get { return live; } }
		public static string scene { get { return scenes[Application.loadedLevel].name; } }

		// Starts a new run of the game: a fresh screen, clock and PlayerPrefs, then scene 0.
		public static void Start(int width, int height, params (string name, Action build)[] sceneList)
		{
			foreach(GameObject o in live.ToArray()) Object.Destroy(o);
			routines.Clear();
			touching.Clear();
			PlayerPrefs.values.Clear();
			GUI.skin = new GUISkin();
			Screen.width = width;
			Screen.height = height;
			Time.frames = 0;
			Random.seed = Environment.TickCount;
			scenes = sceneList;
			load(0);
		}

		// A GameObject kept out of the scene, for the scene's scripts to instantiate.
		public static GameObject Prefab(string name)
		{
			GameObject prefab = new GameObject(name) { inScene = false };
			live.Remove(prefab);
			return prefab;
		}

		internal static int indexOf(string name)
		{
			return Array.FindIndex(scenes, s => s.name == name);
		}

		static void load(int index)
		{
			pendingLevel = -1;
			foreach(GameObject o in live.ToArray())
			{
				if(!o.kept) Object.Destroy(o);
			}
			Application.loadedLevel = index;
			drawn = new List<Drawn>();
			loading = true;
			scenes[index].build();
			loading = false;
			foreach(MonoBehaviour b in behaviours()) awake(b);
			report("loaded " + scenes[index].name);
		}

		internal static void awake(Component component)
		{
			if(!loading && component is MonoBehaviour b && !b.awoken)
			{
				b.awoken = true;
				send(b, "Awake");
			}
		}

		public static void Click(float x, float y)
		{
			clicked = true;
			clickPoint = new Vector2(x, y);
			Frame();
		}

		public static void Frame()
		{
			foreach(MonoBehaviour b in behaviours())
			{
				if(!b.started && !b.destroyed && b.enabled)
				{
					b.started = true;
					send(b, "Start");
				}
			}
			each("FixedUpdate");
			physics();
			each("Update");
			foreach(Routine r in routines.ToArray())
			{
				if(r.owner.destroyed) routines.Remove(r);
				else if(Time.time >= r.resumeAt) step(r);
			}
			// As in Unity, OnGUI takes the click in one pass and the screen is drawn in the next.
			for(int pass = clicked ? 2 : 1; pass > 0; pass--)
			{
				drawing = new List<Drawn>();
				each("OnGUI");
				clicked = false;
			}
			drawn = drawing;
			Time.frames++;
			if(pendingLevel >= 0) load(pendingLevel);
		}

		static MonoBehaviour[] behaviours()
		{
			return live.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
		}

		static void each(string message)
		{
			foreach(MonoBehaviour b in behaviours())
			{
				if(b.started && !b.destroyed && b.enabled) send(b, message);
			}
		}

		// Calls a message on the most derived class that declares it, as Unity does.
		static void send(MonoBehaviour b, string message, Collider2D other = null)
		{
			if(!methods.TryGetValue((b.GetType(), message), out MethodInfo method))
			{
				Type[] parameters = other == null ? Type.EmptyTypes : new[] { typeof(Collider2D) };
				for(Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
				}
				methods[(b.GetType(), message)] = method;
			}
			try
			{
				method?.Invoke(b, other == null ? null : new object[] { other });
			}
			catch(TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}

		internal static void startCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			Routine r = new Routine { owner = owner, steps = steps };
			routines.Add(r);
			step(r);
		}

		static void step(Routine r)
		{
			if(!r.steps.MoveNext()) routines.Remove(r);
			else r.resumeAt = Time.time + (r.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
		}

		internal static BoxCollider2D[] colliders()
		{
			return live.SelectMany(o => o.components.OfType<BoxCollider2D>()).ToArray();
		}

		// The box's size in the world: its size times the transform's scale.
		static Vector2 extent(BoxCollider2D box)
		{
			Vector3 scale = box.transform.localScale;
			return new Vector2(box.size.x * Math.Abs(scale.x), box.size.y * Math.Abs(scale.y));
		}

		// Whether the box, grown by the given size, holds the point.
		internal static bool holds(BoxCollider2D box, Vector2 point, Vector2 grow)
		{
			Vector3 p = box.transform.position;
			Vector2 size = extent(box);
			return Math.Abs(point.x - p.x) < (size.x + grow.x) / 2 && Math.Abs(point.y - p.y) < (size.y + grow.y) / 2;
		}

		static void physics()
		{
			foreach(GameObject o in live.ToArray())
			{
				Rigidbody2D body = o.GetComponent<Rigidbody2D>();
				if(body != null) o.transform.position = o.transform.position + (Vector3)body.velocity * Time.deltaTime;
			}

			// Boxes that begin to overlap, where either is a trigger, get OnTriggerEnter2D.
			BoxCollider2D[] boxes = colliders();
			HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			List<(BoxCollider2D, BoxCollider2D)> entered = new List<(BoxCollider2D, BoxCollider2D)>();
			foreach(BoxCollider2D a in boxes.Where(b => b.isTrigger))
			{
				foreach(BoxCollider2D b in boxes)
				{
					if(b.gameObject == a.gameObject || !holds(a, b.transform.position, extent(b))) continue;
					var pair = a.id < b.id ? (a, b) : (b, a);
					if(now.Add(pair) && !touching.Contains(pair)) entered.Add(pair);
				}
			}
			touching = now;
			foreach((BoxCollider2D a, BoxCollider2D b) in entered)
			{
				foreach((BoxCollider2D self, BoxCollider2D other) in new[] { (a, b), (b, a) })
				{
					foreach(MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
					{
						if(!a.destroyed && !b.destroyed) send(m, "OnTriggerEnter2D", other);
					}
				}
			}
		}
	}
}
