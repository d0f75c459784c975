/*
 * A Block variant that calls initialize(true) and then just moves every frame.
 */
using UnityEngine;

public class DistractionBlock : Block 
{
	void Start()
	{
		initialize(true);
	}
	
	void Update () 
	{
		move ();
	}
}
