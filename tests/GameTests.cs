/*
 * Plays each game mode through the Play helpers and checks the rules a player can see: falling and
 * rising blocks, taps that score or explode, hearts, stars, escorts, targets, Tim, pause, the
 * score screen and screen scaling. Positions are read as screen points from Scenes.onScreen, where
 * y grows downward, and time advances in frames of 0.02 s through run and until. The helpers here
 * wrap the waiting. next waits for a tagged object a tap would hit, clickAll taps every such
 * object, and lastChange measures what changes in the frame an object disappears.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests : Play
{
	static Color colour(GameObject o)
	{
		return o.GetComponent<SpriteRenderer>().color;
	}

	/// <summary>
	/// Screen y of the object; it grows downward, so a falling block's y rises.
	/// </summary>
	static float y(GameObject o)
	{
		return Scenes.onScreen(o.transform.position).y;
	}

	/// <summary>
	/// Heart(Clone) objects are the hearts on screen, and the tests expect their count to equal the
	/// health.
	/// </summary>
	static int hearts()
	{
		return Engine.objects.Count(o => o.name == "Heart(Clone)");
	}

	static int explosions()
	{
		return Engine.objects.Count(o => o.name == "Explosion(Clone)");
	}

	// On the screen, and what a click there would select.
	static bool clickable(GameObject o)
	{
		// Raycast returns the first collider whose box holds the point, so an object overlapped by
		// an earlier collider counts as not clickable even when it is on screen.
		return onScreen(o) && Physics2D.Raycast(o.transform.position, Vector2.zero).transform.gameObject == o;
	}

	// Clicks everything with the tag that can be clicked; gives how many.
	int clickAll(string tag)
	{
		// The list is taken before tapping, because each tap runs a frame that can move, destroy
		// or spawn objects.
		GameObject[] seen = tagged(tag).Where(clickable).ToArray();
		foreach(GameObject o in seen) tap(o);
		return seen.Length;
	}

	GameObject next(string tag, float seconds = 60, System.Func<GameObject, bool> where = null)
	{
		where = where ?? clickable;
		// Waits up to the given game time, then takes the first match; the default condition makes
		// the returned object one a tap will hit.
		until(() => tagged(tag).Any(where), seconds);
		return tagged(tag).First(where);
	}

	// Runs frames until the object is gone, each after the clicks that "each" makes (a point a click);
	// gives how much the value changed, less the clicks, when it went.
	int lastChange(GameObject o, System.Func<int> value, System.Func<int> each = null)
	{
		int change = 0;
		// o != null turns false once the object is destroyed, so the loop ends on the frame it
		// went, and change keeps only that frame.
		for(int frames = 0; o != null; frames++)
		{
			// 3000 frames is 60 s of game time.
			Assert.True(frames < 3000);
			int before = value(), clicks = each == null ? 0 : each();
			run("wait 0.02");
			// Each click scores a point, so clicks are taken out: with score 10 before, one block
			// clicked and an escort crossing, the change is 16 minus 10 minus 1, which is 5.
			change = value() - before - clicks;
		}
		return change;
	}

	[Fact]
	public void ClassicBlocksFallExplodeOnAClickAndCostAHeartAtTheBottom()
	{
		toMode("Classic");
		GameObject block = next("Block");
		float top = y(block);
		int score = game.getScore();
		run("wait 0.2");
		// Over 10 frames the block moves down the screen and the score rises without any click.
		Assert.True(y(block) > top && game.getScore() > score);
		tap(block);
		// A tapped block is destroyed at once and leaves one explosion.
		Assert.True(block == null);
		Assert.Equal(1, explosions());
		block = next("Block");
		// This block is left alone until it lands; health starts at 3, so one landing leaves 2
		// health and one heart fewer.
		until(() => block == null);
		Assert.Equal(2, game.getHealth());
		Assert.Equal(2, hearts());
		// With no more clicks the other blocks land until the health runs out.
		until(() => !game.isRunning());
		score = game.getScore();
		run("wait 1");
		// Once the game ends the score stops rising, and the score screen shows it with Play
		// Again.
		Assert.True(game.getScore() == score && shows("Score: " + score) && shows("Play Again"));
	}

	[Fact]
	public void ClickedHeartsAddAHeartAndStarsFreezeOrExplodeTheBlocks()
	{
		toMode("Classic");
		// Blocks are tapped every frame, so no heart is lost while waiting for a heart to come on
		// screen.
		until(() => { clickAll("Block"); return tagged("Life").Any(onScreen); });
		tap(next("Life"));
		// The 3 starting hearts plus the clicked one.
		Assert.Equal(4, game.getHealth());
		Assert.Equal(4, hearts());
		bool froze = false, exploded = false;
		// Stars come in two colours, so the loop keeps tapping blocks and hearts until it has seen
		// one star of each.
		while(!froze || !exploded)
		{
			until(() => { clickAll("Block"); clickAll("Life"); return tagged("Star").Any(clickable); }, 120);
			GameObject star = next("Star");
			GameObject[] blocks = tagged("Block");
			tap(star);
			// A blue star freezes the blocks that were there: they stay still for 2 s and are
			// moving again by 6 s.
			if(colour(star) == Color.blue)
			{
				float[] at = blocks.Select(y).ToArray();
				run("wait 2");
				Assert.Equal(at, blocks.Select(y));
				run("wait 4");
				// Every surviving block has left the height it was frozen at.
				Assert.DoesNotContain(blocks, b => b != null && y(b) == at[System.Array.IndexOf(blocks, b)]);
				froze = true;
			}
			else
			{
				// Any other star is magenta and explodes every block, so the explosions outnumber
				// the blocks it took.
				Assert.Equal(Color.magenta, colour(star));
				Assert.Empty(tagged("Block"));
				Assert.True(explosions() > blocks.Length);
				exploded = true;
			}
		}
	}

	[Fact]
	public void ReverseBlocksRiseAndCostAHeartAtTheTop()
	{
		toMode("Reverse");
		GameObject block = next("Block");
		// Reverse blocks rise, so their screen y falls.
		float bottom = y(block);
		run("wait 0.2");
		Assert.True(y(block) < bottom && game.getScore() > 0);
		// Keeps the last y while the block lives; a value below 0 shows it left through the top
		// before it cost a heart.
		until(() => { if(block != null) bottom = y(block); return block == null; });
		Assert.True(bottom < 0);
		Assert.Equal(2, game.getHealth());
	}

	[Fact]
	public void EscortsThatCrossScoreFiveAndABlockThatHitsOneCostsAHeart()
	{
		toMode("Escort");
		GameObject escort = next("Escort");
		// Escorts cross the middle of the screen sideways at 1 to 2 world units a second, and left
		// records the first escort's direction.
		Assert.Equal(Color.cyan, colour(escort));
		Assert.InRange(y(escort), 900, 1020);
		float speed = escort.GetComponent<Rigidbody2D>().velocity.x;
		Assert.InRange(System.Math.Abs(speed), 1, 2);
		bool left = speed < 0;
		int score = game.getScore();
		tap(next("Block"));
		// Tapping a block scores one point.
		Assert.Equal(score + 1, game.getScore());
		// Blocks are tapped every frame so none hits the escort, and the score change in the frame
		// the escort leaves, less those taps, is 5.
		Assert.Equal(5, lastChange(escort, game.getScore, () => clickAll("Block")));
		// Keeps tapping blocks until an escort moving the other way appears, then stops tapping so
		// a block can hit it.
		until(() => {
			clickAll("Block");
			GameObject e = tagged("Escort").FirstOrDefault();
			return e != null && e.GetComponent<Rigidbody2D>().velocity.x < 0 != left;
		}, 120);
		int health = game.getHealth();
		until(() => game.getHealth() < health, 120);
		// A heart is lost, at least two explosions show, and the hearts on screen match the new
		// health.
		Assert.True(explosions() >= 2);
		Assert.Equal(health - 1, hearts());
	}

	[Fact]
	public void TargetsScoreOtherBlocksCostAPointAndTheTargetColourChanges()
	{
		toMode("Target");
		// After 5 frames the preview shows the target colour, which is red at the start.
		run("wait 0.1");
		GameObject preview = tagged("Preview").Single();
		Assert.True(shows("Target:") && colour(preview) == Color.red);
		GameObject target = next("Target");
		Assert.True(colour(target) == Color.red && target.GetComponent<SpriteRenderer>().sprite.name == "target");
		tap(target);
		Assert.Equal(1, game.getScore());
		GameObject[] targets = { };
		// Taps every clickable target and remembers each one seen, until the target colour changes
		// and one of them has become an ordinary Block.
		until(() => {
			targets = targets.Concat(tagged("Target")).Distinct().ToArray();
			clickAll("Target");
			return targets.Any(t => t != null && t.tag == "Block");
		});
		// A target that turns into a block takes the block sprite, and new targets take the
		// preview's colour.
		Assert.Equal("block", targets.First(t => t != null && t.tag == "Block").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(colour(preview), colour(next("Target")));
		// clickAll always returns 0 or more, so this only keeps tapping targets each frame until a
		// block can be clicked.
		until(() => clickAll("Target") >= 0 && tagged("Block").Any(clickable));
		GameObject block = next("Block");
		Assert.NotEqual(colour(preview), colour(block));
		int score = game.getScore();
		tap(block);
		// Tapping a block that is not a target costs a point.
		Assert.Equal(score - 1, game.getScore());
		// With no clicks the next target leaves the screen, and its last frame costs one heart.
		Assert.Equal(-1, lastChange(next("Target"), game.getHealth));
	}

	[Fact]
	public void FrozenTargetsMoveAgainAfterTheFreeze()
	{
		// A fixed seed makes the run repeatable; it is set after the constructor's seed of 1, so
		// it holds for this test.
		Random.seed = 2;
		toMode("Target");
		System.Func<GameObject, bool> blueStar = s => clickable(s) && colour(s) == Color.blue;
		// Targets are tapped while waiting so no heart is lost, and blueStar accepts only
		// clickable blue stars.
		until(() => clickAll("Target") >= 0 && tagged("Star").Any(blueStar), 120);
		GameObject[] targets = tagged("Target");
		tap(tagged("Star").First(blueStar));
		// Right after the tap, no target is active.
		Assert.DoesNotContain(targets, t => t.GetComponent<Block>().isActive());
		run("wait 5.5");
		// 5.5 s later every surviving target is still a target and is active again.
		Assert.All(targets.Where(t => t != null), t => Assert.True(t.tag == "Target" && t.GetComponent<Block>().isActive()));
	}

	[Fact]
	public void TimMovesToTheClickedSideStaysOnScreenAndBlocksHurtHim()
	{
		toMode("Tiny Tim");
		run("wait 0.1");
		GameObject tim = Engine.objects.Single(o => o.name == "Tim");
		Vector2 at = Scenes.onScreen(tim.transform.position);
		// Tim starts near the bottom of the 1920-pixel screen, and the score already rises after
		// 0.1 s.
		Assert.True(at.y > 1800 && game.getScore() > 0);
		click(new Vector2(at.x + 300, at.y));
		// Each click moves Tim one step toward its side, 96 screen pixels here: one step right
		// gives plus 96, then two left give minus 96.
		Assert.Equal(at.x + 96, Scenes.onScreen(tim.transform.position).x, 1);
		click(new Vector2(at.x - 300, at.y));
		click(new Vector2(at.x - 300, at.y));
		Assert.Equal(at.x - 96, Scenes.onScreen(tim.transform.position).x, 1);
		// Ten clicks at the left edge leave him within 20 pixels of it rather than off screen.
		for(int i = 0; i < 10; i++) click(new Vector2(1, at.y));
		Assert.InRange(Scenes.onScreen(tim.transform.position).x, 0, 20);
		// Five clicks to the right move him back, then the test waits for a block to hit him,
		// costing a heart and leaving an explosion.
		for(int i = 0; i < 5; i++) click(new Vector2(1000, at.y));
		until(() => game.getHealth() < 3);
		Assert.True(explosions() >= 1);
		// He is destroyed once the health runs out, and the game over screen offers Play Again.
		until(() => tim == null);
		Assert.False(game.isRunning());
		Assert.True(shows("Play Again"));
	}

	[Fact]
	public void TimTakesTheHeartsAndStarsThatTouchHim()
	{
		toMode("Tiny Tim");
		run("wait 0.1");
		Transform tim = Engine.objects.Single(o => o.name == "Tim").transform;
		// Eleven spots from -2.5 to 2.5 world units, 0.5 apart.
		float[] spots = Enumerable.Range(-5, 11).Select(i => i / 2f).ToArray();
		bool heart = false, star = false;
		// Keeps Tim out from under the blocks about to reach him and under the first heart or star.
		for(int frames = 0; !heart || !star; frames++)
		{
			Assert.True(frames < 10000 && game.isRunning());
			GameObject prize = tagged("Life").Concat(tagged("Star")).FirstOrDefault();
			// x of the blocks from 1.5 below Tim to 3 above him, the ones about to reach him.
			float[] blocks = tagged("Block").Select(b => b.transform.position).Where(p => p.y > tim.position.y - 1.5f && p.y < tim.position.y + 3).Select(p => p.x).ToArray();
			float wanted = prize == null ? tim.position.x : prize.transform.position.x;
			// Spots with no such block within 1.5 come first, then the one nearest the prize, or
			// nearest Tim himself when there is no prize.
			float goal = spots.OrderBy(x => blocks.Any(b => System.Math.Abs(x - b) < 1.5)).ThenBy(x => System.Math.Abs(x - wanted)).First();
			int health = game.getHealth();
			GameObject[] before = tagged("Block");
			// A click at the screen's left or right edge moves Tim one step toward the goal;
			// within 0.1 of it he waits a frame instead.
			if(System.Math.Abs(goal - tim.position.x) > 0.1) click(new Vector2(goal > tim.position.x ? Screen.width - 1 : 1, 1800));
			else run("wait 0.02");
			// Goes on unless a prize existed and has since been destroyed at or above y -6. The
			// overloaded != is false for a destroyed object, and the cast to object is null only
			// when there was no prize.
			if(prize != null || (object)prize == null || prize.transform.position.y < -6) continue;
			if(prize.tag == "Life")
			{
				Assert.Equal(health + 1, game.getHealth());
				Assert.Equal(game.getHealth(), hearts());
				heart = true;
			}
			else if(colour(prize) == Color.blue)
			{
				// A taken blue star freezes every block that was there in the frame before.
				Assert.DoesNotContain(before, b => b.GetComponent<Block>().isActive());
				star = true;
			}
			else
			{
				// Any other star destroys every block that was there.
				Assert.DoesNotContain(before, b => b != null);
				star = true;
			}
		}
	}

	[Fact]
	public void PauseStopsTheGameUntilResumeAndQuitGoesToTheMenu()
	{
		toMode("Classic");
		GameObject block = next("Block", 60, b => y(b) > 400);
		tap("pause");
		Assert.True(shows("Game Paused") && shows("Resume") && shows("Quit"));
		run("wait 0.1");
		float at = y(block);
		int score = game.getScore();
		run("wait 3");
		// After 3 s of pause neither the block nor the score has moved.
		Assert.True(y(block) == at && game.getScore() == score);
		tap("Resume");
		run("wait 0.1");
		// Resume lets the block fall and the score rise again.
		Assert.True(y(block) > at && game.getScore() > score);
		tap("pause");
		// Pausing again and tapping Quit reports the Main Menu load.
		Assert.Contains("loaded Main Menu", printed("Quit"));
	}

	[Fact]
	public void ScoreScreenKeepsNewHighScoresAndPlaysAgainOrQuits()
	{
		// 6 s is enough for the intro to give way to the main menu.
		run("wait 6");
		// A game left unclicked that scores between 200 and 100000 takes second place, moving 200
		// to third and dropping 100.
		PlayerPrefs.SetInt(MainMenu.classicScore1, 100000);
		PlayerPrefs.SetInt(MainMenu.classicScore2, 200);
		PlayerPrefs.SetInt(MainMenu.classicScore3, 100);
		tap("Play");
		tap("Classic");
		until(() => !game.isRunning());
		int score = game.getScore();
		run("wait 0.1");
		Assert.True(shows("Score: " + score) && !shows("pause"));
		// Over 60 frames the blinking line shows exactly white and red; sorting by green,
		// reversed, puts white first.
		Color[] blink = Enumerable.Range(0, 60).Select(i => { run("wait 0.02"); return drawn("New High Score!").color; }).Distinct().ToArray();
		Assert.Equal(new[] { Color.white, Color.red }, blink.OrderBy(c => c.g).Reverse());
		Assert.Equal(new[] { 100000, score, 200 }, new[] { MainMenu.classicScore1, MainMenu.classicScore2, MainMenu.classicScore3 }.Select(PlayerPrefs.GetInt));
		Assert.Contains("loaded Classic", printed("Play Again"));
		// With 99999 in second place, the next game's score takes third.
		PlayerPrefs.SetInt(MainMenu.classicScore2, 99999);
		until(() => !game.isRunning());
		int second = game.getScore();
		run("wait 0.1");
		tap("Quit");
		Assert.Equal(new[] { 100000, 99999, second }, new[] { MainMenu.classicScore1, MainMenu.classicScore2, MainMenu.classicScore3 }.Select(PlayerPrefs.GetInt));
		run("wait 0.1");
		tap("High Scores");
		Assert.True(shows("3. " + second));
	}

	[Fact]
	public void MenusAndScoreTextScaleWithTheScreenAndTheCameraKeepsNineBySixteen()
	{
		// 720 by 1280 is two thirds of 1080 by 1920, so the Play button at 365, 670, 350, 100
		// scales to 243.333, 446.667, 233.333, 66.667.
		start(720, 1280);
		Assert.Contains("Button 243.333 446.667 233.333 66.667 \"Play\" size 40", printed("wait 6", "screen"));
		tap("Play");
		tap("Classic");
		Assert.Contains("GUIText \"Score: 5\" size 40", printed("wait 0.1", "screen"));
		// At 1200 by 1600 a 9:16 view is 900 wide, which is 0.75 of the width, centred from 0.125.
		start(1200, 1600);
		Assert.Contains("camera rect 0.125 0 0.75 1", printed("wait 0.1", "screen"));
		// At 1080 by 2400 the view is 1920 high, which is 0.8 of the height, starting at 0.1.
		start(1080, 2400);
		Assert.Contains("camera rect 0 0.1 1 0.8", printed("wait 0.1", "screen"));
	}
}
