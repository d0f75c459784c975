/*
 * Shows queued strings one at a time in a button across the bottom third of the screen, typing
 * each one out a character per FixedUpdate. A click while typing reveals the whole string, and a
 * click after that moves to the next. Passing the last string hides the dialogue and empties the
 * queue.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dialogue : MonoBehaviour {

	public bool showDialogue;
	public List<string> text = new List<string>();
	private string displayedText = string.Empty;
	public GUIStyle style;
	private int height;
	private int top_left_corner;
	private int stringIndex, typeIndex;

	public int FONT_SIZE = 60;

	// Use this for initialization
	void Start () {
		// On a 1080-pixel-high screen this gives 1080 - 360 = 720 for the top edge and 360 for the
		// height.
		top_left_corner = Screen.height - Screen.height * 1 / 3;
		height = Screen.height - top_left_corner;
		style.fontSize = FONT_SIZE;
	}
	
	void OnGUI ()
	{
		if(showDialogue)
		{
			if(text.Count > 0 && stringIndex < text.Count)
			{
				if(GUI.Button (new Rect (0, top_left_corner, Screen.width, height), displayedText, style))
				{
					
					if(typeIndex < text[stringIndex].Length)
					{
						showAllText ();
					}
					else
					{
						stringIndex++;
						typeIndex = 0;
						displayedText = string.Empty;
						if(stringIndex >= text.Count)
						{
							showDialogue = false;
							stringIndex = 0;
							text = new List<string>();

						}
					}
				}
			}
		}
	}

	void FixedUpdate ()
	{
		if(showDialogue)
		{
			if(text.Count > 0 && typeIndex < text[stringIndex].Length)
			{
				typeText ();
			}
		}
	}

	public void addMessageToDisplay(string message)
	{
		text.Add (message);
	}

	public void show(bool show)
	{
		showDialogue = show;
	}

	private void showAllText()
	{
		displayedText = text[stringIndex];
		typeIndex = text[stringIndex].Length;
	}

	private void typeText()
	{
		// Adds characters only up to the second-to-last; the else branch then copies the full
		// string and marks it done.
		if(text.Count > 0 && typeIndex < text[stringIndex].Length - 1)
		{
			displayedText += text[stringIndex].Substring (typeIndex, 1);
			typeIndex++;
		}
		else{
			displayedText = text[stringIndex];
			typeIndex = text[stringIndex].Length;
		}
	}
}
