using UnityEngine;

/* Star Type Class
 * Star type implements behavior for what happens on a selection event for a star
 * 
 * 
 */ 

public class Star : MonoBehaviour {

	private int type;
	public static int FREEZE_TIME = 0, NUKE_MAP = 1;
	void Start () {
		
		type = Random.Range(0, 2);

		//Sets freeze TIME STAR
		if (type == 0) {
			GetComponent<SpriteRenderer>().color = Color.blue;
			type = FREEZE_TIME;
		}
		//Sets nuke map star
		if(type == 1) {
			GetComponent<SpriteRenderer>().color = Color.magenta;
			type = NUKE_MAP;
		}
	}

	public int getType() {
		return type;
	}
	void Update () {
	
	}
}
