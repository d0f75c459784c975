/*
 * Fits the camera's viewport to a 0.5625 width-to-height ratio by adding bars on the short side
 * once at startup.
 */
using UnityEngine;

public class CameraScaling : MonoBehaviour {

	void Start ()
	{
		float targetRatio = 0.5625f;
		float screenRatio = (float)Screen.width / Screen.height;
		float scaleheight = screenRatio / targetRatio;
		Camera camera = GetComponent<Camera>();
		// Screens narrower than the target get bars top and bottom. For example, 1080x2400 gives a
		// ratio of 0.45, a height of 0.8 and y = 0.1.
		if (scaleheight < 1f) {
			Rect rect = camera.rect;
			rect.width = 1f;
			rect.height = scaleheight;
			rect.x = 0;
			rect.y = (1 - scaleheight) / 2;
			camera.rect = rect;
		} else {
			float scalewidth = 1f / scaleheight;
			Rect rect = camera.rect;
			rect.width = scalewidth;
			rect.height = 1f;
			rect.x = (1 - scalewidth) / 2;
			rect.y = 0;
			camera.rect = rect;
		}
	}

}
