/*
 * Relays scroll start and stop to whatever has subscribed to its two events. Start adds empty
 * handlers, so that after Start has run neither event is a null delegate when invoked.
 */
using UnityEngine;
using System;

public class GameBackgroundRandomObjectController : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}
	
	public GameObject[] Objects;
	public GameBackgroundRandomObjectSetting Setting;
	bool isScrolling;
	public event Action OnScrollStart;
	public event Action OnScrollStop;

	public void ScrollStart()
	{
		OnScrollStart ();
	}
	
	public void ScrollStop()
	{
		OnScrollStop ();
	}

	void Start()
	{
		OnScrollStart += () => {return;};
		OnScrollStop += () => {return;};
	}
}
