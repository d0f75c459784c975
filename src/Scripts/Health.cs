/*
 * Keeps the player's life count and draws one red icon per life near the top of the screen, laid
 * out in rows of three. The list of icons and the numberOfLives counter are kept separately:
 * addLife and hit change both, and canAddLife checks the icon count.
 */
using UnityEngine;
using System.Collections.Generic;

public class Health : MonoBehaviour 
{
	public GameObject healthObject;
	/// <summary>
	/// Also the number of icons Start creates. hit lowers it even when no icons remain, so it can
	/// go negative.
	/// </summary>
	int numberOfLives = 3;

	float spaceX = 1.0f;
	float spaceY = 1.0f;
	float size = 1.75f;
	/// <summary>
	/// Checked only by canAddLife against the icon count. addLife itself does not enforce it.
	/// </summary>
	int MAX_LIVES = 6;

	List<GameObject> lives;
	
	Vector3 startPosition;

	float insetY = 50.0f;
	float insetX = 145.0f;

	// Use this for initialization
	void Start () 
	{
		lives = new List<GameObject> ();
		adjustResolution();
		// Insets are scaled first by adjustResolution, so the first icon keeps the same relative
		// spot at any resolution.
		startPosition = Camera.main.ScreenToWorldPoint(new Vector3 (Screen.width / 2 - insetX, Screen.height - insetY, -5.0f));
		startPosition.z = 0.0f;

		while (lives.Count < numberOfLives) {
			GameObject life = (GameObject)Instantiate (healthObject,
			                         				   getNextPosition (),
			                         				   Quaternion.identity);
			life.renderer.sortingOrder = 0;
			life.GetComponent<SpriteRenderer>().color = Color.red;
			scaleObjectToSize(life);
			lives.Add (life);
		}
	}

	private void adjustResolution()
	{
		float wFactor = Screen.width/MainMenu.defaultResW;
		float hFactor = Screen.height/MainMenu.defaultResH;
		
		insetX*= wFactor;
		insetY*= hFactor;
	}

	//Add a single health to the screen
	public void addLife()
	{
		GameObject life = (GameObject)Instantiate (healthObject, getNextPosition (), Quaternion.identity);
		life.renderer.sortingOrder = 0;
		life.GetComponent<SpriteRenderer>().color = Color.red;
		scaleObjectToSize(life);
		lives.Add (life);
		numberOfLives += 1;
	}
	
	//One life is lost, update visuals
	public void hit()
	{
		if (lives.Count > 0) 
		{
			// Removing the last icon means the next addLife places its icon in that freed slot.
			Destroy(lives[lives.Count-1]);
			lives.RemoveAt(lives.Count-1);
		}

		numberOfLives -= 1;
	}

	//returns the number of lives remaining
	public int getHealth()
	{
		return numberOfLives;
	}
		
	//returns the next position of where to place a single health
	Vector3 getNextPosition()
	{
		if (lives.Count == 0) 
		{
			return startPosition;
		}
		//grows right then goes to the beginning of the next row
		Vector3 pos;
		pos = new Vector3 ();
		pos.y = lives[lives.Count-1].transform.position.y;
		pos.x = lives[lives.Count-1].transform.position.x + spaceX;
		if (lives.Count % 3 == 0) 
		{
			pos.x = startPosition.x;
			pos.y = startPosition.y - spaceY;
		}

		return pos;
	}

	public void setMaxLives(int max)
	{
		MAX_LIVES = max;
	}

	public bool canAddLife()
	{
		return lives.Count < MAX_LIVES;
	}
	
	private void scaleObjectToSize(GameObject obj)
	{
		// Divides the target size by the current rendered bounds, so an object at unit scale ends
		// up size world units wide and tall.
		float horizRatio = size/obj.transform.renderer.bounds.size.x;
		float vertRatio = size/obj.transform.renderer.bounds.size.y;
		obj.transform.localScale = new Vector3 (horizRatio, vertRatio);
	}
}
