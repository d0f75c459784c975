// Builds Block Fall's seven scenes in code, as the Unity editor saved them, runs them on the Unity
// stand-in and prints what the screen shows. Art and sound are blank placeholders with a name.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Set once by start and written by run and screen, so start has to come before any run; until
	/// then it is null.
	/// </summary>
	static TextWriter output;
	/// <summary>
	/// The x positions of the five spawn columns, which row pairs with one y: row(7) gives (-2, 7),
	/// (-1, 7), (0, 7), (1, 7) and (2, 7).
	/// </summary>
	static readonly float[] columns = { -2, -1, 0, 1, 2 };

	/// <summary>
	/// Scene order fixes the build indexes: Engine.Start loads index 0, so Intro always comes
	/// first. Application.LoadLevel(string) finds a scene only by an exact name here, and a name
	/// that matches none gives -1, which Engine takes as no pending load, so the scene silently
	/// stays.
	/// </summary>
	public static void start(int width, int height, TextWriter writer)
	{
		output = writer;
		// Set before Engine.Start so that the "loaded Intro" line from the first load already
		// reaches the writer.
		Engine.report = output.WriteLine;
		// Each builder runs afresh on every load of its scene. Classic and Reverse differ only in
		// their spawn row, y 7 or y -7, and each gets a new explosion prefab.
		Engine.Start(width, height,
			("Intro", intro),
			("Main Menu", mainMenu),
			("Classic", () => game<ClassicMode, Selector>(row(7), explosion())),
			("Reverse", () => game<ReverseMode, Selector>(row(-7), explosion())),
			("Escort", escort),
			("Target", target),
			("Tiny Tim", tinyTim));
	}

	public static void run(string line)
	{
		// RemoveEmptyEntries keeps runs of spaces from making empty words; a blank line gives zero
		// words and matches no branch, so it prints nothing.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// X and Y are screen pixels with y counted down from the top, as onScreen prints them;
		// Engine.Click also runs one frame.
		if(words.Length == 3 && words[0] == "click") Engine.Click(number(words[1]), number(words[2]));
		else if(words.Length == 2 && words[0] == "wait")
		{
			// A frame is 0.02 s, so there are 50 frames a second: "wait 1.5" runs 75 frames.
			// Math.Round rounds halves to even, so "wait 0.01" gives 0.5 frames, then 0, and runs
			// none; a negative wait runs none either.
			for(int frames = (int)Math.Round(number(words[1]) * 50); frames > 0; frames--) Engine.Frame();
		}
		else if(words.Length == 1 && words[0] == "screen") screen();
		else if(words.Length > 0) output.WriteLine("commands: click X Y, wait SECONDS, screen");
	}

	// Where a world position is on the screen, in the pixels that "click" takes.
	public static Vector2 onScreen(Vector3 position)
	{
		// WorldToScreenPoint counts y up from the bottom, and click counts it down from the top,
		// so y is flipped; Input.mousePosition flips it back. On a 1080 x 1920 screen the origin
		// gives (540, 960), and world (0, 5) gives y 1920, then 0, the top edge.
		Vector3 p = Camera.main.WorldToScreenPoint(position);
		return new Vector2(p.x, Screen.height - p.y);
	}

	static float number(string text)
	{
		// The invariant culture makes "0.5" parse the same in every locale; text that is not a
		// number throws FormatException out of run.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static string show(float value)
	{
		// Up to three decimals with trailing zeros dropped: 3 prints "3", 2.5 prints "2.5" and 1/3
		// prints "0.333".
		return value.ToString("0.###", CultureInfo.InvariantCulture);
	}

	static string colour(Color c)
	{
		string[] names = { "red", "green", "blue", "yellow", "gray", "white", "black", "magenta", "cyan" };
		Color[] colours = { Color.red, Color.green, Color.blue, Color.yellow, Color.gray, Color.white, Color.black, Color.magenta, Color.cyan };
		// Array.IndexOf matches through Color.Equals, which compares exactly, so only exact named
		// values get a name. Yellow is (1, 0.92, 0.016), so (1, 1, 0) prints as "RGBA(1, 1, 0,
		// 1)".
		int i = Array.IndexOf(colours, c);
		return i >= 0 ? names[i] : "RGBA(" + show(c.r) + ", " + show(c.g) + ", " + show(c.b) + ", " + show(c.a) + ")";
	}

	static void screen()
	{
		output.WriteLine("scene " + Engine.scene);
		Rect r = Camera.main.rect;
		output.WriteLine("camera rect " + show(r.x) + " " + show(r.y) + " " + show(r.width) + " " + show(r.height));
		// Engine.drawn holds the GUI calls of the last frame only; a scene load empties it, so
		// right after a load only objects print.
		foreach(Drawn d in Engine.drawn)
		{
			// Newlines are escaped so each GUI call stays on one output line; only Labels add
			// their text colour.
			output.WriteLine(d.kind + " " + show(d.rect.x) + " " + show(d.rect.y) + " " + show(d.rect.width) + " " + show(d.rect.height)
				+ " \"" + d.text.Replace("\n", "\\n") + "\" size " + d.fontSize + (d.kind == "Label" ? " " + colour(d.color) : ""));
		}
		// Engine.objects lists only live objects, and Prefab takes its object out of that list, so
		// prefabs never print but their clones do.
		foreach(GameObject o in Engine.objects)
		{
			GUIText text = o.GetComponent<GUIText>();
			GUITexture texture = o.GetComponent<GUITexture>();
			SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
			if(text != null) output.WriteLine("GUIText \"" + text.text + "\" size " + text.fontSize);
			if(texture != null) output.WriteLine("GUITexture " + texture.texture?.name);
			// Objects without a SpriteRenderer, such as the camera and the walls, print only their
			// GUIText or GUITexture lines, if they have any.
			if(sprite == null) continue;
			Vector2 p = onScreen(o.transform.position);
			output.WriteLine(o.name + " tag " + o.tag + " " + colour(sprite.color) + " " + sprite.sprite?.name + " at " + show(p.x) + " " + show(p.y));
		}
	}

	/// <summary>
	/// The GameObject constructor adds the object to Engine.live, so everything made here belongs
	/// to the scene being built.
	/// </summary>
	static GameObject make(string name, float x, float y, string tag = "Untagged")
	{
		GameObject o = new GameObject(name) { tag = tag };
		o.transform.position = new Vector3(x, y);
		return o;
	}

	/// <summary>
	/// A placeholder that carries only a name, which is all that screen prints for sprites and
	/// textures.
	/// </summary>
	static T asset<T>(string name) where T : UnityEngine.Object, new()
	{
		return new T { name = name };
	}

	static AudioClip clip(string name, float length)
	{
		return new AudioClip { name = name, length = length };
	}

	static Vector2[] row(float y)
	{
		return columns.Select(x => new Vector2(x, y)).ToArray();
	}

	// The camera, the background and, where blocks move, the walls just past each edge.
	static void common()
	{
		// Camera.main looks for this tag; without it, onScreen and screen would find no camera.
		GameObject camera = make("Main Camera", 0, 0, "MainCamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraScaling>();
		GameObject background = make("Background", 0, 0);
		background.AddComponent<SpriteRenderer>().sprite = asset<Sprite>("background");
		background.AddComponent<ResolutionScale>();
	}

	static void wall(string tag, float x, float y, float width, float height)
	{
		GameObject w = make(tag + " Wall", x, y, tag);
		w.transform.localScale = new Vector3(width, height);
		// Engine's physics only pairs boxes where one is a trigger, so these walls are what give
		// blocks crossing them OnTriggerEnter2D.
		w.AddComponent<BoxCollider2D>().isTrigger = true;
	}

	static void walls()
	{
		// The inner edges sit at y ±9 and x ±8. The view is 10 units tall and, on a 1080 x 1920
		// screen, 5.625 wide, so the walls lie off screen, beyond the spawn rows at y ±7.
		wall("Top", 0, 10, 30, 2);
		wall("Bottom", 0, -10, 30, 2);
		wall("Left", -9, 0, 2, 30);
		wall("Right", 9, 0, 2, 30);
	}

	static GameObject explosion()
	{
		// Being out of Engine.live, the prefab gets no Awake, Start, frames or physics; only its
		// clones do.
		GameObject prefab = Engine.Prefab("Explosion");
		prefab.AddComponent<ParticleSystem>();
		prefab.AddComponent<AudioSource>();
		Explosion e = prefab.AddComponent<Explosion>();
		e.lifeTime = 1;
		e.soundClips = new[] { clip("explosion1", 1), clip("explosion2", 1) };
		return prefab;
	}

	/// <summary>
	/// Every call makes a new prefab. The explosion is set on the prefab's T component, and
	/// Instantiate copies it to each clone.
	/// </summary>
	static GameObject block<T>(string name, string tag, string sprite, GameObject explosion) where T : Block, new()
	{
		GameObject prefab = Engine.Prefab(name);
		prefab.tag = tag;
		prefab.AddComponent<SpriteRenderer>().sprite = asset<Sprite>(sprite);
		prefab.AddComponent<Rigidbody2D>();
		prefab.AddComponent<BoxCollider2D>();
		prefab.AddComponent<T>().explosionParticle = explosion;
		return prefab;
	}

	static void intro()
	{
		common();
		GameObject cutscene = make("Cutscene", 0, 0);
		cutscene.AddComponent<GUITexture>();
		// Range(1, 4) yields 1 to 4, so the frames are intro1 to intro4.
		cutscene.AddComponent<IntroCutscene>().frames = Enumerable.Range(1, 4).Select(i => asset<Texture>("intro" + i)).ToArray();
		Dialogue dialogue = make("Dialogue", 0, 0).AddComponent<Dialogue>();
		dialogue.showDialogue = true;
		dialogue.style = new GUIStyle();
		dialogue.text.Add("The blocks are falling!");
		dialogue.text.Add("Tap them before they land.");
	}

	static void mainMenu()
	{
		common();
		// Only the bottom wall is added here, so the menu has no top or side walls.
		wall("Bottom", 0, -10, 30, 2);
		GameObject menu = make("Main Menu", 0, 0);
		MainMenu m = menu.AddComponent<MainMenu>();
		m.levelNames = new[] { "Classic", "Reverse", "Escort", "Target", "Tiny Tim" };
		m.levelDescriptions = new[] {
			"Tap the falling blocks/a/before they reach the bottom.",
			"The blocks rise!/a/Tap them before they reach the top.",
			"Keep the blocks off/a/the cyan escorts.",
			"Tap only the targets/a/in the target colour.",
			"Move Tim to dodge/a/the falling blocks."
		};
		m.creditText = new[] {
			"Block Fall/a/made by the Block Fall team",
			"Art and code/a/the Block Fall team",
			"Music/a/by RFGB",
			"More music/a/by RFGB"
		};
		m.RFGBIndex = 2;
		m.style = new GUIStyle();
		MainMenuBackground background = menu.AddComponent<MainMenuBackground>();
		// One Location object for each spawn column at y 7.
		background.locations = row(7).Select(p => make("Location", p.x, p.y)).ToArray();
		background.spawnObject = new[] { block<Block>("Block", "Block", "block", explosion()) };
		GameObject music = make("Music", 0, 0);
		music.AddComponent<AudioSource>();
		music.AddComponent<Music>().music = new[] { clip("song1", 20), clip("song2", 20) };
	}

	// The object "Game" with the mode, its health, score screen, pause menu and selector.
	static T game<T, S>(Vector2[] spawns, GameObject boom) where T : Spawn, new() where S : Component, new()
	{
		common();
		walls();
		GameObject star = block<Block>("Star", "Star", "star", boom);
		star.AddComponent<Star>();
		GameObject heart = Engine.Prefab("Heart");
		heart.AddComponent<SpriteRenderer>().sprite = asset<Sprite>("heart");

		GameObject game = make("Game", 0, 0);
		game.AddComponent<GUIText>().fontSize = 60;
		T mode = game.AddComponent<T>();
		// The order is Block, Life, Star; target replaces index 0.
		mode.objects = new[] { block<Block>("Block", "Block", "block", boom), block<Block>("Life", "Life", "heart", boom), star };
		// Each spawn point is tagged Respawn and gets its own Spawner.
		mode.spawnLocations = spawns.Select(p => make("Spawn", p.x, p.y, "Respawn")).ToArray();
		foreach(GameObject s in mode.spawnLocations) s.AddComponent<Spawner>();
		game.AddComponent<Health>().healthObject = heart;
		game.AddComponent<ScoreScreen>();
		PauseMenu pause = game.AddComponent<PauseMenu>();
		pause.pauseButtonImage = asset<Texture>("pause");
		pause.style = new GUIStyle();
		game.AddComponent<S>();
		return mode;
	}

	static void escort()
	{
		GameObject boom = explosion();
		EscortMode mode = game<EscortMode, Selector>(row(7), boom);
		GameObject escort = block<EscortBlock>("Escort", "Escort", "block", boom);
		// Append builds a new array, so the escort becomes a fourth object and the first three
		// keep their places.
		mode.objects = mode.objects.Append(escort).ToArray();
		mode.escortSpawns = new[] { make("Escort Spawn", 6, 0), make("Escort Spawn", -6, 0) };
	}

	static void target()
	{
		Vector2[] sides = { new Vector2(-6, 2), new Vector2(-6, -2), new Vector2(6, 2), new Vector2(6, -2) };
		GameObject boom = explosion();
		// Fourteen spawn points: five along the top, five along the bottom and two on each side.
		TargetMode mode = game<TargetMode, Selector>(row(7).Concat(row(-7)).Concat(sides).ToArray(), boom);
		mode.objects[0] = block<DistractionBlock>("Distraction", "Block", "block", boom);
		mode.targetSprite = asset<Sprite>("target");
		// Read from the new Distraction prefab, so the default sprite is the one named "block".
		mode.defaultSprite = mode.objects[0].GetComponent<SpriteRenderer>().sprite;
	}

	static void tinyTim()
	{
		GameObject boom = explosion();
		// Tiny Tim swaps Selector for TinyTimSelector. Tim is made after Game, so he comes after
		// it in Engine.live.
		game<TinyTimMode, TinyTimSelector>(row(7), boom);
		GameObject tim = make("Tim", 0, 0);
		tim.AddComponent<SpriteRenderer>().sprite = asset<Sprite>("tim");
		tim.AddComponent<Animator>();
		tim.AddComponent<BoxCollider2D>();
		tim.AddComponent<TinyBlockTim>().deathParticles = boom;
	}
}
