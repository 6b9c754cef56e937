// Stands in for NGUI's EventDelegate: a serializable "call this method on this behaviour" that buttons and
// tweens run (onClick, onFinished); Execute calls the named method on its target.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;

	public EventDelegate() { }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public MonoBehaviour target { get => mTarget; set => mTarget = value; }
	public string methodName { get => mMethodName; set => mMethodName = value; }

	/// <summary>Calls the delegate's method; false when there is nothing to call.</summary>
	public bool Execute()
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		if (!Engine.Invoke(mTarget, mMethodName, null, false))
			throw new MissingMethodException(mTarget.GetType().Name, mMethodName);
		return true;
	}

	/// <summary>Runs every delegate of the list in order.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) d?.Execute();
	}
}
