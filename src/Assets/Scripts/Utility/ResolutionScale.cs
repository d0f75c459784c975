using UnityEngine;

public class ResolutionScale : MonoBehaviour {

	public Vector2 scaleRatio = new Vector2(0.1f, 0.2f);

	// This only works for Quads in 2D

	// Use this for initialization
	void Start () {
		setScale ();
	}

	void setScale() {
		float res_ratio = (float)Screen.width / Screen.height;
		transform.localScale = new Vector3 (scaleRatio.x, res_ratio*scaleRatio.y, 1f);
	}
}
