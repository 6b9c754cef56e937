/*
 * While scrolling is on, moves each part vertically by Speed per second. A part that passes one
 * cell below the origin wraps back above the others, so the parts form an endless strip.
 */
using UnityEngine;

public class GameBackgroundController : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public GameObject[] Parts;
	public Vector2 CellSize;

	public float Speed;
	bool isScrolling;

	public void ScrollStart()
	{
		isScrolling = true;
	}

	public void ScrollStop()
	{
		isScrolling = false;
	}

	void ScrollParts()
	{
		float speed = Speed;
		Vector3 seed = new Vector3(0,speed * Time.deltaTime,0);

		foreach(var p in Parts)
		{	
			var scroll = p.transform.localPosition;
			scroll.y += seed.y;
			// Worked example: with 3 parts and CellSize.y 480, a part at y -481 jumps to 959, so
			// the loop spans 1440 units.
			if(scroll.y < -CellSize.y) scroll.y += CellSize.y * Parts.Length ;

			p.transform.localPosition = scroll;		
		}

	}

	void Start()
	{
	}

	void Update()
	{
		if(isScrolling)
		{
			ScrollParts();
		}
	}
}
