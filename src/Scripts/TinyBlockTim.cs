/*
 * The player character in TinyTimMode. It is placed at a fixed screen height, steps left or right
 * toward a given point, and is clamped back inside the screen edges. Touching a Block destroys
 * that block and hurts Tim, and touching anything else is passed to the game as a selection. The
 * animator's moving and hit flags are set by the move and hurt calls and cleared in every Update.
 */
using UnityEngine;

public class TinyBlockTim : MonoBehaviour 
{
	private Animator anim;

	public GameObject deathParticles;

	public float moveSpeed = 0.5f;

	private float size = 2;
	private string moving = "moving";
	private string hit = "hit";
	private string direction = "direction";
	private int LEFT = -1;
	private int RIGHT = 1;
	private int yPos = 75;
	private TinyTimMode game;
	private bool resize = true;

	// Use this for initialization
	void Start () 
	{
		anim = GetComponent<Animator>();
		scaleObjectToSize(gameObject);
		gameObject.GetComponent<BoxCollider2D>().isTrigger = true;
		yPos = MainMenu.getFontResolution(yPos, MainMenu.defaultResH);

		Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width/2, yPos));
		// z is reset so the sprite sits on the 2D plane rather than at the camera's depth.
		pos.z = 0;
		gameObject.transform.position = pos;

		game = (TinyTimMode) FindObjectOfType(typeof(TinyTimMode));
	}

	void Update()
	{
		// This is done to decrease the collider a little bit when spawned
		if(resize){
			// Halves the collider once, so a 2 by 2 box becomes 1 by 1 and Tim must overlap more
			// before contact registers.
			Vector3 vec = GetComponent<BoxCollider2D>().size;
			vec.x = vec.x * 0.5f;
			vec.y = vec.y * 0.5f;

			GetComponent<BoxCollider2D>().size = vec;
			resize = false;
		}

		GetComponent<BoxCollider2D>().isTrigger = true;
		anim.SetBool(moving, false);
		anim.SetBool(hit, false);
	}

	public void moveLeft()
	{
		anim.SetBool(moving, true);
		anim.SetInteger(direction, LEFT);
		transform.Translate(Vector3.left * moveSpeed);

		// Past the left screen edge, Tim is snapped back to 10 pixels inside it, keeping his
		// height and depth.
		if(transform.position.x  < Camera.main.ScreenToWorldPoint(new Vector3(0,0,0)).x)
		{	
			Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(10,0,0));
			pos.y = transform.position.y;
			pos.z = transform.position.z;

			transform.position = pos;
		}
	}	

	public void moveRight()
	{
		anim.SetBool(moving, true);
		anim.SetInteger(direction, RIGHT);

		transform.Translate(Vector3.right * moveSpeed);

		if(transform.position.x  > Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0)).x)
		{	
			Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width-10,0,0));
			pos.y = transform.position.y;
			pos.z = transform.position.z;

			transform.position = pos;
		}
	}

	public void hurt()
	{
		anim.SetBool(hit, true);

		// Health is checked before game.hit, so a value of 1 means this hit is fatal. Destroy
		// takes effect at the end of the frame, so game.hit still runs.
		if(game.getHealth() == 1){
			Instantiate(deathParticles, transform.position, Quaternion.identity);
			Destroy(gameObject);
		}
		game.hit();
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.tag == "Block")
		{
			// Tim will destory the block he touches
			collider.gameObject.GetComponent<Block>().die();
			hurt();
		}
		else
		{
			game.objectSelected(collider.gameObject);
		}
	}

	public void move(Vector3 vec)
	{
		// An equal x counts as a move to the right.
		if(vec.x >= transform.position.x){
			moveRight();
		}
		else{
			moveLeft();
		}
	}

	// Scale the object according to size
	protected void scaleObjectToSize(GameObject obj)
	{
		float scaleX = size / obj.transform.renderer.bounds.size.x;
		float scaleY = size / obj.transform.renderer.bounds.size.y;
		obj.transform.localScale = new Vector3(scaleX, scaleY);
		
		if(obj.GetComponent<BoxCollider2D>() != null) DestroyImmediate(obj.GetComponent<BoxCollider2D>());
		obj.AddComponent<BoxCollider2D>();
	}
}
