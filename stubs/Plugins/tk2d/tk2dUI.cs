// Stands in for 2D Toolkit's UI parts the game calls: tk2dUITime (the UI's clock, which runs while the game
// is paused with Time.timeScale 0) and tk2dUIToggleButtonGroup (one selected button of a group; a change of
// the selection is reported through OnChange).
using System;
using UnityEngine;

public static class tk2dUITime
{
	/// <summary>The frame's time, not scaled by Time.timeScale.</summary>
	public static float deltaTime => Time.unscaledDeltaTime;
}

public class tk2dUIToggleButtonGroup : MonoBehaviour
{
	[SerializeField] int selectedIndex;

	public event Action<tk2dUIToggleButtonGroup> OnChange;

	/// <summary>The selected button; selecting another one (a tap on it) reports the change.</summary>
	public int SelectedIndex
	{
		get { return selectedIndex; }
		set
		{
			if (selectedIndex == value) return;
			selectedIndex = value;
			OnChange?.Invoke(this);
		}
	}
}
