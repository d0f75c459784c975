/*
 * Runs a colour-matching game mode in which one colour is the target: falling objects of that
 * colour are tagged "Target" and drawn with targetSprite, while every other spawned block gets one
 * of the remaining colours. Update ticks the colour-change timer, the spawner-cooldown ramp and
 * the target top-up, and then calls runGame. runGame handles freeze, block, heart and star
 * spawning, and block speed-up. Selecting a target adds a point and selecting a plain block takes
 * one away. Only targets that leave the screen call hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetMode : Spawn {
	
	// Objects -----------------------------------------------------------
	GameObject target;
	
	// Colors ------------------------------------------------------------
	Color targetColor;
	/// <summary>
	/// Scratch list that setBlockColor refills and clears on every call, so it is empty between
	/// calls.
	/// </summary>
	List<Color> blockColors;
	
	// Timer Variables ----------------------------------------------------------
	float changeColorTimer = 15.0f;
	public float minChangeColorTime = 5.0f;
	public float maxChangeColorTime = 15.0f;
	
	public float minSpawnerCooldown = 0.3f;
	public float decreaseSpawnCooldownTimerReset = 5.0f;
	/// <summary>
	/// Every decreaseSpawnCooldownTimerReset seconds, each spawner's cooldown drops by
	/// decrementCooldown. With the defaults, 0.5 falls toward 0.3 in 0.1 steps.
	/// </summary>
	float decreaseSpawnCooldownTimer;
	public float decrementCooldown = 0.1f;
	/// <summary>
	/// Set to false, and never set back, once any spawner is found at or below minSpawnerCooldown.
	/// This stops the cooldown ramp for the rest of the game.
	/// </summary>
	bool resetCooldowns = true;

	public float speedUpTimerReset = 20.0f;
	bool speedUp = false;
	/// <summary>
	/// Starts at 0, so the first speed increase lands on the first frame after speedUp is set. With
	/// the defaults the velocity goes 5 to 6 at once, then 7 after 20 seconds and 8 after 40
	/// seconds.
	/// </summary>
	float speedUpTimer;
	public int maxBoxVelocity = 8;
	int currentBlockVelocity;

	// Target Variables ----------------------------------------------------------
	int MAX_TARGETS = 4;
	/// <summary>
	/// Number of targets kept on screen. It grows by one at a time up to MAX_TARGETS. The cooldown
	/// ramp only runs once it reaches MAX_TARGETS/2, which is 2.
	/// </summary>
	int CURRENT_MAX_TARGETS = 1;
	
	public Sprite targetSprite;
	public Sprite defaultSprite;
	
	int addBlockScoreFactor = 20;
	/// <summary>
	/// Set by a target hit and consumed in Update when a target slot is open, the score is a
	/// multiple of addBlockScoreFactor and the cap is still below MAX_TARGETS.
	/// </summary>
	bool addMoreTargets;
	
	float targetSize = 1.0f;

	// GUI --------------------------------------------------------
	float targetLabelWidth = 300.0f;
	float targetLabelHeight = 100.0f;
	
	int fontSize = 60;
	
	
	void Start() 
	{
		initialize(Spawn.TARGET_MODE);
		// Must run before the preview is placed, because the placement below reads the scaled
		// label width and height.
		adjustResolution();
		blockColors = new List<Color>();
		
		// Reset global Variables
		targetColor = Color.red;

		// Initialize target
		target = (GameObject)Instantiate(objects[0],
			                         	 Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2 - 0.95f*targetLabelWidth, Screen.height - 1.5f*targetLabelHeight)),
			                         	 Quaternion.identity);
		
		// ScreenToWorldPoint with a screen z of 0 returns the camera's z, so z is forced to 0 to
		// put the preview on the game plane.
		target.transform.position = new Vector3(target.transform.position.x,
		                                        target.transform.position.y,
		                                        0f);	
		
		target.GetComponent<Block>().setActive(false);
		target.GetComponent<Block>().setDestructible(false);
		target.GetComponent<Block>().setSizeScale(targetSize);
		target.GetComponent<Block>().setBlockColor(targetColor);
		target.tag = "Preview";
		
		// Spawner Variables
		decreaseSpawnCooldownTimer = decreaseSpawnCooldownTimerReset;
		GameObject[] spawners = GameObject.FindGameObjectsWithTag("Respawn");
		Spawner s;
		foreach(GameObject spawner in spawners)
		{
			s = spawner.GetComponent<Spawner>();
			// 0.5 is the starting point that the cooldown ramp in Update decrements from.
			s.setCoolDown(0.5f);
		}
		
		// Font Resizing
		fontSize = MainMenu.getFontResolution(fontSize, MainMenu.defaultResH);
		// Every spawned target and block takes this velocity, which runGame raises once speedUp is
		// on.
		currentBlockVelocity = 5;
	}

	private void adjustResolution()
	{
		// Scales the label size by the ratio of the current screen size to the default resolution.
		float wFactor = Screen.width/MainMenu.defaultResW;
		float hFactor = Screen.height/MainMenu.defaultResH;
		
		targetLabelWidth*= wFactor;
		targetLabelHeight*= hFactor;
	}
	
	void OnGUI()
	{
		GUI.skin.label.fontSize = fontSize;
		GUI.skin.label.normal.textColor = Color.black;
		GUI.Label(new Rect(Screen.width/2-1.75f*targetLabelWidth, targetLabelHeight, targetLabelWidth, targetLabelHeight), "Target:");
	}
	
	void Update () 
	{
		if(running)
		{
			// Decrement Timers
			changeColorTimer -= Time.deltaTime;

			if(resetCooldowns && CURRENT_MAX_TARGETS >= MAX_TARGETS/2)
			{
				decreaseSpawnCooldownTimer -= Time.deltaTime;
				if(decreaseSpawnCooldownTimer <= 0)
				{
					GameObject[] spawners = GameObject.FindGameObjectsWithTag("Respawn");
					Spawner s;
					foreach(GameObject spawner in spawners)
					{
						s = spawner.GetComponent<Spawner>();

						// The loop breaks at the first spawner already at the minimum, so spawners
						// after it in the array are not decremented on that tick.
						if(s.getCooldown() <= minSpawnerCooldown)
						{
							resetCooldowns = false;
							break;
						}else
						{
							s.setCoolDown(s.getCooldown() - decrementCooldown);
						}
					}
					decreaseSpawnCooldownTimer = decreaseSpawnCooldownTimerReset;
				}
			}
			// Order matters here: old targets are demoted to "Block" first, so the recolour pass
			// below also catches any demoted target whose colour equals the new target colour.
			if(changeColorTimer <= 0)
			{
				targetColor = getRandomTargetColor();
				
				//turn all current targets back into blocks
				GameObject[] boxes = GameObject.FindGameObjectsWithTag("Target");		
				foreach(GameObject b in boxes)
				{
					b.tag = "Block";
					b.GetComponent<SpriteRenderer>().sprite = defaultSprite;
					b.GetComponent<Block>().setResize(true);
				}

				//change colors of blocks that conflict with new target color
				boxes = GameObject.FindGameObjectsWithTag("Block");	
				foreach(GameObject b in boxes)
				{
					if(b.GetComponent<SpriteRenderer>().color==targetColor)
					{
						setBlockColor(b);
					}
				}

				target.GetComponent<Block>().setBlockColor(targetColor);		
				changeColorTimer = maxChangeColorTime;
			}

			// add new targets
			if(GameObject.FindGameObjectsWithTag("Target").Length < CURRENT_MAX_TARGETS)
			{

				GameObject spawner = getRandomSpawn();
				// The cap is raised before this frame's spawn but does not change this frame's
				// count check.
				if(CURRENT_MAX_TARGETS < MAX_TARGETS && addMoreTargets && score%addBlockScoreFactor == 0)
				{
					CURRENT_MAX_TARGETS = CURRENT_MAX_TARGETS + 1;
					addMoreTargets = false;
				}
				if(spawner!=null)
				{
					GameObject o;
					spawner.GetComponent<Spawner>().spawn();
								       
					o = (GameObject)Instantiate(objects[0],
					                	 spawner.transform.position,
					                	 Quaternion.identity);
					o.tag = "Target";
					o.GetComponent<SpriteRenderer>().sprite = targetSprite;
					o.GetComponent<Block>().setResize(true);
					o.GetComponent<Block>().setBlockColor(targetColor);
					o.GetComponent<Block>().setBlockVelocity(currentBlockVelocity);
				}   
			}
			runGame();
		}
	}
	
	/// <summary>
	/// Frame logic shared in shape with the other modes. Here unfreezing reactivates only "Target"
	/// objects, matching what starAbility froze, and spawned blocks get colours and the current
	/// velocity.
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
		
		// Only ticks once speedUp is on, and stops for good when the velocity reaches
		// maxBoxVelocity.
		if(speedUp && currentBlockVelocity < maxBoxVelocity)
		{
			speedUpTimer-=Time.deltaTime;
			if(speedUpTimer <= 0f)
			{
				currentBlockVelocity++;
				speedUpTimer = speedUpTimerReset;
			}
		}
		// Blocks have been frozen
		if (freezeTimer <= 0) 
		{
			if (frozen) 
			{
				frozen = false;
				GameObject[] blocks = GameObject.FindGameObjectsWithTag ("Target");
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
				// Counts only plain blocks. Targets have their own cap in Update.
				if (boxes.Length < CURRENT_BLOCKS_TOTAL) 
				{
					GameObject spawner = getRandomSpawn ();
					if (spawner != null) 
					{
						GameObject o;
						spawner.GetComponent<Spawner> ().spawn ();
						o = (GameObject)Instantiate (objects [0],
						                             spawner.transform.position,
						                             Quaternion.identity);	
						
						setBlockColor (o);
						o.GetComponent<Block>().setBlockVelocity(currentBlockVelocity);
					}
				}else if(CURRENT_BLOCKS_TOTAL >= MAX_BLOCKS_TOTAL)
				{
					speedUp = true;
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
		// The heart timer is only re-rolled after a spawner is found, so a missed spawn is retried
		// every frame.
		if(healthSpawnTimer <= 0)
		{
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
	
	/// <summary>
	/// targetColor is always one of the four colours, so the list holds the three others and each
	/// is picked with probability one third.
	/// </summary>
	void setBlockColor(GameObject obj)
	{	
		if (targetColor != Color.yellow) 
		{
			blockColors.Add (Color.yellow);
		}
		if (targetColor != Color.red) 
		{	
			blockColors.Add (Color.red);
		} 
		if (targetColor != Color.green) 
		{
			blockColors.Add (Color.green);
		}
		if(targetColor != Color.gray)
		{
			blockColors.Add (Color.gray);
		}
		
		obj.GetComponent<Block> ().setBlockColor (blockColors [Random.Range (0, blockColors.Count)]);
		blockColors.Clear ();
	}

	Color getRandomTargetColor()
	{
		// The integer Random.Range excludes its upper bound, giving 0 to 3, each with a
		// one-in-four chance. The new colour may equal the old one.
		int random = Random.Range (0, 4);
		
		if (random == 0) 
		{
			return Color.yellow;
		} else if (random == 1) 
		{	
			return Color.green;
		} else if (random == 2) 
		{
			return Color.red;
		}else{
			return Color.gray;
		}
		
	}
	
	/// <summary>
	/// Freeze only deactivates targets. Nuke sends each target through objectSelected, so each
	/// destroyed target scores a point.
	/// </summary>
	public override void starAbility(int type)
	{
		GameObject[] boxes = GameObject.FindGameObjectsWithTag("Target");
		if(type == Star.FREEZE_TIME)
		{
			freezeTimer = freezeTimeReset;
			foreach(GameObject b in boxes)
			{
				b.GetComponent<Block>().setActive(false);
			}
			frozen = true;
		}
		if(type == Star.NUKE_MAP)
		{
			foreach(GameObject b in boxes)
			{
				objectSelected(b);
			}
		}
	}
	
	/// <summary>
	/// Objects that are neither "Target" nor "Block", such as hearts and stars, leave the score
	/// unchanged but still go through defaultSelection.
	/// </summary>
	public override void objectSelected(GameObject obj)
	{
		if(obj.tag == "Target")
		{		
			score+=1;
			addMoreTargets = true;
		}else if(obj.tag == "Block")
		{
			score-=1;
		}
		guiText.text = "Score: " + score;
		defaultSelection(obj);
	}
	
	public override void outOfBounds(GameObject obj)
	{
		// Only targets will hit lives in this mode
		if(obj.tag == "Target")
		{
			hit();
		}
	}
}
