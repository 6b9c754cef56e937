/*
 * Shows the profile balloon once the character image has been held for more than 0.5 seconds, and
 * hides it and resets the timer on release. Update adds frame time only while the press flag is
 * set.
 */
using UnityEngine;

public class MenuMarshalingStageSelectCursor : MonoBehaviour {
	float pressTime = 0;
	bool isNekoPress = false;
	[SerializeField]
	GameObject profileBalloon;

	public void OnPressNekoImage() {
		this.isNekoPress = true;
	}
	public void OnReleaseNekoImage() {
		this.isNekoPress = false;
		pressTime = 0;
		profileBalloon.SetActive(false);
	}

	// Update is called once per frame
	public void Update () {
		if( this.isNekoPress ) { 
			this.pressTime += Time.deltaTime;
			if( pressTime > 0.5f ) {
				if(! profileBalloon.activeSelf ) {
					// 位置の調整
					Vector3 pos = profileBalloon.transform.localPosition;
					// The balloon's x offset is mirrored so that it opens on the opposite side of
					// world x 0 from the cursor: positive world x gives a negative local x.
					pos.x = Mathf.Abs( pos.x );
					if( this.transform.position.x > 0 ) {
						pos.x = -pos.x;
					}
					profileBalloon.transform.localPosition = pos;

					// セットアップ
					profileBalloon.SetActive( true );
					// The scale tween is rewound before playing, so each appearance pops in from
					// its start scale.
					TweenScale tween = profileBalloon.GetComponent<TweenScale>();
					tween.ResetToBeginning();
					tween.PlayForward();
				}
			}
		}
	}
}
