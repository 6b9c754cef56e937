/*
 * Shows one of three word sprites, picked at random, then drifts it downward, grows it, fades it
 * out and destroys it. Awake sets it up and Update animates it on each unpaused frame.
 */
using UnityEngine;

/// <summary>
/// ボスが破壊されたメッセージ effect1
/// </summary>
public class GameBossDestoryMessage : MonoBehaviour {

    tk2dSprite objSpr;
	private float scaleRate;
	private Vector3 scale;

	private float alphaRate;
	private Color color;

	private void Awake() {
		// 親になるゲームオブジェクトをEnemyCharactersに変更
		transform.parent = GameMainController.GetInstance().GetEnemyTransform();
		Vector3 workScale = transform.localScale;
		// 左右反転が微妙なので対応
		if(workScale.x < 0.0f) {
			workScale.x = -1.0f * workScale.x;
		}
		transform.localScale = workScale;
		objSpr = GetComponent<tk2dSprite>();
		int setNo = UnityEngine.Random.Range(0,3);
		int num = 0;
		switch(setNo) {
		case 0:
			num = objSpr.GetSpriteIdByName("word_17_c");
			break;
		case 1:
			num = objSpr.GetSpriteIdByName("word_18_c");
			break;
		case 2:
			num = objSpr.GetSpriteIdByName("word_19_c");
			break;
		}
		objSpr.SetSprite(num);
		scaleRate = objSpr.scale.x;
		scale = objSpr.scale;

		// Starts at 1.5 and drops by 1 per second. The sprite keeps its alpha for 0.5 s, fades
		// over the next second and is destroyed at 1.5 s.
		alphaRate= 1.5f;
		color = objSpr.color;
		color.r=1.0f;
		color.g=1.0f;
		color.b=1.0f;
	}

	private void Update() {
		if(GameMainController.GetInstance().MainGamePause==true) return;
		Vector3 workPos = transform.localPosition;
		workPos.y -= 30.0f * Time.deltaTime/0.1f;
		scaleRate += Time.deltaTime * 0.5f;
		scale.x = scaleRate;
		scale.y = scaleRate;
		objSpr.scale = scale;
		alphaRate -= Time.deltaTime;
		if(alphaRate<1.0f) {
			color.a = alphaRate;
		}
		if(alphaRate<0.0f) {
			color.a = 0.0f;
		}
		objSpr.color = color;
		if(alphaRate<=0.0f) {
			Destroy(gameObject);
		}

	}
}
