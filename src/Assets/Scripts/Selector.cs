/*
 * While Spawn reports running, each frame turns a newly begun single touch (or else a left mouse
 * press) into a world point, raycasts there in 2D, and hands any object hit to
 * Spawn.objectSelected.
 */
using UnityEngine;

public class Selector : MonoBehaviour {

	private Spawn spawn;

	// Use this for initialization
	void Start () {
		spawn = FindObjectOfType<Spawn> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (spawn.isRunning ()) {
			if (Input.touchCount == 1 && Input.GetTouch (0).phase == TouchPhase.Began) {
				GameObject select = getGameObjectFromPosition (Input.GetTouch (0).position);
				if (select != null) {
					selectTile (select);
				}
			}
			else if (Input.GetMouseButtonDown (0)) {
				GameObject select = getGameObjectFromPosition(Input.mousePosition);
				if (select != null) {
					selectTile (select);
				}
			}
		}
	}

	GameObject getGameObjectFromPosition(Vector3 inputPosition) {
		Vector2 pos2d = new Vector2(inputPosition.x, inputPosition.y);
		Vector2 pos2dWorld = Camera.main.ScreenToWorldPoint (pos2d);
		// A zero direction makes the ray a point test, so it hits only a collider that overlaps
		// that world position.
		RaycastHit2D hit = Physics2D.Raycast (pos2dWorld, Vector2.zero);
		if (hit) {
			return hit.transform.gameObject;
		}
		return null;
	}

	void selectTile(GameObject tile) {
		spawn.objectSelected (tile);
	}
}
