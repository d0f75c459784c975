/*
 * A slower cyan block driven by EscortMode rather than Spawn. Its Start does not call initialize,
 * so its speed and direction come only from setDirection. Touching a Block-tagged object destroys
 * both objects and reports a hit, and reaching the far edge reports survival.
 */
using UnityEngine;

public class EscortBlock : Block 
{
	public int minVelocity = 1;
	/// <summary>
	/// Random.Range(1, 3) gives a speed of 1 or 2.
	/// </summary>
	public int maxVelocity = 3;
	
	private GameObject[] escortSpawns;
	private EscortMode game;
	private bool death;
	private GameObject collided;

	void Start()
	{
		game = (EscortMode) FindObjectOfType(typeof(EscortMode));

		scaleObjectToSize(gameObject);
		GetComponent<SpriteRenderer>().color = Color.cyan;
	}

	public void setDirection(int dir)
	{
		velocity = Random.Range(minVelocity,maxVelocity);

		// Any other value leaves direction unchanged.
		if(dir == EscortMode.DIRECTION_LEFT)
			direction = LEFT;
		else if(dir == EscortMode.DIRECTION_RIGHT)
			direction = RIGHT;

		resetVelocity();
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.gameObject.tag == "Block"){
			// Death is deferred to Update and is handled only while the game is running.
			death = true;
			collided = collider.gameObject;
		}
		else if(direction == DOWN && collider.tag == "Bottom") outBounds = true;
		else if(direction == UP && collider.tag == "Top") outBounds = true;
		else if(direction == RIGHT && collider.tag == "Right") outBounds = true;
		else if(direction == LEFT && collider.tag == "Left") outBounds = true;
	}

	void Update () 
	{
		if(!gameObject.GetComponent<BoxCollider2D>().isTrigger)
			gameObject.GetComponent<BoxCollider2D>().isTrigger = true;

		// If the object was told to move
		if((active && game != null && game.isRunning()) || animate)
		{
			// The hit is reported first, then the other block explodes, then this one.
			if(death == true){
				game.hit();
				collided.gameObject.GetComponent<Block>().die();
				die();
				return;
			}
			// Velocity resets when it reaches into an explosion animation
			if(rigidbody2D.velocity.y == 0f) resetVelocity();
			
			if(outOfBounds()){
				game.survived();
				DestroyImmediate(gameObject);
			}
		}
		// Dont move the object, stationary
		else{
			rigidbody2D.velocity = new Vector2(0, 0);
		}
	}
}
