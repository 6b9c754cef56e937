/*
 * Runs two fade sequences as a per-frame state machine. Call_Fade_SceneIn or Call_Fade_SceneOut
 * sets a flag and sets mControlMode to 1, and Update then advances one step each frame, or when a
 * fade finishes. Scene-in fades to black, shows the star background, restarts the smoke effects,
 * clones the player formation, fades back, grows the clone into place and pops up the end caption.
 * Scene-out fades to black, destroys the clone and hides both backgrounds. Both sequences share
 * mControlMode, color and mEffectTime, so each call refuses to start while the other is running.
 */
using System;
using UnityEngine;
public class GameBackGroundStageLevelClear : MonoBehaviour
{
	private const float MOVE_CHARACTER_TIME = 2;
	private const float SCALE_ENDTELOP_TIME = 1;
	
	[SerializeField]
	GameObject endTelopObj;
	
	tk2dSprite fadeBg;
	tk2dSprite baseBg;

	bool isFadeOut;
	bool isFadeIn;
	bool isSceneIn;
	bool isSceneOut;
	/// <summary>
	/// 0 means idle. From 1 upward it is the current step of whichever sequence is active.
	/// </summary>
	byte mControlMode;
	
	/// <summary>
	/// Working copy of the overlay color. FadeOut and FadeIn move its alpha by Time.deltaTime per
	/// frame, so a full fade takes about one second.
	/// </summary>
	Color color = Color.black;
	
	GameObject plObj;
	
	Vector3 tagPos;
	Vector3 stPos;

	float mEffectTime;
	
	void Start()
	{
		fadeBg = this.transform.Find("bg_fade").GetComponent<tk2dSprite>();
		baseBg = this.transform.Find("bg_base").GetComponent<tk2dSprite>();
	}

	void Update()
	{
		SceneOutFade();
		SceneInFade();
	}

	void SceneInFade()
	{
		if(!isSceneIn){ return; }
		switch(mControlMode)
		{
			case 1:
				//黒背景
				SetFadeOut();
				mControlMode++;
				break;
				
			case 2:
				// Stays in this step until FadeOut clears isFadeOut on reaching alpha 1.
				FadeOut();
				if(!isFadeOut){
					mControlMode++;
				}
				break;
				
			case 3:
				//星空背景
				this.baseBg.gameObject.SetActive(true);
				GameBackGroundStageLevelSmokeEffect[] allObj = this.GetComponentsInChildren<GameBackGroundStageLevelSmokeEffect>();
				foreach( var one in allObj)
				{
					// Puts each smoke puff back at its base position with its initial wait, so
					// they replay from the start.
					one.Init();
				}

				//宇宙船出現
				CreatePlayerCharacter();
				
				SetFadeIn();	
				mControlMode++;
				break;
				
			case 4:
				FadeIn();
				if(!isFadeIn){
					mControlMode++;
				}
				break;
				
			case 5:
				mControlMode++;
			//宇宙船着陸演出開始
			GameAudioController.GetInstance().PlaySE(GameAudioController.SE.GOTO_UFO);
				break;
				
			case 6:
				OnMovePlayerCharacter();
				break;
				
			case 7:
				OnPlayEndTelop();
				break;
		}
	}
	void OnMovePlayerCharacter()
	{
		mEffectTime += Time.deltaTime;
		
		// Worked example: after 1 s of 2, time = 0.5 and t = sin(45°) ≈ 0.707, so the clone is
		// about 70.7% of the way from stPos to tagPos and at scale 0.707. The clamp pins t to 1 on
		// the final frame.
		float time = mEffectTime / MOVE_CHARACTER_TIME;
		if(time > 1){ time = 1; }
		
		float cos = time * 90;
		
		float t = Mathf.Sin(cos* Mathf.PI /180);
		
		Vector3 tagSpace = stPos + (tagPos - stPos) * t;
		
		Vector3 tagScale = new Vector3(t,t,1);
		
		plObj.transform.localScale = tagScale;
		plObj.transform.localPosition = tagSpace;
		
		if(mEffectTime >= MOVE_CHARACTER_TIME)
		{
			GameAudioController.GetInstance().PlaySE(GameAudioController.SE.VOICE_5);
			
			mEffectTime = 0;
			mControlMode++;
		}
	}

	void OnPlayEndTelop()
	{
		mEffectTime+= Time.deltaTime;
		
		float time = mEffectTime / SCALE_ENDTELOP_TIME;
		
		// The sine over 0..180 degrees, times 1.2, peaks at 1.2 at 0.5 s. Once past the halfway
		// point and back at or below 1, the scale snaps to 1 and the step ends, which gives an
		// overshoot-and-settle pop.
		float cos = time * 90 * 2;
		
		float t = (Mathf.Sin(cos* Mathf.PI /180) * 1.2f);

		if(mEffectTime > SCALE_ENDTELOP_TIME / 2 && t <= 1)
		{
			t = 1;
			mEffectTime = SCALE_ENDTELOP_TIME;
		}
		
		Vector3 tagScale = new Vector3(t,t,1);
		
		endTelopObj.transform.localScale = tagScale;
		
		if(mEffectTime >= SCALE_ENDTELOP_TIME)
		{
			mEffectTime = 0;
			// Returning to 0 and clearing isSceneIn leaves the object idle, and Call_Fade_SceneOut
			// is accepted again.
			mControlMode = 0;
			isSceneIn = false;
		}
	}
	
	void SceneOutFade()
	{
		if(!isSceneOut){ return; }
		switch(mControlMode)
		{
			case 1:
				//黒背景
				SetFadeOut();
				mControlMode++;
				break;
				
			case 2:
				FadeOut();
				if(!isFadeOut){
					mControlMode++;
				}
				break;
				
			case 3:
				//宇宙船削除
				DestoryPlayerCharacter();
				//星空背景
				this.baseBg.gameObject.SetActive(false);
				SetFadeIn();	
				mControlMode++;
				break;
				
			case 4:
				FadeIn();
				if(!isFadeIn){
					mControlMode++;
				}
				break;
			case 5:
				//星空背景
				this.baseBg.gameObject.SetActive(false);
				this.fadeBg.gameObject.SetActive(false);
				mControlMode = 0;
				isSceneOut = false;
				break;
		}
	}
	void FadeOut()
	{
		if(!isFadeOut){ return; }
		float a = color.a;
		a+= Time.deltaTime;
		if(a >= 1){
			a = 1;
			isFadeOut = false;
		}
		color.a = a;
		fadeBg.color = color;
	}
	void FadeIn()
	{
		if(!isFadeIn){ return; }
		float a = color.a;
		a-= Time.deltaTime;
		if(a <= 0){
			a = 0;
			isFadeIn = false;
		}
		color.a = a;
		fadeBg.color = color;
	}
	
	void SetFadeOut()
	{
		// Ignored while a fade-in is still running, as SetFadeIn is during a fade-out. Reloading
		// color from the sprite makes the fade continue from the overlay's current alpha.
		if(isFadeIn){return;}
		isFadeOut = true;
		color = fadeBg.color;
	}
	void SetFadeIn()
	{
		if(isFadeOut){return;}
		isFadeIn = true;
		color = fadeBg.color;
	}
	
	public void Call_Fade_SceneIn()
	{
		// Does nothing during a scene-out. Otherwise it starts from a fully transparent overlay at
		// step 1.
		if(isSceneOut){return;}
		isSceneIn = true;
		this.baseBg.gameObject.SetActive(false);
		fadeBg.gameObject.SetActive(true);
		fadeBg.color = Color.clear;
		baseBg.color = Color.white;
		mControlMode = 1;
	}
	
	public bool Call_Fade_SceneOut()
	{
		// Returns false without starting if a scene-in is running, so the caller can tell whether
		// the sequence began.
		if(isSceneIn){ return false; }
		isSceneOut = true;
		fadeBg.color = Color.clear;
		baseBg.color = Color.green;
		mControlMode = 1;
		return true;
	}
	
	//UFO用プレイヤーキャラクター作成
	void CreatePlayerCharacter()
	{
		float tagX = 0;
		
		//隊長機を探す
		GameObject gameObj = GameMainController.GetInstance().player.gameObject;
		
		GamePlayerCharaBase[] objs = gameObj.GetComponentsInChildren<GamePlayerCharaBase>();
		foreach( var g in objs)
		{
			// If no member is the leader, tagX stays 0 and the formation is not shifted.
			if(g.isLeader)
			{
				tagX = g.transform.localPosition.x;
				break;
			}
		}
		
		//隊長機をセンターにフォーメーション調整
		foreach( var g in objs)
		{
			// This shifts the members of the live player object, not only the clone made below, so
			// the leader sits at local x 0.
			Vector3 pos = g.transform.localPosition;
			pos.x = pos.x - tagX;
			g.transform.localPosition = pos;
		}
		
		//プレイヤーオブジェクトをクローン
		plObj = UnityEngine.Object.Instantiate(gameObj) as GameObject;
		
		plObj.transform.parent = this.transform;

		
		//配置を計算
		Vector3 scroll = plObj.transform.localPosition;
		scroll.x = 0;
		scroll.y = 150;
		scroll.z = 5;
		
		tagPos = scroll;
		
		// The clone starts 125 units right of and 450 below the target (0,150,5) at scale 0, so it
		// grows while it travels.
		stPos = tagPos;
		stPos.x = stPos.x+125;
		stPos.y = stPos.y -450;
		
		plObj.transform.localPosition = stPos;
		
		plObj.transform.localScale = new Vector3(0F,0F,1);
	}
	
	void DestoryPlayerCharacter()
	{
		GameObject.Destroy(plObj);
	}
}
