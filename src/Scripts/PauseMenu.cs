/*
 * Draws a pause toggle button and, while toggled on, a centred "Game Paused" panel with Resume and
 * Quit buttons. It pauses or resumes the Spawn through setRunning. Start scales every size from
 * the default resolution before building the rects from those sizes, so adjustResolution must run
 * before initializeRects. A static flag lets ScoreScreen hide all of this once a game ends.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {

	bool showPauseMenu;

	public Texture pauseButtonImage;

	float centerX;
	float centerY;
	
	Rect pauseButtonRect;
	Rect resumeRect;
	Rect quitRect;
	Rect pauseScreen;
	
	float boxWidth = 500.0f;
	float boxHeight = 500.0f;
	
	float buttonWidth = 350.0f;
	float buttonHeight = 100.0f;
	
	public GUIStyle style;
	
	Spawn spawn;
	
	float iconWidth = 150.0f;
	float iconHeight = 150.0f;

	int boxFontSize = 50;

	// Use this for initialization
	void Start () {
		spawn = FindObjectOfType<Spawn>();
		centerX = Screen.width/2;
		centerY = Screen.height/2;
		enabled = true;
		adjustResolution();
		initializeRects();
	}
	
	private void adjustResolution()
	{
		float wFactor = Screen.width/MainMenu.defaultResW;
		float hFactor = Screen.height/MainMenu.defaultResH;
		
		float originalHeight = boxHeight;
		boxHeight *= hFactor;
		boxWidth *= wFactor;

		// The font grows by the same ratio as the box height. For example, an hFactor of 2 makes
		// the box 1000 high and the font 50/500*1000 = 100.
		boxFontSize = (int)(boxFontSize/originalHeight*boxHeight);

		originalHeight = buttonHeight;
		buttonHeight *= hFactor;
		buttonWidth *= wFactor;

		iconWidth *= wFactor;
		iconHeight *= hFactor;
	}

	private void initializeRects()
	{
		// The button is square, using iconWidth for both sides. It sits at the right edge, a
		// quarter icon height below the top.
		pauseButtonRect = new Rect(Screen.width - iconWidth, 0.25f*iconHeight, iconWidth, iconWidth);
		pauseScreen = new Rect (centerX - boxWidth/2, centerY - boxHeight/2, boxWidth, boxHeight);
		// Resume spans one button height above centre and Quit starts one button height below
		// centre, leaving a one-button gap between them.
		resumeRect = new Rect (centerX - buttonWidth/2, centerY - buttonHeight, buttonWidth, buttonHeight);
		quitRect = new Rect (centerX - buttonWidth/2, centerY + buttonHeight, buttonWidth, buttonHeight);
	}

	void OnGUI()
	{
		if(enabled)
		{
			if (GUI.Button(pauseButtonRect, pauseButtonImage, style))
			{
				showPauseMenu = !showPauseMenu;
				// Running is always the opposite of the menu state, so the game is paused exactly
				// while the menu shows.
				spawn.setRunning(!showPauseMenu);
			}

			if(showPauseMenu)
			{
				GUI.skin.box.fontSize = boxFontSize;
				GUI.Box(pauseScreen, "Game Paused");
				if(GUI.Button(resumeRect, "Resume"))
				{
					showPauseMenu = !showPauseMenu;
					spawn.setRunning(!showPauseMenu);
				}
				
				if(GUI.Button(quitRect, "Quit"))
				{
					// Quit loads the menu scene without resuming the Spawn first.
					Application.LoadLevel("Main Menu");
				}
			}
		}
	}
	
	/// <summary>
	/// Inside this class, "enabled" names this static flag, which all instances share. Start sets
	/// it back to true each time a PauseMenu starts.
	/// </summary>
	static bool enabled = true;
	
	//used by ScoreScreen to disable PauseMenu when a game has been completed
	public static void setEnabled(bool set)
	{
		enabled = set;
	}
}
