// Stands in for 2D Toolkit's sprite animation (tk2dSpriteAnimator, tk2dSpriteAnimation, tk2dSpriteAnimationClip):
// an animator plays a clip of its library at the clip's frames per second; a clip that plays once ends after
// its frames, stops and calls back (AnimationCompleted); a looping clip plays until stopped. The art of the
// frames is not here: a clip is its name, frame count, fps and wrap mode. An animator whose library the scene
// did not set reads the game's clips from the data file tk2d/SpriteAnimation.
using System;
using UnityEngine;

public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once, Single }

	public string name;
	public float fps = 30f;
	public int frameCount = 1;
	public WrapMode wrapMode = WrapMode.Loop;
}

/// <summary>A library of clips (an asset of the project).</summary>
public class tk2dSpriteAnimation : ScriptableObject
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public tk2dSpriteAnimationClip GetClipByName(string name) => Array.Find(clips, c => c.name == name);
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	const string GameClipsPath = "tk2d/SpriteAnimation";

	[SerializeField] tk2dSpriteAnimation library;

	tk2dSpriteAnimationClip currentClip;
	float clipTime;     // in frames
	int currentFrame;
	bool playing;

	/// <summary>Called when a clip that plays once has shown its last frame.</summary>
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	public tk2dSpriteAnimation Library
	{
		get { return library != null ? library : Resources.Load<tk2dSpriteAnimation>(GameClipsPath); }
		set { library = value; }
	}

	public bool Playing => playing;

	public bool Paused { get; set; }

	public bool IsPlaying(string name) => playing && currentClip != null && currentClip.name == name;

	/// <summary>Plays the current clip again from its start.</summary>
	public void Play()
	{
		if (currentClip != null) Play(currentClip);
	}

	public void Play(string name)
	{
		tk2dSpriteAnimationClip clip = Library.GetClipByName(name);
		if (clip == null)
		{
			Debug.LogError("Unable to find clip named '" + name + "' in library");
			return;
		}
		Play(clip);
	}

	void Play(tk2dSpriteAnimationClip clip)
	{
		currentClip = clip;
		clipTime = 0f;
		currentFrame = 0;
		playing = clip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Single && clip.frameCount > 0;
	}

	public void Stop()
	{
		playing = false;
	}

	public void StopAndResetFrame()
	{
		clipTime = 0f;
		currentFrame = 0;
		Stop();
	}

	void Update()
	{
		if (!playing || Paused) return;
		clipTime += Time.deltaTime * currentClip.fps;
		if (currentClip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && clipTime >= currentClip.frameCount)
		{
			currentFrame = currentClip.frameCount - 1;
			playing = false;
			AnimationCompleted?.Invoke(this, currentClip);
			return;
		}
		currentFrame = (int)clipTime % currentClip.frameCount;
	}
}
