/*
 * Draws the title menu with Unity's immediate-mode GUI and keeps per-mode high scores and audio
 * toggles in PlayerPrefs. Start scales the reference sizes to the screen, builds every rectangle
 * from them and seeds any missing keys, in that order. OnGUI draws one page per pass, chosen by
 * the show flags: the main buttons when all flags are false, otherwise level select, high scores,
 * settings or credits. levelIndex is shared by level select and high scores. The static keys and
 * getBool/setBool are public so other scripts read the same stored values.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {

	//ResolutionScale default
	public static float defaultResW = 1080;
	/// <summary>
	/// Reference resolution that all pixel sizes below are written for; adjustResolution divides
	/// the real screen by it.
	/// </summary>
	public static float defaultResH = 1920;

	/// <summary>
	/// Set once in adjustResolution from integer halves of the screen size, so an odd width of 1081
	/// gives 540.
	/// </summary>
	private float centerX = 0;
	private float centerY = 0;

	/// <summary>
	/// At most one of these is set at a time from the main page, and each Back button clears its
	/// own flag to return.
	/// </summary>
	private bool showLevelSelect = false;
	private bool showHighScores = false;
	private bool showMultiplayer = false;
	private bool showSettings = false;
	private bool showCredits = false;

	//Used for most degenerate menus
	private Rect boxRect;
	/// <summary>
	/// Sizes in reference pixels, rescaled in place by adjustResolution, so it must run only once.
	/// </summary>
	private float boxWidth = 850;
	private float boxHeight = 800;
	private int boxFont = 80;

	//Title Rectangle
	private Rect titleRect;
	private float titleHeight = 500;
	private float titleWidth = 800;
	private int titleFont = 120;

	//Button Rectangles
	private Rect playRect, highScoreRect, settingsRect, creditsRect;
	private float buttonWidth = 350;
	private float buttonHeight = 100;
	private int buttonFont = 60;

	private Rect backRect;

	//Increment or Decrement on clicking these buttons
	private int levelIndex = beginIndex;
	public string[] levelNames;
	private Rect levelSelectRect;
	private float bigButtonWidth = 400, bigButtonHeight = 400;

	private Rect buttonLeftRect, buttonRightRect;
	private float smallButtonWidth = 100, smallButtonHeight = 100;
	private int arrowFont = 80;

	public string[] levelDescriptions;
	private Rect levelDescriptionRect;		//A degenerate box that holds descriptions
	private float descriptionBoxWidth = 800, descriptionBoxHeight = 400;
	public GUIStyle style;

	//The indexes correspond to index of gamemode
	public int classicIndex = 1;
	public int reverseIndex = 2;
	public int escortIndex = 3;
	public int targetIndex = 4;
	public int tinyTimIndex = 5;

	private Rect resetRect;

	//High Scores and IntPref Variables
	private int score1 = 0;
	private int score2 = 0;
	private int score3 = 0;
	private Rect score1Rect, score2Rect, score3Rect;		//Shows the score on screen
	private float labelWidth = 350, labelHeight = 100;
	private int labelFont = 80;

	/// <summary>
	/// PlayerPrefs keys for the top three scores of each mode.
	/// </summary>
	public static string classicScore1 = "ClassicScore1";		//High scores
	public static string classicScore2 = "ClassicScore2";
	public static string classicScore3 = "ClassicScore3";

	public static string reverseScore1 = "ReverseScore1";
	public static string reverseScore2 = "ReverseScore2";
	public static string reverseScore3 = "ReverseScore3";

	public static string escortScore1 = "EscortScore1";
	public static string escortScore2 = "EscortScore2";
	public static string escortScore3 = "EscortScore3";

	public static string targetScore1 = "TargetScore1";
	public static string targetScore2 = "TargetScore2";
	public static string targetScore3 = "TargetScore3";

	public static string tinyTimScore1 = "TinyTimScore1";
	public static string tinyTimScore2 = "TinyTimScore2";
	public static string tinyTimScore3 = "TinyTimeScore3";

	//Music and sound FX 
	public static string playMusic = "PlayMusic";
	public static string playSoundFX = "SoundFX";

	private Rect musicRect, fxRect;
	private float soundButtonWidth = 600, soundButtonHeight = 150;

	//Credits Variables
	private int creditIndex = 0;				//used to index the credit text
	public string[] creditText;				//Text for all scripts
	/// <summary>
	/// The link button is shown on the credit page at this index and on the page after it.
	/// </summary>
	public int RFGBIndex;		//Index of the two music credits to open up his website
	private Rect urlRect;			//For the rfgb credits
	private float urlHeight = 200;

	//Game Start
	private static int beginIndex = 1;		//First gamemode
	/// <summary>
	/// Added to levelIndex to get the scene build index, so mode 1 loads scene 2.
	/// </summary>
	public static int MainMenuIndex = 1;	//Index of main menu

	//Game Start
	// Use this for initialization
	void Start () {
		// adjustResolution must come first, because initializeRects reads the scaled sizes and
		// centers it sets.
		adjustResolution ();
		initializeRects ();
		initializeClassicScores ();
		initializeEscortScores ();
		initializeReverseScores ();
		initializeTargetScores ();
		initializeTinyTimScores ();
		initializeAudioVariables ();
	}

	//Change size of rectangles to be the same across resolutions
	void adjustResolution()
	{
		centerX = Screen.width / 2;
		centerY = Screen.height / 2;

		// Width and height scale separately, so a 720x1280 screen gives 0.667 for both, while
		// other shapes stretch the layout.
		float widthScale = Screen.width / defaultResW;
		float heightScale = Screen.height / defaultResH;

		//Adjust all rects sizes
		buttonWidth *= widthScale; float tempH = buttonHeight; buttonHeight *= heightScale; buttonFont = (int)(buttonFont / tempH * buttonHeight);
		bigButtonWidth *= widthScale; bigButtonHeight *= heightScale;
		boxWidth *= widthScale; tempH = boxHeight; boxHeight *= heightScale; boxFont = (int)(boxFont / tempH * boxHeight);;
		labelWidth *= widthScale; tempH = labelHeight; labelHeight *= heightScale; labelFont = (int)(labelFont / tempH * labelHeight);
		smallButtonWidth *= widthScale; tempH = smallButtonHeight; smallButtonHeight *= heightScale; arrowFont = (int)(arrowFont / tempH * smallButtonHeight);
		descriptionBoxWidth *= widthScale; descriptionBoxHeight *= heightScale;
		soundButtonWidth *= widthScale; soundButtonHeight *= heightScale;
		tempH = titleHeight; titleWidth *= widthScale; titleHeight *= heightScale; titleFont = (int)(titleFont / tempH * titleHeight);;
		urlHeight *= heightScale;
	}

	//Use with _Font = getFontResolution(_font, Size)
	public static int getFontResolution(int font, float originalHeight) 
	{
		float heightScale = Screen.height / defaultResH;
		float cur_height = originalHeight;
		originalHeight *= heightScale;
		return (int)(font / cur_height * originalHeight);
	}

	void initializeRects()
	{
		//Set rect sizes backwards
		boxRect = new Rect(Screen.width / 2 - boxWidth / 2, Screen.height / 2 - boxHeight / 2, boxWidth, boxHeight);
		// Placed a quarter of its own height below the top edge.
		titleRect = new Rect(centerX - titleWidth / 2, titleHeight / 4, titleWidth, titleHeight);

		// Main buttons are placed upward from the bottom edge in multiples of buttonHeight. At
		// 1920 tall with a height of 100, Play sits at y 670 and Credits at y 1670.
		playRect = new Rect(centerX - (buttonWidth / 2), Screen.height - (12.5f * buttonHeight), buttonWidth, buttonHeight);
		highScoreRect = new Rect(centerX - (buttonWidth / 2), Screen.height - (7.5f * buttonHeight), buttonWidth, buttonHeight);
		settingsRect = new Rect(centerX - (buttonWidth / 2), Screen.height - (5 * buttonHeight), buttonWidth, buttonHeight);
		creditsRect = new Rect(centerX - (buttonWidth / 2), Screen.height - (2.5f * buttonHeight), buttonWidth, buttonHeight);

		levelSelectRect = new Rect(centerX - (bigButtonWidth / 2), centerY - bigButtonHeight, bigButtonWidth, bigButtonHeight);
		// The arrows are offset by buttonWidth rather than bigButtonWidth, so they sit beside the
		// level button by the ratio of those sizes.
		buttonLeftRect = new Rect(centerX - buttonWidth, centerY - bigButtonHeight * 3 / 5, smallButtonWidth, smallButtonHeight);
		buttonRightRect= new Rect(centerX + buttonWidth * 7.15f/10, centerY - bigButtonHeight * 3 / 5, smallButtonWidth, smallButtonHeight);
		// Shares the slot of the Credits button, and resetRect shares the slot of Settings. These
		// buttons never appear on the same page.
		backRect = new Rect(centerX - (buttonWidth / 2), Screen.height - (2.5f * buttonHeight), buttonWidth, buttonHeight);
		levelDescriptionRect = new Rect(centerX - descriptionBoxWidth / 2, centerY + descriptionBoxHeight / 3, descriptionBoxWidth, descriptionBoxHeight);

		resetRect = new Rect(centerX - (buttonWidth / 2), Screen.height - (5 * buttonHeight), buttonWidth, buttonHeight);
		score1Rect = new Rect(centerX - (labelWidth / 2), centerY - (labelHeight / 2), labelWidth, labelHeight);
		score2Rect = new Rect(centerX - (labelWidth / 2), centerY + (labelHeight), labelWidth, labelHeight);
		score3Rect = new Rect(centerX - (labelWidth / 2), centerY + 2.5f * labelHeight, labelWidth, labelHeight);

		musicRect = new Rect(centerX - soundButtonWidth / 2, centerY - 2 * soundButtonHeight, soundButtonWidth, soundButtonHeight);
		fxRect = new Rect(centerX - soundButtonWidth / 2, centerY, soundButtonWidth, soundButtonHeight);

		urlRect = new Rect(centerX - (buttonWidth / 2), Screen.height - (5 * buttonHeight), buttonWidth, urlHeight);
	}

	/// <summary>
	/// Writes 0 only for absent keys so stored scores survive each visit to the menu. The other
	/// initializers follow the same pattern.
	/// </summary>
	void initializeClassicScores()
	{
		if (!PlayerPrefs.HasKey (classicScore1)) {
			PlayerPrefs.SetInt (classicScore1, 0);
		}
		if(!PlayerPrefs.HasKey(classicScore2)) {
			PlayerPrefs.SetInt(classicScore2, 0);
		}
		if(!PlayerPrefs.HasKey(classicScore3)) {
			PlayerPrefs.SetInt(classicScore3, 0);
		}
	}

	void initializeReverseScores()
	{
		if (!PlayerPrefs.HasKey (reverseScore1)) {
			PlayerPrefs.SetInt (reverseScore1, 0);
		}
		if(!PlayerPrefs.HasKey(reverseScore2)) {
			PlayerPrefs.SetInt(reverseScore2, 0);
		}
		if(!PlayerPrefs.HasKey(reverseScore3)) {
			PlayerPrefs.SetInt(reverseScore3, 0);
		}
	}

	void initializeEscortScores()
	{
		if (!PlayerPrefs.HasKey (escortScore1)) {
			PlayerPrefs.SetInt (escortScore1, 0);
		}
		if(!PlayerPrefs.HasKey(escortScore2)) {
			PlayerPrefs.SetInt(escortScore2, 0);
		}
		if(!PlayerPrefs.HasKey(escortScore3)) {
			PlayerPrefs.SetInt(escortScore3, 0);
		}
	}

	void initializeTargetScores()
	{
		if (!PlayerPrefs.HasKey (targetScore1)) {
            PlayerPrefs.SetInt (targetScore1, 0);
		}
		if(!PlayerPrefs.HasKey(targetScore2)) {
            PlayerPrefs.SetInt(targetScore2, 0);
		}
		if(!PlayerPrefs.HasKey(targetScore3)) {
            PlayerPrefs.SetInt(targetScore3, 0);
		}
	}

	void initializeTinyTimScores()
	{
		if (!PlayerPrefs.HasKey (tinyTimScore1)) {
            PlayerPrefs.SetInt (tinyTimScore1, 0);
		}
		if(!PlayerPrefs.HasKey(tinyTimScore2)) {
            PlayerPrefs.SetInt(tinyTimScore2, 0);
		}
		if(!PlayerPrefs.HasKey(tinyTimScore3)) {
            PlayerPrefs.SetInt(tinyTimScore3, 0);
		}
	}

	/// <summary>
	/// Audio defaults to on (1) the first time the game runs.
	/// </summary>
	void initializeAudioVariables()
	{
		if (!PlayerPrefs.HasKey (playMusic)) {
            PlayerPrefs.SetInt (playMusic, 1);
		}
		if (!PlayerPrefs.HasKey (playSoundFX)) {
            PlayerPrefs.SetInt (playSoundFX, 1);
		}
	}

	void OnGUI()
	{
		// GUI.skin is global and OnGUI runs several times per frame, so these settings are
		// reapplied on every pass.
		GUI.skin.label.normal.textColor = Color.white;

		GUI.skin.button.fontSize = buttonFont;
		GUI.skin.box.wordWrap = true;
		GUI.skin.button.wordWrap = true;

		GUI.skin.label.fontSize = titleFont;
		GUI.Label(titleRect, "Block Fall");

		// The main page shows only when no sub-page flag is set. A button press takes effect on
		// the next pass.
		if (!showLevelSelect && !showHighScores && !showMultiplayer && !showSettings && !showCredits) {
			if (GUI.Button (playRect, "Play")) {
				showLevelSelect = true;
			}
			if (GUI.Button (highScoreRect, "High Scores")) {
				showHighScores = true;
			}
			if (GUI.Button (settingsRect, "Settings")) {
				showSettings = true;
			}
			if (GUI.Button (creditsRect, "Credits")) {
				showCredits = true;
			}
		} else if (showLevelSelect) {
			// The button text is the current mode name. Clicking it leaves the menu by loading
			// that mode's scene.
			if (GUI.Button (levelSelectRect, levelNames [levelIndex - 1])) {
				Application.LoadLevel (levelIndex + MainMenuIndex);	//Not called at main menu
			}
			// The arrows use their own font size, and buttonFont is restored before the Back
			// button.
			GUI.skin.button.fontSize = arrowFont;
			// Short-circuit evaluation means the arrow is not drawn at all at the limit, so
			// levelIndex cannot leave its range.
			if (levelIndex > 1 && GUI.Button (buttonLeftRect, "<")) {
				levelIndex--;
			}
			if (levelIndex < levelNames.Length && GUI.Button (buttonRightRect, ">")) {
				levelIndex++;
			}
			GUI.skin.button.fontSize = buttonFont;
			if (GUI.Button (backRect, "Back")) {
				// Resetting on Back means the level and score pages always reopen on the first
				// mode.
				levelIndex = beginIndex;
				showLevelSelect = false;
			}
			style.fontSize = boxFont;
			// getText turns the "/a/" markers in the description into line breaks.
			GUI.Box (levelDescriptionRect, getText(levelDescriptions [levelIndex - 1]), style);
		} else if (showHighScores) {
			GUI.skin.box.fontSize = boxFont;
			GUI.skin.box.wordWrap = true;
			GUI.Box (boxRect, "High Scores  " + getTitle ());
			GUI.skin.label.fontSize = labelFont;
			// Reads the stored scores for the current levelIndex each pass. An index matching no
			// mode leaves the previous values shown.
			setScores ();
			GUI.Label (score3Rect, "3. " + score3);
			GUI.Label (score2Rect, "2. " + score2);
			GUI.Label (score1Rect, "1. " + score1);
			// These arrows keep buttonFont, because this page does not switch to arrowFont.
			if (levelIndex > 1 && GUI.Button (buttonLeftRect, "<")) {
				levelIndex--;
			}
			if (levelIndex < levelNames.Length && GUI.Button (buttonRightRect, ">")) {
				levelIndex++;
			}
			// Clears only the three scores of the mode currently shown.
			if (GUI.Button (resetRect, "Reset")) {
				//Reset scores for the mode selected
				resetScores();
			}
			if (GUI.Button (backRect, "Back")) {
				levelIndex = beginIndex;
				showHighScores = false;
			}
		} else if (showMultiplayer) {

		} else if (showSettings) {
			// The label shows the stored toggle as the bool's text, True or False, and a click
			// flips it through setBool.
			if (GUI.Button (musicRect, "Enable Music:\n" + getBool(playMusic))) {
				setBool(playMusic);
			}
			if (GUI.Button (fxRect, "Enable Sound FX:\n" + getBool(playSoundFX))) {
				setBool(playSoundFX);
			}
			if (GUI.Button (backRect, "Back")) {
				showSettings = false;
			}
		} else if (showCredits) {
			// Pages through creditText, with creditIndex kept within 0..creditText.Length - 1 by
			// the guarded arrows.
			if (creditIndex > 0 && GUI.Button (buttonLeftRect, "<")) {
				creditIndex--;
			}
			if (creditIndex < creditText.Length-1 && GUI.Button (buttonRightRect, ">")) {
				creditIndex++;
			}
			if (GUI.Button (backRect, "Back")) {
				showCredits = false;
			}
			GUI.skin.box.fontSize = boxFont;
			GUI.Box (boxRect, getText(creditText [creditIndex]));
			// Draws the link button only on the two credit pages that start at RFGBIndex.
			if (creditIndex == RFGBIndex || creditIndex == RFGBIndex + 1) {
				if (GUI.Button (urlRect, "Check out his music")) {
					Application.OpenURL ("https://music.example/videos");
				}
			}
		}
	}
		
	/// <summary>
	/// Converts each "/a/" to a newline, so "A/a/B" becomes two lines.
	/// </summary>
	string getText(string text) {
		return text.Replace ("/a/", "\n");
	}

	/// <summary>
	/// Prefixed with a newline so the mode name sits under the "High Scores" heading.
	/// </summary>
	string getTitle() {
		return "\n" + levelNames [levelIndex - 1];
	}

	//Get score based on level index
	void setScores() {
		if(levelIndex == classicIndex) {
			score1 = PlayerPrefs.GetInt (classicScore1);
			score2 = PlayerPrefs.GetInt (classicScore2);
			score3 = PlayerPrefs.GetInt (classicScore3);
		} else if(levelIndex == reverseIndex) {
			score1 = PlayerPrefs.GetInt (reverseScore1);
			score2 = PlayerPrefs.GetInt (reverseScore2);
			score3 = PlayerPrefs.GetInt (reverseScore3);
		} else if(levelIndex == escortIndex) {
			score1 = PlayerPrefs.GetInt (escortScore1);
			score2 = PlayerPrefs.GetInt (escortScore2);
			score3 = PlayerPrefs.GetInt (escortScore3);
		} else if(levelIndex == targetIndex) {
			score1 = PlayerPrefs.GetInt (targetScore1);
			score2 = PlayerPrefs.GetInt (targetScore2);
			score3 = PlayerPrefs.GetInt (targetScore3);
		} else if(levelIndex == tinyTimIndex) {
			score1 = PlayerPrefs.GetInt (tinyTimScore1);
			score2 = PlayerPrefs.GetInt (tinyTimScore2);
			score3 = PlayerPrefs.GetInt (tinyTimScore3);
		} 
	}

	//Reset scores based on level index
	void resetScores() {
		if(levelIndex == classicIndex) {
			PlayerPrefs.SetInt (classicScore1, 0);
			PlayerPrefs.SetInt (classicScore2, 0);
			PlayerPrefs.SetInt (classicScore3, 0);
		} else if(levelIndex == reverseIndex) {
			PlayerPrefs.SetInt (reverseScore1, 0);
			PlayerPrefs.SetInt (reverseScore2, 0);
			PlayerPrefs.SetInt (reverseScore3, 0);
		} else if(levelIndex == escortIndex) {
			PlayerPrefs.SetInt (escortScore1, 0);
			PlayerPrefs.SetInt (escortScore2, 0);
			PlayerPrefs.SetInt (escortScore3, 0);
		} else if(levelIndex == targetIndex) {
			PlayerPrefs.SetInt (targetScore1, 0);
			PlayerPrefs.SetInt (targetScore2, 0);
			PlayerPrefs.SetInt (targetScore3, 0);
		} else if(levelIndex == tinyTimIndex) {
			PlayerPrefs.SetInt (tinyTimScore1, 0);
			PlayerPrefs.SetInt (tinyTimScore2, 0);
			PlayerPrefs.SetInt (tinyTimScore3, 0);
		}
	}

	/// <summary>
	/// Flips the toggle: a stored 1 becomes 0, and any other value, including a missing key,
	/// becomes 1.
	/// </summary>
	public static void setBool(string name) {
		if (getBool (name)) {
			PlayerPrefs.SetInt (name, 0);
		} else {
			PlayerPrefs.SetInt (name, 1);
		}
	}

	/// <summary>
	/// Only a stored value of exactly 1 counts as true. A missing key reads as PlayerPrefs' default
	/// of 0 and so is false.
	/// </summary>
	public static bool getBool(string name) {
		if(PlayerPrefs.GetInt(name) == 1) {
			return true;
		} 
		return false;
	}
}
