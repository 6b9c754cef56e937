using UnityEngine;

public class TinyAudioController : MonoBehaviour
{
	public string id { get; private set; }
	public TinyAudioContainer owner { get; private set; }

	AudioSource source;
	float volume_ = 1f;
	float fade = 1f;
	float fadeTime = 0f;
	bool paused = false;

	// the clip that follows the playing one (the main part after an intro)
	AudioClip nextClip;
	bool nextLoop;

	// the clip that starts once the playing one has faded out
	bool pending = false;
	AudioClip pendingClip;
	AudioClip pendingNext;
	bool pendingLoop;

	public float volume
	{
		get { return volume_; }
		set
		{
			volume_ = Mathf.Clamp01(value);
			ApplyVolume();
		}
	}

	public void Initialize(TinyAudioContainer owner, string id)
	{
		this.owner = owner;
		this.id = id;
		gameObject.name = id;
		source = gameObject.AddComponent<AudioSource>();
		source.playOnAwake = false;
		ApplyVolume();
	}

	public void PlayClip(AudioClip clip, bool loop)
	{
		PlayClip(clip, null, loop, false);
	}

	/// <summary>
	/// Plays clip, then next (if given); loop applies to the last of them.
	/// smooth: a playing clip fades out first.
	/// </summary>
	public void PlayClip(AudioClip clip, AudioClip next, bool loop, bool smooth)
	{
		paused = false;
		if(smooth && source.isPlaying)
		{
			pending = true;
			pendingClip = clip;
			pendingNext = next;
			pendingLoop = loop;
			fadeTime = TinyAudio.defaultFadeTime;
			return;
		}
		Begin(clip, next, loop);
	}

	public void PlayClip1Shot(AudioClip clip)
	{
		source.PlayOneShot(clip);
	}

	public void PauseClip(bool pause)
	{
		paused = pause;
		if(pause)
			source.Pause();
		else
			source.UnPause();
	}

	public void StopClip(float fadeTime)
	{
		pending = false;
		nextClip = null;
		if(fadeTime <= 0f || !source.isPlaying)
		{
			source.Stop();
			EndFade();
			return;
		}
		this.fadeTime = fadeTime;
	}

	public void OnChangeMasterVolume()
	{
		ApplyVolume();
	}

	//
	//private
	//

	void Begin(AudioClip clip, AudioClip next, bool loop)
	{
		pending = false;
		EndFade();
		source.clip = clip;
		source.loop = (next == null) && loop;
		nextClip = next;
		nextLoop = loop;
		source.Play();
	}

	void EndFade()
	{
		fadeTime = 0f;
		fade = 1f;
		ApplyVolume();
	}

	void Update()
	{
		if(paused)
			return;

		if(fadeTime > 0f)
		{
			fade -= Time.deltaTime / fadeTime;
			if(fade > 0f)
			{
				ApplyVolume();
				return;
			}
			source.Stop();
			if(pending)
				Begin(pendingClip, pendingNext, pendingLoop);
			else
				EndFade();
			return;
		}

		if(nextClip != null && !source.isPlaying)
		{
			source.clip = nextClip;
			source.loop = nextLoop;
			nextClip = null;
			source.Play();
		}
	}

	void ApplyVolume()
	{
		if(owner != null)
			source.volume = volume_ * owner.masterVolume * fade;
	}
}
