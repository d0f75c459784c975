/*
 * Runs the classic game loop on top of Spawn. Start sets the starting block speed and timers,
 * Update calls runGame each frame while the game is running, and FixedUpdate adds one point per
 * physics step. runGame counts down timers it shares with the Spawn base class. During a freeze
 * only hearts and stars spawn, and when the freeze ends every Block is reactivated. Over time
 * blocks get faster, spawn more often, and more of them may be on screen at once.
 */
using UnityEngine;

public class ClassicMode : Spawn 
{
	private int minBlockVelocity = 4;
	private int maxBlockVelocity = 14;
	private int currentBlockVelocity;
	private float speedUpTimerReset = 15.0f;
	/// <summary>
	/// Floor for the speed-up interval. speedUpTimerReset drops by 3 only while it is above this,
	/// so successive intervals run 15, 15, 12, 9, 6 and then stay at 6.
	/// </summary>
	private float minSpeedReset = 8.0f;
	private float speedUpTimer;
	private float seedTimer;
	private float seedTimerReset = 3.0f;

	void Start () 
	{
		initialize(CLASSIC_MODE);

		currentBlockVelocity = minBlockVelocity;
		speedUpTimer = speedUpTimerReset;
		seedTimer = seedTimerReset;
	}

	void Update () 
	{
		if(running){
			runGame();
		}
	}

	void FixedUpdate()
	{
		if(running){ 
			// Counted once per fixed physics step, so the score grows at the fixed timestep rate
			// rather than the frame rate.
			score += 1;
			guiText.text = "Score: " + score;
		}
	}

	// Go through the game and spawn the blocks as intended
	private void runGame()
	{
		if(freezeTimer > 0f) freezeTimer -= Time.deltaTime;
		healthSpawnTimer -= Time.deltaTime;
		starSpawnTimer -= Time.deltaTime;

		// Block spawning, block-cap growth, reseeding and speed-ups all pause while a freeze is
		// running.
		if(freezeTimer <= 0f)
		{
			if(frozen)
			{
				frozen = false;
				GameObject[] list = GameObject.FindGameObjectsWithTag("Block");
				
				foreach(GameObject obj in list){
					obj.GetComponent<Block>().setActive(true);
				}
			}

			blockSpawnTimer -= Time.deltaTime;
			currentTotalTimer -= Time.deltaTime;
			seedTimer -= Time.deltaTime;

			// Random
			if(seedTimer <= 0f)
			{
				Random.seed = Random.Range(0, 100);
				seedTimer = seedTimerReset;
			}

			// Ten steps take the velocity from 4 to 14. After that the speed-up timer stops
			// counting.
			if(currentBlockVelocity < maxBlockVelocity)
			{
				speedUpTimer -= Time.deltaTime;

				if(speedUpTimer <= 0f){

					speedUpTimer = speedUpTimerReset;

					if(speedUpTimerReset > minSpeedReset)
						speedUpTimerReset -= 3;

					currentBlockVelocity ++;
				}
			}

			if(blockSpawnTimer <= 0f)
			{
				GameObject[] blocksList = GameObject.FindGameObjectsWithTag("Block");

				// A block spawns only when fewer Block-tagged objects exist than the current cap
				// allows. If no spawn point is returned, the attempt is skipped until the next
				// interval.
				if(blocksList.Length < CURRENT_BLOCKS_TOTAL)
				{
					GameObject spawn = getRandomSpawn();
					if(spawn != null)
					{
						spawn.GetComponent<Spawner>().spawn();
						spawn = (GameObject) Instantiate(objects[0], spawn.transform.position, Quaternion.identity);
						// Each new block gets a range one unit wide; for example, velocity 7 gives
						// a range of 7 to 8.
						spawn.GetComponent<Block>().setBlockMaxMinVelocity(currentBlockVelocity, currentBlockVelocity + 1);
					}
				}

				if(blockSpawnTimerReset > blockMinReset){
					blockSpawnTimerReset -= 0.2f;
				}
				else if(blockSpawnTimer < blockMinReset){
					blockSpawnTimer = blockMinReset;
				}

				blockSpawnTimer = blockSpawnTimerReset;
			}
		}

		// currentTotalTimer only runs down while unfrozen. Each time it expires the cap rises by
		// one, up to MAX_BLOCKS_TOTAL, and the interval shrinks by one until it reaches
		// minCurrentTotalReset.
		if(currentTotalTimer <= 0f && CURRENT_BLOCKS_TOTAL < MAX_BLOCKS_TOTAL)
		{
			CURRENT_BLOCKS_TOTAL += 1;
			currentTotalTimer = currentTotalReset;

			if(currentTotalReset > minCurrentTotalReset) 
				currentTotalReset --;
		}

		// Don't care if frozen or not
		if(healthSpawnTimer <= 0f)
		{
			GameObject spawn = getRandomSpawn();

			if(spawn != null){
				spawn.GetComponent<Spawner>().spawn();
				spawn = (GameObject) Instantiate(objects[1], spawn.transform.position, Quaternion.identity);
				spawn.GetComponent<SpriteRenderer>().color = Color.red;
				spawn.GetComponent<Block>().setDestructible(true);
				spawn.GetComponent<Block>().setActive(true);
				// The timer is reset only when a spawn point was available; otherwise the heart is
				// retried on the next frame.
				healthSpawnTimer = Random.Range(heartMinTime, heartMaxTime);
			}
		}
		
		// Don't care if frozen or not
		if(starSpawnTimer <= 0f)
		{
			GameObject spawn = getRandomSpawn();

			if(spawn != null){
				spawn.GetComponent<Spawner>().spawn();
				Instantiate(objects[2], spawn.transform.position, Quaternion.identity);
				starSpawnTimer = Random.Range(starMinTime, starMaxTime);
			}
		}
	}

	public override void starAbility(int type)
	{
		defaultStarAbility(type);
	}

	public override void objectSelected(GameObject obj)
	{
		defaultSelection(obj);
	}

	// When an object goes out of bounds
	public override void outOfBounds(GameObject obj)
	{
		// Only blocks cost health when they leave the screen; other objects leave without effect.
		if(obj.tag == "Block"){
			hit ();
		}
	}
}
