/*
 * Plays a staged entrance animation. Initialize snaps four layers and the background scale to
 * their tween start values and hides the tap prompt. Play starts DoPlay, which starts each tween
 * in turn at fixed delays. Stop ends the coroutine and the pattern animation, rewinds the bounce
 * tween and hides the prompt.
 */
using UnityEngine;
using System.Collections;

public class MenuMarshalingStep2RiseSunshine : MonoBehaviour {
	[SerializeField]
	GameObject Front;
	[SerializeField]
	GameObject Center;
	[SerializeField]
	GameObject Back;
	[SerializeField]
	GameObject Last;
	[SerializeField]
	TweenScale SunshineBackgroundScaleTweener;
	[SerializeField]
	TweenPosition SallyBoundPositionTweener;
	[SerializeField]
	GameObject TapRequire;
	[SerializeField]
	TweenPosition SettingRootPositionTweener;

	void PositionInitialize( GameObject go ) {
		TweenPosition tween = go.GetComponent< TweenPosition >();
		tween.ResetToBeginning();
		// Rewinding the tween does not move the object by itself, so the position is set to the
		// start value at once.
		go.transform.localPosition = tween.from;
	}

	public void Initialize() {
		TapRequire.SetActive( false );
		PositionInitialize( Front );
		PositionInitialize( Center );
		PositionInitialize( Back );
		PositionInitialize( Last );
		SunshineBackgroundScaleTweener.gameObject.transform.localScale = SunshineBackgroundScaleTweener.from;
	}

	void StartTween( GameObject go ) {
		TweenPosition tween = go.GetComponent< TweenPosition >();
		tween.ResetToBeginning();
		tween.PlayForward();
	}
	/// <summary>
	/// Timeline in seconds: Front at 0, Center at 0.3, Back and the background scale at 0.6, Last
	/// at 1.1, then the bounce, tap prompt and pattern animation at 1.6, and the settings slide at
	/// 2.1.
	/// </summary>
	IEnumerator DoPlay() {
		SallyBoundPositionTweener.ResetToBeginning();
		TapRequire.SetActive( false );
		StartTween( Front );
		yield return new WaitForSeconds( 0.3f );
		StartTween( Center );
		yield return new WaitForSeconds( 0.3f );
		StartTween( Back );

		SunshineBackgroundScaleTweener.ResetToBeginning();
		SunshineBackgroundScaleTweener.PlayForward();
		yield return new WaitForSeconds( 0.5f );
		StartTween( Last );
		yield return new WaitForSeconds( 0.5f );
		SallyBoundPositionTweener.PlayForward();
		TapRequire.SetActive( true );
		MenuPatternAnimation pattern_animation = Last.GetComponentInChildren< MenuPatternAnimation >();
		pattern_animation.Play();
		
		yield return new WaitForSeconds( 0.5f );
		SettingRootPositionTweener.ResetToBeginning();
		SettingRootPositionTweener.PlayForward();
	}

	public void Play() {
		// Started by name so that Stop can end it with StopCoroutine("DoPlay").
		StartCoroutine( "DoPlay");
	}

	public void Stop() {
		StopCoroutine( "DoPlay" );
		MenuPatternAnimation pattern_animation = Last.GetComponentInChildren< MenuPatternAnimation >();
		pattern_animation.Stop();
		// The layer position tweens are not rewound here; Initialize does that before the next
		// Play.
		SallyBoundPositionTweener.ResetToBeginning();
		TapRequire.SetActive( false );
	}
}
