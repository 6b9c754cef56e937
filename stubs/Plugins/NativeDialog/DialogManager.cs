// Stands in for the native dialog plug-in's DialogManager (an OS yes/no dialog). The OS dialog is not
// rebuilt: a dialog asked for stays open with its message until the player's answer comes back the way
// the native side sends it, as the OnSubmit / OnCancel message carrying the dialog's id.
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogManager : MonoBehaviour
{
	static DialogManager instance;
	readonly Dictionary<int, Action<bool>> open = new Dictionary<int, Action<bool>>();
	int lastId;

	public static DialogManager Instance
	{
		get
		{
			if (instance == null)
			{
				var go = new GameObject("DialogManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<DialogManager>();
			}
			return instance;
		}
	}

	/// <summary>The message of each dialog still open, by id.</summary>
	public readonly Dictionary<int, string> Messages = new Dictionary<int, string>();

	public bool IsNowOpen() => open.Count > 0;

	/// <summary>Opens a yes/no dialog; its answer goes to the callback. Returns the dialog's id.</summary>
	public int ShowSelectDialog(string msg, Action<bool> del)
	{
		int id = ++lastId;
		open[id] = del;
		Messages[id] = msg;
		return id;
	}

	void OnSubmit(string idStr) => Answer(idStr, true);
	void OnCancel(string idStr) => Answer(idStr, false);

	void Answer(string idStr, bool result)
	{
		int id = int.Parse(idStr);
		if (!open.TryGetValue(id, out Action<bool> del)) return;
		open.Remove(id);
		Messages.Remove(id);
		del?.Invoke(result);
	}
}
