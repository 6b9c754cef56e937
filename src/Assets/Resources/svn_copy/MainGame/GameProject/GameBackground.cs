/*
 * Passes scroll start and stop on to every assigned background controller and random-object
 * controller, and starts scrolling from its own Start.
 */
using UnityEngine;

public class GameBackground : MonoBehaviour
{
	public GameBackgroundController[] Controllers;
	public GameBackgroundRandomObjectController[] RandomObjectControllers;

	public void ScrollStart()
	{
		foreach(var controller in Controllers)
		{
			controller.ScrollStart();
		}

		foreach(var controller in RandomObjectControllers)
		{
			controller.ScrollStart();
		}
	}

	public void ScrollStop()
	{
		foreach(var controller in Controllers)
		{
			controller.ScrollStop();
		}

		foreach(var controller in RandomObjectControllers)
		{
			controller.ScrollStop();
		}
	}

	void Start()
	{
		ScrollStart();
	}

	void Update()
	{
}
}
