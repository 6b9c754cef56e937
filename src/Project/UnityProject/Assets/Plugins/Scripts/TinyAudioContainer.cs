/*
 * Holds the controllers of one audio category together with a master volume and an enable flag
 * that apply to all of them. Changing either setting calls OnChangeMasterVolume on every
 * controller so they can refresh. Controllers are created on demand with unique ids and are found
 * by a linear search.
 */
using System.Collections.Generic;
using UnityEngine;

public class TinyAudioContainer
{
	float masterVolume_;
	bool enable_;
	List<TinyAudioController> items;
	
	public TinyAudioContainer ()
	{
		masterVolume_ = 1f;
		enable_ = true;
		items = new List<TinyAudioController>();
	}
	
	public float masterVolume
	{
		// Reports 0 while disabled but keeps the stored value: set 0.8, disable, and the getter
		// gives 0; enable again and it gives 0.8.
		get { return enable ? masterVolume_ : 0f; }
		set
		{
			// Clamped to 0–1, so 1.5 is stored as 1 and -0.2 as 0.
			masterVolume_ = Mathf.Clamp01(value);
			ChangeMasterVolume();
		}
	}
	
	public bool enable
	{
		get { return enable_; }
		set
		{
			enable_ = value;
			ChangeMasterVolume();
		}
	}
	
	public TinyAudioController AddController(string id)
	{
		// Ids are unique per container: an existing id returns its controller and creates no new
		// GameObject.
		TinyAudioController controller = FindControllerById(id);
		if(controller == null)
		{
			GameObject obj = new GameObject();
			controller = obj.AddComponent<TinyAudioController>();
			controller.Initialize(this, id);
			items.Add(controller);
		}
		
		return controller;
	}
	
	/// <summary>
	/// Removes the controller only when this container owns it.
	/// </summary>
	public void RemoveController(TinyAudioController controller)
	{
		// "delete controller" in Editor calls this function.
		if(controller.owner == this)
			items.Remove(controller);
	}
	
	public void Stop()
	{
		foreach(TinyAudioController c in items)
			c.StopClip(TinyAudio.defaultFadeTime);
	}
	
	public void Pause(bool pause)
	{
		foreach(TinyAudioController c in items)
			c.PauseClip(pause);
	}
	
	/// <summary>
	/// Returns the first controller with a matching id, or null.
	/// </summary>
	public TinyAudioController FindControllerById(string id)
	{
		foreach(TinyAudioController controller in items)
			if(controller.id == id)
				return controller;
		return null;
	}
	
	//
	//private
	//
	
	void ChangeMasterVolume()
	{
		foreach(TinyAudioController controller in items)
			controller.OnChangeMasterVolume();
	}
}
