/*
 * Keeps one spawn point's cooldown: spawn() marks it busy, Update counts it down only while the
 * shared Spawn game is running, and Spawn.getRandomSpawn skips busy points.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {


	public float respawnCoolDownReset = 1f;
	private float respawnCoolDown;
	private bool onCoolDown;
	Spawn game;
	// Use this for initialization
	void Start () {
		game = FindObjectOfType<Spawn>();
		respawnCoolDown = respawnCoolDownReset;
	}
	
	// Update is called once per frame
	void Update () {
		if(game != null) {
			if(game.isRunning()) {

				// The point frees up one frame after the countdown hits zero, then restarts from
				// the reset value.
				if (onCoolDown && respawnCoolDown <= 0) {
					respawnCoolDown = respawnCoolDownReset;
					onCoolDown = false;
				} else if(onCoolDown && respawnCoolDown > 0) {
					respawnCoolDown -= Time.deltaTime;
				}
			}   
		}
		
	}

	/// <summary>
	/// Changes only the reset value, so a countdown already running keeps its current time.
	/// </summary>
	public void setCoolDown(float cooldown) {
		respawnCoolDownReset = cooldown;
	}
	public bool getOnCoolDown() {
		return onCoolDown;
	}
	public float getCooldown() {
		return respawnCoolDownReset;
	}
	public void spawn() {
		onCoolDown = true;
	}
}
