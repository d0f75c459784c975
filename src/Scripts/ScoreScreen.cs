/*
 * Shows the end-of-game panel with the Spawn score, Play Again and Quit buttons, and a flashing
 * label when the score entered a top-three list. setVisible(true) is the entry point: it stores
 * the score into the PlayerPrefs keys for the current Spawn mode before OnGUI draws the panel.
 * While the panel shows, OnGUI keeps turning off PauseMenu. As in PauseMenu, Start scales the
 * sizes before the rects are built from them.
 */
using UnityEngine;

public class ScoreScreen : MonoBehaviour {
	
	bool show;
	Spawn spawn;
	
	Rect boxRect;
	Rect playAgainRect;
	Rect quitRect, labelRect;
	
	bool newHighScore;
	
	float scoreScreenWidth = 500.0f;
	float scoreScreenHeight = 500.0f;
	
	float buttonWidth = 350.0f;
	float buttonHeight = 100.0f;
	
	float labelHeight = 100.0f;
	float labelWidth = 400.0f;
	
	int boxFont = 50;
	int buttonFont = 60;
	int labelFontSize = 50;
	/// <summary>
	/// This is the number of seconds left before the label colour flips. It is refilled from
	/// colorTimerReset.
	/// </summary>
	float colorTimer = 0.5f;
	float colorTimerReset = 0.5f;
	
	Color labelColor= Color.white;
	
	// Use this for initialization
	void Start () 
	{
		spawn = FindObjectOfType<Spawn>();
		adjustResolution();
		initializeRects();
	}
	
	private void adjustResolution()
	{
		float wFactor = Screen.width/MainMenu.defaultResW;
		float hFactor = Screen.height/MainMenu.defaultResH;
		
		float originalHeight = buttonHeight;
		buttonHeight *= hFactor;
		buttonWidth *= wFactor;
		// Each font is scaled by its own element's height ratio, the same as PauseMenu's box font.
		buttonFont = (int)(buttonFont/originalHeight*buttonHeight);
		
		originalHeight = scoreScreenHeight;
		scoreScreenHeight *= hFactor;
		scoreScreenWidth *= wFactor;
		boxFont = (int)(boxFont/originalHeight*scoreScreenHeight);
		
		originalHeight = labelHeight;
		labelHeight *= hFactor;
		labelWidth *= wFactor;
		labelFontSize = (int)(labelFontSize/originalHeight*labelHeight);
	}
	
	private void initializeRects()
	{
		boxRect = new Rect (Screen.width/2 - scoreScreenWidth/2, Screen.height/2 - scoreScreenHeight/2, scoreScreenWidth, scoreScreenHeight);
		// Play Again is centred on the box. Quit starts one button height below centre, leaving
		// half a button of gap. The label sits between 1.5 and 0.5 label heights above centre, so
		// at default sizes it touches the top of Play Again.
		playAgainRect = new Rect (boxRect.center.x - buttonWidth/2, boxRect.center.y - buttonHeight/2, buttonWidth, buttonHeight);
		quitRect = new Rect(boxRect.center.x - buttonWidth/2, boxRect.center.y + buttonHeight, buttonWidth, buttonHeight);
		labelRect = new Rect(boxRect.center.x - labelWidth/2, boxRect.center.y - 1.5f*labelHeight, labelWidth, labelHeight);
	}
	
	void OnGUI()
	{
		GUI.skin.box.fontSize = boxFont;
		if(show)
		{
			// This runs on every GUI pass while shown, so the pause button cannot bring the pause
			// menu up over the score panel.
			PauseMenu.setEnabled(false);
			GUI.skin.button.fontSize = buttonFont;
			GUI.Box(boxRect, "Score: " + spawn.getScore());
			if(newHighScore)
			{
				GUI.skin.label.normal.textColor = labelColor;
				GUI.skin.label.fontSize = labelFontSize;
				GUI.Label(labelRect, "New High Score!");
			}
			if(GUI.Button(playAgainRect, "Play Again"))
			{
				// Reloading the current scene rebuilds its components, which run Start again.
				Application.LoadLevel(Application.loadedLevel);
			}
			
			if(GUI.Button(quitRect, "Quit"))
			{
				Application.LoadLevel("Main Menu");
			}
		}
	}
	
	void FixedUpdate()
	{
		
		if(newHighScore)
		{
			// Inside FixedUpdate, Time.deltaTime gives the fixed timestep. The colour therefore
			// flips between white and red about every 0.5 seconds of game time.
			colorTimer-=Time.deltaTime;
			if(colorTimer <= 0)
			{
				if(labelColor==Color.white)
				{
					labelColor=Color.red;
				}else
				{
					labelColor=Color.white;
				}
				
				colorTimer = colorTimerReset;
			}
		}
	}

	//sets current buttons visible to TRUE or FALSE
	public void setVisible(bool set)
	{
		show = set;
		if(show)
		{
			// Scores are stored only when the panel is shown, not when it is hidden.
			setHighScores(spawn.getMode());
		}
	}

	//sets high scores when screen shows
	private void setHighScores(int mode)
	{
		// A mode that matches none of these constants stores nothing and leaves newHighScore
		// false.
		if(mode == Spawn.CLASSIC_MODE)
		{
			setClassicHighScores();
		}else if(mode == Spawn.REVERSE_MODE)
		{
			setReverseHighScores();
		}else if(mode == Spawn.ESCORT_MODE)
		{
			setEscortHighScores();
		}else if(mode == Spawn.TARGET_MODE)
		{
			setTargetHighScores();
		}else if(mode == Spawn.TINY_TIM_MODE)
		{
			setTinyTimHighScores();
		}
	}

	private void setTargetHighScores()
	{
		// The score is placed into a top-three list that is kept in descending order. Lower slots
		// are shifted first so that no stored value is overwritten before it is copied. For
		// example, with stored 100, 80, 60 and a score of 90, slot 3 takes 80 and slot 2 takes 90,
		// giving 100, 90, 80. The comparisons are strict, so a tie with a slot does not displace
		// it. A key that is missing reads as 0, so any positive score fills an empty list.
		if(spawn.getScore() > PlayerPrefs.GetInt(MainMenu.targetScore1))
		{
			setScore (MainMenu.targetScore3, MainMenu.targetScore2);
			setScore (MainMenu.targetScore2, MainMenu.targetScore1);
			setScore (MainMenu.targetScore1, spawn.getScore());
			newHighScore = true;
		}else if(spawn.getScore() > PlayerPrefs.GetInt(MainMenu.targetScore2))
		{
			setScore (MainMenu.targetScore3, MainMenu.targetScore2);
			setScore (MainMenu.targetScore2, spawn.getScore());
			newHighScore = true;
		}else if(spawn.getScore() > PlayerPrefs.GetInt(MainMenu.targetScore3))
		{
			setScore (MainMenu.targetScore3, spawn.getScore());
			newHighScore = true;
		}
	}

	private void setTinyTimHighScores()
	{
		// This uses the same three-slot insertion as setTargetHighScores, on the tiny-tim keys.
		if(spawn.getScore() > PlayerPrefs.GetInt(MainMenu.tinyTimScore1))
		{
			setScore (MainMenu.tinyTimScore3, MainMenu.tinyTimScore2);
			setScore (MainMenu.tinyTimScore2, MainMenu.tinyTimScore1);
			setScore (MainMenu.tinyTimScore1, spawn.getScore());
			newHighScore = true;
		}else if(spawn.getScore() > PlayerPrefs.GetInt(MainMenu.tinyTimScore2))
		{
			setScore (MainMenu.tinyTimScore3, MainMenu.tinyTimScore2);
			setScore (MainMenu.tinyTimScore2, spawn.getScore());
			newHighScore = true;
		}else if(spawn.getScore() > PlayerPrefs.GetInt(MainMenu.tinyTimScore3))
		{
			setScore (MainMenu.tinyTimScore3, spawn.getScore());
			newHighScore = true;
		}
	}

	private void setClassicHighScores()
	{
		// This uses the same three-slot insertion, on the classic keys.
		if(spawn.getScore() > PlayerPrefs.GetInt(MainMenu.classicScore1))
		{
			setScore (MainMenu.classicScore3, MainMenu.classicScore2);
			setScore (MainMenu.classicScore2, MainMenu.classicScore1);
			setScore (MainMenu.classicScore1, spawn.getScore());
			newHighScore = true;
		}else if(spawn.getScore() > PlayerPrefs.GetInt(MainMenu.classicScore2))
		{
			setScore (MainMenu.classicScore3, MainMenu.classicScore2);
			setScore (MainMenu.classicScore2, spawn.getScore());
			newHighScore = true;
		}else if(spawn.getScore() > PlayerPrefs.GetInt(MainMenu.classicScore3))
		{
			setScore (MainMenu.classicScore3, spawn.getScore());
			newHighScore = true;
		}
	}

	private void setReverseHighScores()
	{
		// This uses the same three-slot insertion, on the reverse keys.
		if(spawn.getScore() > PlayerPrefs.GetInt(MainMenu.reverseScore1))
		{
			setScore (MainMenu.reverseScore3, MainMenu.reverseScore2);
			setScore (MainMenu.reverseScore2, MainMenu.reverseScore1);
			setScore (MainMenu.reverseScore1, spawn.getScore());
			newHighScore = true;
		}else if(spawn.getScore() > PlayerPrefs.GetInt(MainMenu.reverseScore2))
		{
			setScore (MainMenu.reverseScore3, MainMenu.reverseScore2);
			setScore (MainMenu.reverseScore2, spawn.getScore());
			newHighScore = true;
		}else if(spawn.getScore() > PlayerPrefs.GetInt(MainMenu.reverseScore3))
		{
			setScore (MainMenu.reverseScore3, spawn.getScore());
			newHighScore = true;
		}
	}

	private void setEscortHighScores()
	{
		// This uses the same three-slot insertion, on the escort keys.
		if(spawn.getScore() > PlayerPrefs.GetInt(MainMenu.escortScore1))
		{
			setScore (MainMenu.escortScore3, MainMenu.escortScore2);
			setScore (MainMenu.escortScore2, MainMenu.escortScore1);
			setScore (MainMenu.escortScore1, spawn.getScore());
			newHighScore = true;
		}else if(spawn.getScore() > PlayerPrefs.GetInt(MainMenu.escortScore2))
		{
			setScore (MainMenu.escortScore3, MainMenu.escortScore2);
			setScore (MainMenu.escortScore2, spawn.getScore());
			newHighScore = true;
		}else if(spawn.getScore() > PlayerPrefs.GetInt(MainMenu.escortScore3))
		{
			setScore (MainMenu.escortScore3, spawn.getScore());
			newHighScore = true;
		}
	}

	/// <summary>
	/// This overload copies the integer stored under the toGet key into the toSet key. It shifts an
	/// entry down one slot.
	/// </summary>
	private void setScore(string toSet, string toGet)
	{
		PlayerPrefs.SetInt (toSet, PlayerPrefs.GetInt (toGet));
	}

	/// <summary>
	/// This overload writes the given score straight into the toSet key.
	/// </summary>
	private void setScore(string toSet, int toGet)
	{
		PlayerPrefs.SetInt (toSet, toGet);
	}
}
