// Stands in for the native dialog plug-in's DialogManager (the OS's own yes/no dialog over the game). No OS
// dialog exists here: the dialog it is asked to show stays open, with its message, until the player's answer
// is given with Select (by the host or a test), which then goes to the game's callback.
using System;

public class DialogManager
{
	public static DialogManager Instance { get; } = new DialogManager();

	Action<bool> answer;
	int lastId;

	/// <summary>The message of the open dialog; null when none is open.</summary>
	public string OpenMessage { get; private set; }

	public bool IsNowOpen() => OpenMessage != null;

	public int ShowSelectDialog(string msg, Action<bool> del)
	{
		OpenMessage = msg;
		answer = del;
		return ++lastId;
	}

	/// <summary>The player taps yes (true) or no (false) on the open dialog.</summary>
	public void Select(bool result)
	{
		Action<bool> del = answer;
		OpenMessage = null;
		answer = null;
		del?.Invoke(result);
	}
}
