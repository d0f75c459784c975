/*
 * Runs a survival mode in which the score rises by one on every physics step while the game runs,
 * and blocks, hearts and stars spawn on timers in runGame. Blocks that leave the screen cost
 * nothing here, and gameOver reports whether the lives have run out.
 */
using UnityEngine;

public class TinyTimMode : Spawn {
	// Use this for initialization
	void Start () {
		initialize(Spawn.TINY_TIM_MODE);
	}
	
	// Update is called once per frame
	void Update () {
	
		if(running)
			runGame();
	}

	void FixedUpdate()
	{
		if(running)
		{
			// Ticks at the fixed timestep rather than per frame, so with Unity's default 0.02 s
			// step the score climbs by about 50 a second regardless of frame rate.
			score++;
			guiText.text = "Score: " + score;
		}
	}

	/// <summary>
	/// Advances the spawn timers each frame. When the freeze ends, it reactivates every "Block".
	/// </summary>
	void runGame()
	{
		if (freezeTimer > 0) 
		{
			freezeTimer -= Time.deltaTime;	
		}
		
		// Decrement other timers
		healthSpawnTimer -= Time.deltaTime;
		starSpawnTimer -= Time.deltaTime;
		
		// Blocks have been frozen
		if (freezeTimer <= 0) 
		{
			if (frozen) 
			{
				frozen = false;
				GameObject[] blocks = GameObject.FindGameObjectsWithTag ("Block");
				foreach (GameObject b in blocks)			
				{				
					b.GetComponent<Block> ().setActive (true);			
				}
			}				
			
			// Decrement Timers
			blockSpawnTimer -= Time.deltaTime;
			currentTotalTimer -= Time.deltaTime;
			
			// Time to spawn
			if (blockSpawnTimer <= 0) 
			{
				//Check if spawning is necessary of not
				GameObject[] boxes = GameObject.FindGameObjectsWithTag ("Block");
				// New blocks are spawned as-is, with no colour or velocity set, unlike the target
				// mode.
				if (boxes.Length < CURRENT_BLOCKS_TOTAL) 
				{
					GameObject spawner = getRandomSpawn ();
					if (spawner != null) 
					{
						Instantiate (objects [0],
						             spawner.transform.position,
						             Quaternion.identity);	

						spawner.GetComponent<Spawner> ().spawn ();
					}
				}
				
				// Adjust time if overall timer is not max
				if (blockSpawnTimerReset > blockMinReset) {
					blockSpawnTimerReset -= 0.2f;
				} else if (blockSpawnTimer < blockMinReset) {
					blockSpawnTimer = blockMinReset;
				}
				
				// Reset timer
				blockSpawnTimer = blockSpawnTimerReset;
			}
		}
		
		// Increment total blocks
		if (currentTotalTimer <= 0 && CURRENT_BLOCKS_TOTAL < MAX_BLOCKS_TOTAL) 
		{
			CURRENT_BLOCKS_TOTAL += 1;
			currentTotalTimer = currentTotalReset;
			// Adjust current reset if overall timer is not max
			if(currentTotalReset > minCurrentTotalReset){
				currentTotalReset -= 1.0f;
			}
		}
		if(healthSpawnTimer <= 0)
		{
			// A heart is only spawned when a spawner is free. Otherwise the expired timer retries
			// every frame.
			GameObject spawner = getRandomSpawn ();
			if (spawner != null) 
			{
				GameObject o;
				spawner.GetComponent<Spawner> ().spawn ();
				o = (GameObject)Instantiate (objects [1],
				                             spawner.transform.position,
				                             Quaternion.identity);	
				o.GetComponent<SpriteRenderer>().color = Color.red;
				o.GetComponent<Block>().setDestructible(true);
				o.GetComponent<Block>().setActive(true);
				healthSpawnTimer = Random.Range(heartMinTime, heartMaxTime);
			}
		}
		if(starSpawnTimer <= 0)
		{
			GameObject spawner = getRandomSpawn();
			if(spawner != null)
			{
				spawner.GetComponent<Spawner>().spawn();
				Instantiate(objects[2],
				            spawner.transform.position,
				            Quaternion.identity);
				starSpawnTimer = Random.Range(starMinTime, starMaxTime);
			}
		}
	}
	
	public bool gameOver()
	{
		// Uses at most zero rather than equality, because the life count can drop below zero.
		return lives.getHealth() <= 0;
	}

	public override void starAbility(int type)
	{
		defaultStarAbility(type);
	}

	/// <summary>
	/// Blocks escaping the screen are deliberately not penalised in this mode.
	/// </summary>
	public override void outOfBounds(GameObject obj)
	{
		// do nothing
	}

	public override void objectSelected(GameObject obj)
	{
		defaultSelection(obj);
	}
}
