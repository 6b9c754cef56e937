/*
 * Provides static, lazily created audio control for two categories, BGM and SE, each backed by its
 * own TinyAudioContainer that holds controllers keyed by string id. On first use one container per
 * enum value is created, each with a primary controller that the PlayBGM, PlaySE, StopBGM and
 * StopSE shortcuts use. The Play, Play1Shot and Stop overloads that take an id look the controller
 * up in the category's container and do nothing when it is absent. Controller GameObjects are
 * parented under a root object that is found by name or created and kept across scene loads.
 */
using UnityEngine;
using System;

public class TinyAudio
{
	public enum Type
	{
		BGM,
		SE,
	}
	
	public const float defaultFadeTime = 1f;
	public const string id = "TinyAudio";
	public const string primarySEId = "SE";
	public const string primaryBGMId = "BGM";
	
	TinyAudioContainer[] containers;
	TinyAudioController primarySE;
	TinyAudioController primaryBGM;

	TinyAudio()
	{
		// The array length is the number of Type names (2 for BGM and SE), so indexing by
		// (int)type relies on the enum values running 0, 1, … in order.
		int length = Enum.GetNames(typeof(TinyAudio.Type)).Length;
		
		containers = new TinyAudioContainer[length];
		for(int i = 0; i < length; i++)
			containers[i] = new TinyAudioContainer();
		
		// AddController returns the existing controller when the id is already present, so the
		// primary ids are unique within their container.
		primaryBGM = containers[(int)Type.BGM].AddController(primaryBGMId);
		primaryBGM.transform.parent = root.transform;
		primarySE = containers[(int)Type.SE].AddController(primarySEId);
		primarySE.transform.parent = root.transform;
	}
	
	/// <summary>
	/// Created on first access to Instance, which every static member goes through; later calls
	/// reuse the same object.
	/// </summary>
	static TinyAudio sharedInstance = null;
	public static TinyAudio Instance
	{
		get{
			if( sharedInstance == null)
			{
				sharedInstance = new TinyAudio();
			}
			return sharedInstance;
		}
	}
	
	//
	//public static
	//
	
	public static float GetMasterVolume(Type type)
	{
		return Instance.containers[(int)type].masterVolume;
	}
	
	public static void SetMasterVolume(Type type, float newVolume)
	{
		Instance.containers[(int)type].masterVolume = newVolume;
	}
	
	public static void PlayBGM(AudioClip clip, bool loop = false, bool smooth = true)
	{
		// Passes null as the second clip; PlayBGMWithIntro passes the intro first and the main
		// clip second.
		Instance.primaryBGM.PlayClip(clip, null, loop, smooth);
	}

    public static void PlayBGMWithIntro(AudioClip intro, AudioClip clip,
                                        bool loop = false, bool smooth = true)
    {
        Instance.primaryBGM.PlayClip(intro, clip, loop, smooth);
    }

	public static void PlaySE(AudioClip clip)
	{
		Instance.primarySE.PlayClip1Shot(clip);	
	}
	
	public static void StopBGM(float fadeTime = defaultFadeTime)
	{
		Instance.primaryBGM.StopClip(fadeTime);
	}
	
	public static void StopSE(float fadeTime = defaultFadeTime)
	{
		Instance.primarySE.StopClip(fadeTime);
	}

	public static void Play(Type type, string id, AudioClip clip, bool loop = false, bool smooth = true)
	{
		// When no controller has this id in the category's container, nothing is played.
		TinyAudioController controller = Instance.containers[(int)type].FindControllerById(id);
		if(controller != null)
			controller.PlayClip(clip, loop);
	}

	public static void Play1Shot(Type type, string id, AudioClip clip)
	{
		TinyAudioController controller = Instance.containers[(int)type].FindControllerById(id);
		if(controller != null)
			controller.PlayClip1Shot(clip);
	}

	public static void Stop(Type type, string id, float fadeTime = defaultFadeTime)
	{
		TinyAudioController controller = Instance.containers[(int)type].FindControllerById(id);
		if(controller != null)
			controller.StopClip(fadeTime);
	}
	
	public static TinyAudioController GetController(Type type, string id)
	{
		return Instance.containers[(int)type].FindControllerById(id);
	}
	
	public static TinyAudioController AddController(Type type, string id)
	{
		// Creates a controller or returns the existing one with this id; either way it is
		// re-parented under root.
		TinyAudioController controller = Instance.containers[(int)type].AddController(id);
		controller.transform.parent = root.transform;
		return controller;
	}
	
	public static void Stop(Type type)
	{
		// The container stops each of its controllers with defaultFadeTime.
		Instance.containers[(int)type].Stop();
	}
	
	public static void StopAll()
	{
		foreach(TinyAudioContainer c in Instance.containers)
			c.Stop();
	}
	
	public static void Pause(Type type, bool pause)
	{
		Instance.containers[(int)type].Pause(pause);
	}
	
	public static void PauseAll(bool pause)
	{
		foreach(TinyAudioContainer c in Instance.containers)
			c.Pause(pause);
	}
	
	public static void SetEnable(Type type, bool flag)
	{
		// While disabled the container reports a master volume of 0 and notifies its controllers;
		// the stored volume is kept.
		Instance.containers[(int)type].enable = flag;
	}
	
	public static bool GetEnable(Type type)
	{
		return Instance.containers[(int)type].enable;
	}
	
	public static GameObject root
	{
		get
		{
			// GameObject.Find searches the scene on every access; when no object has the name, a
			// new one is created and marked DontDestroyOnLoad so it and its child controllers
			// survive scene changes.
			GameObject root = GameObject.Find(TinyAudio.id);
			if(root == null)
			{
				root = new GameObject();
				root.name = TinyAudio.id;
                UnityEngine.Object.DontDestroyOnLoad(root);
			}
			return root;
		}
	}

}
