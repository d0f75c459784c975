/*
 * While the Spawn found in Start reports running, each frame turns one new touch, or else a left
 * mouse press, into a world point and passes it to TinyBlockTim.move.
 */
using UnityEngine;

public class TinyTimSelector : MonoBehaviour {
	Spawn spawn;
	TinyBlockTim tim;
	// Use this for initialization
	void Start () {
		spawn = FindObjectOfType<Spawn>();
		tim = FindObjectOfType<TinyBlockTim>();
	}
	
	// Update is called once per frame
	void Update () {
		if(spawn.isRunning())
		{
			// Touch wins: the mouse button is checked only when the touch count is not exactly
			// one.
			if(Input.touchCount == 1)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					tim.move(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position));
				}
			}
			
			else if(Input.GetMouseButtonDown(0))
			{
				tim.move(Camera.main.ScreenToWorldPoint(Input.mousePosition));
			}
		}
	}
	
	void selectTile(GameObject tile)
	{
		spawn.objectSelected(tile);
	}
}
