using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays Block Fall through the player's scenes, as a person does: reads the screen and clicks.
public abstract class Play
{
	protected readonly StringWriter output = new StringWriter();

	protected Play()
	{
		start(1080, 1920);
	}

	protected void start(int width, int height)
	{
		Scenes.start(width, height, output);
		// The seed is reset after each start so spawns repeat from run to run.
		UnityEngine.Random.seed = 1;
	}

	protected void run(params string[] lines)
	{
		foreach(string line in lines) Scenes.run(line);
	}

	// What the game printed while the lines ran; a line that is the text of a button taps it.
	protected string printed(params string[] lines)
	{
		int from = output.GetStringBuilder().Length;
		foreach(string line in lines)
		{
			// A line that matches drawn text is tapped, even if it would also be a command.
			if(shows(line)) tap(line);
			else run(line);
		}
		return output.ToString().Substring(from);
	}

	protected bool shows(string text)
	{
		return Engine.drawn.Any(d => d.text == text);
	}

	protected Drawn drawn(string text)
	{
		// Single fails unless exactly one drawn item has the text.
		return Engine.drawn.Single(d => d.text == text);
	}

	protected void click(Vector2 point)
	{
		run(FormattableString.Invariant($"click {point.x} {point.y}"));
	}

	protected void tap(string text)
	{
		click(drawn(text).rect.center);
	}

	protected void tap(GameObject o)
	{
		click(Scenes.onScreen(o.transform.position));
	}

	protected static GameObject[] tagged(string tag)
	{
		return GameObject.FindGameObjectsWithTag(tag);
	}

	protected static bool onScreen(GameObject o)
	{
		Vector2 p = Scenes.onScreen(o.transform.position);
		// Points on an edge count as off the screen.
		return p.x > 0 && p.x < Screen.width && p.y > 0 && p.y < Screen.height;
	}

	/// <summary>
	/// This is looked up on every use, since loading a scene replaces the Spawn.
	/// </summary>
	protected static Spawn game { get { return (Spawn)UnityEngine.Object.FindObjectOfType(typeof(Spawn)); } }

	protected void toMode(string name)
	{
		run("wait 6");
		tap("Play");
		while(!shows(name)) tap(">");
		tap(name);
	}

	// Waits a frame at a time until the condition holds, failing after the given game time.
	protected void until(Func<bool> condition, float seconds = 60)
	{
		// 50 frames of 0.02 s make one second; the condition is checked before each frame, so a
		// true one costs none.
		for(int frames = (int)(seconds * 50); !condition(); frames--)
		{
			Assert.True(frames > 0, "waited " + seconds + " s");
			run("wait 0.02");
		}
	}
}
