using System.Collections.Generic;
using UnityEngine;


public abstract class Spawn : MonoBehaviour
{
	public GameObject[] objects;
	public GameObject[] spawnLocations;
	protected float blockSpawnTimer;
	public static int CLASSIC_MODE = 0, REVERSE_MODE = 1, ESCORT_MODE = 2, TARGET_MODE = 3, TINY_TIM_MODE = 4;
	protected float healthSpawnTimer = 25; //Time between hearts
	public int heartMinTime = 15;
	public int heartMaxTime = 60;
	protected float heartSpawnTimer;
	protected float starSpawnTimer = 15; //Time between stars
	public int starMinTime = 15;
	public int starMaxTime = 45;
	protected int score = 0;
	protected Health lives;
	public float blockSpawnTimerReset = 2;
	public float blockMinReset = .3f;
	public int MAX_BLOCKS_TOTAL = 15;
	protected int CURRENT_BLOCKS_TOTAL = 1;
    protected float currentTotalTimer = 10f, currentTotalReset = 8f;
	protected bool running = true;
	protected float freezeTimer;
	public int freezeTimeReset = 5;

	public float minCurrentTotalReset = 2;

    protected bool frozen;

    protected int mode;

	/**
	 * This method is called during the first frame of the game load to set up important in game components
	 * @param gameMode: This is the game mode that determines how the game world should be set.
	 */
	protected void initialize(int gameMode)
	{
		// Scales the font size to the screen height before any text is shown.
		guiText.fontSize = MainMenu.getFontResolution(guiText.fontSize, Screen.height);
		mode = gameMode;
		guiText.text = "Score: " + score;
		blockSpawnTimer = blockSpawnTimerReset;
		// Health must sit on the same GameObject, because hit, addLife and getHealth all go
		// through it.
		lives = GetComponent<Health>();
		resetSeed();
	}

	/**
	 * Resets the seed to increase the randomness of the game play
	 */
	protected void resetSeed()
	{
		// The new seed is drawn from the current generator, so it is always one of 100 values, 0
		// to 99.
		Random.seed = Random.Range(0, 100);
	}

	/**
	 * Use this function to determine whether or not to update the game world. 
	 */
	public void setRunning(bool set)
	{
		running = set;
	}

    public abstract void starAbility(int type);

	public void addLife()
	{
	    lives.addLife();
	}
	/**
     * Applies default freeze star functionality
     * @param type: determines the type of star
     */
	protected void defaultStarAbility(int type)
	{
        
        // Blocks are gathered once, by tag, and each one must carry a Block component.
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("Block");
		//Freezes the enemy blocks to give the user criticial time to react to changing game mode
		if (type == Star.FREEZE_TIME)
		{
			// Freezing stops every block and raises the frozen flag together with its timer.
			freezeTimer = freezeTimeReset;
            foreach (GameObject g in blocks)
            {
                g.GetComponent<Block>().setActive(false);
            }
            frozen = true;
		}
		//This clears all enemy blocks on the screen when a user selects the area in nuke mode
		//Also helps user react to changing game modes
		if (type == Star.NUKE_MAP)
		{ 
			foreach (GameObject g in blocks)
			{
				g.GetComponent<Block>().die();
			}
		}
	}

	/**
	 * Used to determine whether the game world is running or not. Other functions update the world only if this function returns true
	 */
	public bool isRunning()
	{
		return running;
	}
    /**
     * Selects a spawnLocation to spawn a block
     */
	public GameObject getRandomSpawn()
	{
		GameObject spawnLoc = null;
        List<GameObject> emptySpawns = new List<GameObject>();
        //adds all spawners to list that aren't cooling down
        for (int i = 0; i < spawnLocations.Length; i++)
        {
            // Null entries are skipped, and every other location must carry a Spawner component.
            if (spawnLocations[i] != null && !spawnLocations[i].GetComponent<Spawner>().getOnCoolDown())
            {
                emptySpawns.Add(spawnLocations[i]);
            }
        }
        //if there is a space open
        if (emptySpawns.Count > 0)
        {
            // The integer Random.Range excludes its upper bound, so the index runs from 0 to Count
            // - 1.
            spawnLoc = emptySpawns[Random.Range(0, emptySpawns.Count)];
        }
        //return null if no spaces open, calling classes should be able to handle this
        return spawnLoc;
	}

	/**
	 * Use this method to decrement the player health and remove an heart icon on the screen
	 */
	public void hit()
	{
		lives.hit();
		if (lives.getHealth() <= 0)
		{
			running = false;
			GetComponent<ScoreScreen>().setVisible(true);
		}

	}

	/**
	 * Gets the game mode.
	 */
	public int getMode()
	{
		return mode;
	}
	
	/**
	 * Used to determine the players health
	 */
	public int getHealth()
	{
		return lives.getHealth();
	}

	/**
	 * Sets default behavior upon selection
	 * @param obj: Game Object Selected
	 */
	protected void defaultSelection(GameObject obj)
	{
		//Adds a life
		if (obj.tag == "Life" && obj.GetComponent<Block>().isDestructible())
		{
			addLife();
		}
		//Star ability
		if (obj.tag == "Star")
		{
			starAbility(obj.GetComponent<Star>().getType());
		}
		//This sets behavior for default enemy block death.
		if (obj.GetComponent<Block>() != null && obj.GetComponent<Block>().isDestructible())
		{
			obj.GetComponent<Block>().die();
		}
	}
	public abstract void outOfBounds(GameObject obj);
	public abstract void objectSelected(GameObject obj);

	public int getScore()
	{
		return score;
	}
}
