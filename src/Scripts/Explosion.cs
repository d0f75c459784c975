using UnityEngine;

public class Explosion : MonoBehaviour 
{
	public float lifeTime;
	private Spawn spawn;
	public AudioClip[] soundClips;

	void Start () 
	{
		spawn = (Spawn) FindObjectOfType(typeof(Spawn));

		// Play sound based on preference
		if(MainMenu.getBool(MainMenu.playSoundFX))
		{
			// Select a random sound to play
			int type = Random.Range(0, soundClips.Length);
			audio.clip = soundClips[type];
			audio.pitch = 0.5f;

			if(Random.Range(0.0f, 1.0f) > 0.5f)
				audio.Play();
		}
	}

	// Fade out if the game hasnt ended
	void Update () 
	{
		if(spawn.isRunning())
		{
			lifeTime -= Time.deltaTime;

			if(lifeTime <= 0f){
				DestroyImmediate(gameObject);
			}
		}
	}
}
