/*
 * Checks the menu scenes as a player sees them: the intro frames, the dialogue, the background
 * blocks, level select, high scores, settings, credits and the music. Most tests first wait 6 s
 * for the intro to give way to the main menu. They then tap buttons by their text and read the
 * drawn screen or the printed reports.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
	string texture(string screen)
	{
		// The texture name printed after GUITexture in a screen dump.
		return Regex.Match(screen, "GUITexture (\\S+)").Groups[1].Value;
	}

	[Fact]
	public void IntroShowsItsFramesThenTheMainMenu()
	{
		// Screens at 0.5, 1.5, 2.5, 3.5 and 4.5 s; after the fourth frame the third shows again.
		string[] frames = Enumerable.Range(0, 5).Select(i => texture(printed(i == 0 ? "wait 0.5" : "wait 1", "screen"))).ToArray();
		Assert.Equal(new[] { "intro1", "intro2", "intro3", "intro4", "intro3" }, frames);
		// At 5.5 s the main menu has loaded, with its lower buttons 250 pixels apart.
		string menu = printed("wait 1", "screen");
		Assert.Contains("loaded Main Menu", menu);
		Assert.Contains("Label 140 125 800 500 \"Block Fall\"", menu);
		Assert.Contains("Button 365 670 350 100 \"Play\"", menu);
		Assert.Contains("Button 365 1170 350 100 \"High Scores\"", menu);
		Assert.Contains("Button 365 1420 350 100 \"Settings\"", menu);
		Assert.Contains("Button 365 1670 350 100 \"Credits\"", menu);
	}

	[Fact]
	public void DialogueTypesEachLineAndClicksThrough()
	{
		// After 10 frames only part of the first line is typed; a tap shows the whole line, and
		// the next tap moves on.
		run("wait 0.2");
		Assert.True(shows("The blocks"));
		tap("The blocks");
		Assert.True(shows("The blocks are falling!"));
		tap("The blocks are falling!");
		run("wait 0.1");
		// The next line types again from its start.
		Assert.True(shows("Tap t"));
		tap("Tap t");
		tap("Tap them before they land.");
		// The tap on the last line ends the dialogue, and nothing is drawn after it.
		Assert.Empty(Engine.drawn);
	}

	[Fact]
	public void BackgroundBlocksFallOffTheBottomAndTheAnimationsStartOver()
	{
		run("wait 6");
		GameObject first = tagged("Block")[0];
		float y = 0;
		// Tracks the first block's screen y until it is destroyed, which happens only after it
		// passes the bottom.
		until(() => { if(first != null) y = Scenes.onScreen(first.transform.position).y; return first == null; });
		Assert.True(y > Screen.height);
		// One count a second for 60 s.
		int[] counts = Enumerable.Range(0, 60).Select(i => { run("wait 1"); return tagged("Block").Length; }).ToArray();
		// The third animation drops a row of 5 every half second for 6 s: 60 blocks at most.
		int burst = System.Array.FindIndex(counts, c => c >= 15);
		// An empty screen after the burst, followed by blocks again, shows that the animations
		// start over.
		int empty = System.Array.FindIndex(counts, burst + 1, c => c == 0);
		Assert.True(burst >= 0 && empty > burst && counts.Skip(empty).Any(c => c > 0));
		Assert.True(counts.Max() <= 60);
	}

	[Fact]
	public void LevelSelectStepsThroughTheModesAndLoadsOne()
	{
		run("wait 6");
		tap("Play");
		// Level select opens at Classic with its hint and no back arrow.
		Assert.True(shows("Classic") && shows("Tap the falling blocks\nbefore they reach the bottom.") && !shows("<"));
		foreach(string mode in new[] { "Reverse", "Escort", "Target", "Tiny Tim" })
		{
			tap(">");
			Assert.True(shows(mode));
		}
		// Tiny Tim is the last mode, with no forward arrow.
		Assert.False(shows(">"));
		tap("<");
		Assert.True(shows("Target"));
		tap("Back");
		Assert.True(shows("Play"));
		// Reopening starts at Classic again, so one > gives Reverse, and tapping its name loads
		// it.
		tap("Play");
		tap(">");
		Assert.Contains("loaded Reverse", printed("Reverse"));
	}

	[Fact]
	public void HighScoresShowEachModeAndResetOnlyThatOne()
	{
		run("wait 6");
		PlayerPrefs.SetInt(MainMenu.classicScore1, 300);
		PlayerPrefs.SetInt(MainMenu.classicScore2, 200);
		PlayerPrefs.SetInt(MainMenu.classicScore3, 100);
		PlayerPrefs.SetInt(MainMenu.reverseScore1, 70);
		tap("High Scores");
		Assert.True(shows("High Scores  \nClassic") && shows("1. 300") && shows("2. 200") && shows("3. 100"));
		tap(">");
		Assert.True(shows("High Scores  \nReverse") && shows("1. 70"));
		// Reset clears only Reverse; Classic keeps its 300 to 100.
		tap("Reset");
		Assert.True(shows("1. 0"));
		tap("<");
		Assert.True(shows("1. 300") && shows("3. 100"));
		tap("Back");
		Assert.True(shows("Play"));
	}

	[Fact]
	public void SettingsTurnMusicAndSoundEffectsOffAndOn()
	{
		run("wait 6");
		tap("Settings");
		tap("Enable Music:\nTrue");
		// Turning music off stops the song and stores 0 under playMusic.
		Assert.Contains("stop song", printed("wait 0.1"));
		Assert.Equal(0, PlayerPrefs.GetInt(MainMenu.playMusic));
		tap("Enable Music:\nFalse");
		Assert.Contains("play song", printed("wait 0.1"));
		tap("Enable Sound FX:\nTrue");
		Assert.True(shows("Enable Sound FX:\nFalse"));
		tap("Back");
		tap("Play");
		tap("Classic");
		int explosions = 0;
		until(() => {
			// Each on-screen block is tapped; after six taps no explosion sound has been reported,
			// because sound effects are off.
			foreach(GameObject b in tagged("Block").Where(onScreen)) { tap(b); explosions++; }
			return explosions >= 6;
		});
		Assert.DoesNotContain("play explosion", output.ToString());
	}

	[Fact]
	public void CreditsPageThroughAndOpenTheMusicLink()
	{
		run("wait 6");
		tap("Credits");
		// The first credits page has no back arrow and no music link; two forward taps reach the
		// music page, whose link button reports an open.
		Assert.True(shows("Block Fall\nmade by the Block Fall team") && !shows("Check out his music") && !shows("<"));
		tap(">");
		tap(">");
		Assert.True(shows("Music\nby RFGB"));
		Assert.Contains("open https://music.example/videos", printed("Check out his music"));
		tap(">");
		// The last page keeps the link and has no forward arrow.
		Assert.True(shows("Check out his music") && !shows(">"));
		tap("Back");
		Assert.True(shows("Credits"));
	}

	[Fact]
	public void MusicChangesSongAfterItsLengthAndPlaysOnAcrossScenes()
	{
		// A song starts during the intro; after 20 s more it is stopped and a different song
		// starts.
		string first = Regex.Match(printed("wait 6"), "play (song\\d)").Groups[1].Value;
		string next = printed("wait 20");
		Assert.Contains("stop " + first, next);
		Assert.Matches("play song\\d", next);
		Assert.DoesNotContain("play " + first, next);
		// Going to Classic and back prints only the two loads, so the music does not restart, and
		// a single Music object lives on across scenes.
		Assert.Matches("loaded Classic\nloaded Main Menu\n$", printed("Play", "Classic", "wait 0.1", "pause", "Quit"));
		Assert.Single(Engine.objects, o => o.GetComponent<Music>() != null);
	}
}
