// Stands in for NGUI's UIButton: a tap (the OnClick message NGUI's UICamera sends to the collider tapped)
// runs the button's onClick delegates, with UIButton.current naming the button while they run. A button
// whose collider is off takes no taps.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	/// <summary>The button whose onClick delegates are running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (current != null || !enabled || (collider != null && !collider.enabled)) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}
