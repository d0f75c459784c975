/*
 * A block that sizes itself, picks a random speed, and takes its direction from the screen edge it
 * starts beyond. It then moves along one axis until it touches the edge trigger on the far side,
 * reports to the Spawn, and is destroyed. It moves only while it is active and the Spawn is
 * running, or while animate is set; otherwise its velocity is zeroed each frame. Setters let
 * spawner code change speed, size and state, and speed changes are applied at once.
 */
using UnityEngine;

public class Block : MonoBehaviour 
{
	public GameObject explosionParticle;

	private Spawn spawn;
	public bool destructible = true;
	/// <summary>
	/// Direction codes. The direction field starts at 0, which equals LEFT, so a block never given
	/// a direction moves left.
	/// </summary>
	protected int RIGHT = 1;
	protected int DOWN = 2;
	protected int UP = 3;
	protected int LEFT = 0;
	public bool active = true;
	protected int velocity;
	/// <summary>
	/// Random.Range with ints excludes the max, so the default range 4 to 10 gives speeds 4 to 9.
	/// </summary>
	public int min_velocity = 4;
	public int max_velocity = 10;
	protected bool outBounds =  false;
	protected float size = 1.0f;
	protected bool animate = false;
	protected int direction;
	protected float increaseBox = 0.8f;
	protected bool resize = true;

	void Start()
	{
		initialize(true);

		// Should only be a field block
		if(tag == "Block") 
		{
			int selectColor = Random.Range(0,4);

			if(selectColor == 0) GetComponent<SpriteRenderer>().color = Color.green;
			if(selectColor == 1) GetComponent<SpriteRenderer>().color = Color.yellow;
			if(selectColor == 2) GetComponent<SpriteRenderer>().color = Color.red;
			if(selectColor == 3) GetComponent<SpriteRenderer>().color = Color.gray;
		}
	}

	protected void initialize(bool randomVeloc)
	{
		spawn = (Spawn)FindObjectOfType(typeof(Spawn));
		scaleObjectToSize(gameObject);

		if(randomVeloc){
			this.velocity = Random.Range(min_velocity, max_velocity);
		}

		// Going to the Left
		if(gameObject.transform.position.x >= Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height/2)).x) direction = LEFT;
		// Going to the Right
		else if(gameObject.transform.position.x <= Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height/2)).x) direction = RIGHT;
		// Moving Up
		else if(gameObject.transform.position.y <= Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, 0)).y) direction = UP;
		// Moving Down
		else if(gameObject.transform.position.y >= Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height)).y) direction = DOWN;

		// The edge tests check x before y, so a block past a corner moves horizontally; a block
		// inside all four edges matches none and keeps its previous direction.
		resetVelocity();
	}

	protected bool outOfBounds()
	{
		return outBounds;
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		// Only the edge the block is heading toward counts, so a block moving DOWN is not removed
		// by touching the Top edge.
		if(direction == DOWN && collider.tag == "Bottom") outBounds = true;
		else if(direction == UP && collider.tag == "Top") outBounds = true;
		else if(direction == RIGHT && collider.tag == "Right") outBounds = true;
		else if(direction == LEFT && collider.tag == "Left") outBounds = true;
	}

	// Blocks will spawn on every side
	protected void resetVelocity()
	{
		// Positive y is up, so DOWN with velocity 6 gives (0, -6) and LEFT gives (-6, 0).
		if(direction == DOWN ) rigidbody2D.velocity = new Vector2(0, -velocity);
		else if(direction == UP) rigidbody2D.velocity = new Vector2(0, velocity);
		else if(direction == RIGHT ) rigidbody2D.velocity = new Vector2(velocity, 0);
		else if(direction == LEFT ) rigidbody2D.velocity = new Vector2(-velocity, 0);
	}

	void Update()
	{
		move ();
	}

	/// <summary>
	/// Horizontal blocks always have a velocity.y of 0, so their velocity is reapplied every frame
	/// while they move; vertical blocks get it reapplied only after being stopped.
	/// </summary>
	protected void move()
	{
		// This is done to increase the collider a little bit when spawned
		// if it comes off too fast it wont register a collision
		if(resize){
			// Grows the collider once per re-arm, so a 1 by 1 collider becomes 1.8 by 1.8;
			// setResize and setSizeScale re-arm it.
			BoxCollider2D collider = gameObject.GetComponent<BoxCollider2D>();
			collider.size = collider.size + new Vector2(increaseBox, increaseBox);
			resize = false;
		}

		// If the object was told to move
		if((active && spawn != null && spawn.isRunning()) || animate)
		{
			// Velocity resets when it reaches into an explosion animation
			if(rigidbody2D.velocity.y == 0f) resetVelocity();
			
			if(outOfBounds()){ 
				// The Spawn is told before removal, and DestroyImmediate removes the block at once
				// so that later tag searches this frame do not find it.
				if(spawn != null) spawn.outOfBounds(gameObject);
				DestroyImmediate(gameObject);
		    }
		}
		// Dont move the object, stationary
		else{
			rigidbody2D.velocity = new Vector2(0, 0);
		}
	}

	// Explode for different colors
	public void die()
	{
		// The color is written onto the referenced explosion object before it is cloned, so the
		// clone starts with this block's color.
		explosionParticle.GetComponent<ParticleSystem>().startColor = GetComponent<SpriteRenderer>().color;
		Instantiate(explosionParticle, transform.position, Quaternion.identity);

		// Destroy this object
		Destroy(gameObject);
	}

	// Scale the object according to size
	protected void scaleObjectToSize(GameObject obj)
	{
		// With size 1 and sprite bounds of 2 by 0.5 at unit scale, the scale becomes (0.5, 2),
		// which fits the sprite into a 1 by 1 square.
		float scaleX = size / obj.transform.renderer.bounds.size.x;
		float scaleY = size / obj.transform.renderer.bounds.size.y;
		obj.transform.localScale = new Vector3(scaleX, scaleY);

		if(obj.GetComponent<BoxCollider2D>() != null) DestroyImmediate(obj.GetComponent<BoxCollider2D>());
		obj.AddComponent<BoxCollider2D>();
	}

	public void setBlockColor(Color color)
	{
		gameObject.GetComponent<SpriteRenderer>().color = color;
	}

	public bool isActive()
	{
		return active;
	}

	public bool isDestructible()
	{
		return destructible;
	}

	public void setResize(bool set)
	{
		this.resize = set;
	}

	public void setActive(bool set)
	{
		this.active = set;
	}

	public void setDestructible(bool set)
	{
		this.destructible = set;
	}

	public void setBlockMinVelocity(int veloc)
	{
		this.min_velocity = veloc;
	}

	public void setBlockMaxVelocity(int veloc)
	{
		this.max_velocity = veloc;
	}

	public void setBlockMaxMinVelocity(int velocMin, int velocMax)
	{
		this.min_velocity = velocMin;
		this.max_velocity = velocMax;
		// ReverseMode passes (v, v+1), and because the max is excluded this always yields exactly
		// v.
		this.velocity = Random.Range(this.min_velocity, this.max_velocity);

		resetVelocity();
	}

	public void setBlockVelocity(int veloc)
	{
		this.velocity = veloc;
		resetVelocity();
	}

	public void setSizeScale(float scale)
	{
		this.size = scale;
		resize = true;
	}

	public void setAnimate(bool set)
	{
		this.animate = set;
	}

	void OnTriggerEnter2D(Collider collider)
	{
		print("Collided");
	}
}
