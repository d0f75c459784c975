/*
 * Runs the escort mode on top of Spawn. Escorts enter from one side in waves while ordinary
 * blocks, hearts and stars spawn on the shared timers. A wave spawns an escort every
 * escortSpawnTimerReset seconds until changeDirectionTime expires. The side then flips, but only
 * once every Escort object is gone. Points come from tapping blocks and from survived, not from
 * elapsed time, and objects leaving the screen cost nothing because outOfBounds is empty.
 */
using UnityEngine;

public class EscortMode : Spawn 
{
	public GameObject[] escortSpawns;
	public float escortSpawnTimerReset = 5.0f;
	public int minChangeDirectionTime = 5;
	public int maxChangeDirectionTime = 30;
	private float escortSpawnTime;
	private float changeDirectionTime;
	private int direction;
	public static int DIRECTION_RIGHT = 1;
	public static int DIRECTION_LEFT = 2;
	private int survivedPoints = 5;

	void Start () 
	{
		guiText.text = "Score: " + score;
		initialize(ESCORT_MODE);

		escortSpawnTime = 0.0f;
		// Integer overload with an exclusive upper bound, so a wave lasts 5 to 29 seconds.
		changeDirectionTime = Random.Range(minChangeDirectionTime, maxChangeDirectionTime);
		// Random.Range with ints excludes the upper bound, so the +1 makes both 1 and 2 possible.
		direction = Random.Range(DIRECTION_RIGHT, DIRECTION_LEFT + 1);
	}

	void Update () 
	{
		if(running){
			if(freezeTimer > 0f) freezeTimer -= Time.deltaTime;
			healthSpawnTimer -= Time.deltaTime;
			starSpawnTimer -= Time.deltaTime;
			escortSpawnTime -= Time.deltaTime;
			changeDirectionTime -= Time.deltaTime;

			// Escorts stop spawning once the wave timer runs out, which lets the field clear
			// before the direction can change.
			if(escortSpawnTime <= 0f && changeDirectionTime > 0f){
				GameObject escort = getEscortSpawn();
				escort = (GameObject) Instantiate(objects[3], escort.transform.position, Quaternion.identity);
				escort.GetComponent<EscortBlock>().setDirection(direction);
				escortSpawnTime = escortSpawnTimerReset;
			}

			// The flip waits until no Escort remains, so one wave never mixes directions. The
			// timer keeps going negative in the meantime.
			if(changeDirectionTime <= 0f && GameObject.FindGameObjectsWithTag("Escort").Length <= 0){
				if(direction == DIRECTION_RIGHT) direction = DIRECTION_LEFT;
				else direction = DIRECTION_RIGHT;
				changeDirectionTime = Random.Range(minChangeDirectionTime, maxChangeDirectionTime);
			}

			// As in the classic loop, block spawning and cap growth pause while frozen.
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
				
				if(blockSpawnTimer <= 0f)
				{
					GameObject[] blocksList = GameObject.FindGameObjectsWithTag("Block");
					
					if(blocksList.Length < CURRENT_BLOCKS_TOTAL)
					{
						GameObject spawn = getRandomSpawn();
						if(spawn != null)
						{
							// No velocity range is set on these blocks, unlike the classic mode,
							// so their speed does not ramp up here.
							Instantiate(objects[0], spawn.transform.position, Quaternion.identity);
							spawn.GetComponent<Spawner>().spawn();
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
	}

	/// <summary>
	/// Adds survivedPoints (5) to the score and refreshes the label.
	/// </summary>
	public void survived()
	{
		score += survivedPoints;
		guiText.text = "Score: " + score;
	}

	/// <summary>
	/// Left-moving waves use escortSpawns[0] and right-moving ones use escortSpawns[1], so the
	/// array needs at least two entries.
	/// </summary>
	private GameObject getEscortSpawn()
	{
		if(direction == DIRECTION_LEFT)
		{
			return escortSpawns[0];
		}
		else
		{
			return escortSpawns[1];
		}
	}

	public override void starAbility(int type)
	{
		defaultStarAbility(type);
	}
	
	public override void objectSelected(GameObject obj)
	{
		// Each tapped block is worth one point before the shared selection handling runs.
		if(obj.tag == "Block"){
			score += 1;
			guiText.text = "Score: " + score;
		}

		defaultSelection(obj);
	}
	
	// When an object goes out of bounds
	public override void outOfBounds(GameObject obj)
	{
	}
}
