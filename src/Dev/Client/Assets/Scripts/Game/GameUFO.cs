/*
 * Runs a UFO enemy that carries a player character: on spawn it picks a character id and hangs
 * that character beneath itself with collisions off. When the UFO dies, OnDie hides it, starts a
 * cut-in and sets isCharaGet. From then on, OnUpdate drops the spinning character together with
 * the ItemCharaGetDummy pickup. Touching the dummy calls OnCharaGetDummyHit, which hands the
 * character to the player's party and destroys the UFO; if the character reaches y -80 first, both
 * are destroyed instead. Without a kill, an active player event sends the UFO off screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameUFO : GameEnemyBase
{
	public GameItem_CharaGetDummy ItemCharaGetDummy;

	protected const float PARTYIN_MOVESPEED = 43f;
	protected const float PARTYIN_DIST = 64f;
	protected const float CHARA_ROT_SPEED = 640f;
	
	protected int charaId;
	protected GameObject chara;
	
	protected float moveCounter;
	protected bool isCharaGet;
	protected float angleZ;
	
	protected override void OnInit()
	{
		mEnemyType = GameEnemyBase.EnemyType.UFO;
		
		charaId = 0;
		
		// zチルトしているので通常配置ならy=0位置
		currentPos.z = -15f;
		
		List<int> ufoCharaIDList = GameMainController.GetInstance().player.ufoCharaIDList;
		// はぐれUFOのとき
		int objRand = UnityEngine.Random.Range(0, 100);
		// objRand runs from 0 to 99, so a rate of 10 picks id 24 on 11 rolls in 100; a positive
		// skill fever pop rate replaces the constant.
		int harenguUFORate = ConstData.GetIntNum(ConstData.INT_NUM.PLAYER_CHARA_FEVER_UFO_RATE);
		if(GameMainController.GetInstance().player.GetSkillFeverPopRate() > 0){
			harenguUFORate = GameMainController.GetInstance().player.GetSkillFeverPopRate();
		}
		if(objRand <= harenguUFORate){
			charaId = 24;
		}
		// idリストから抽選
		else{
			// ufoCharaIDList must not be empty; the int form of Random.Range excludes its upper
			// bound, so every index it returns is valid.
			int charaIdIndex = Random.Range(0, ufoCharaIDList.Count);
			charaId = ufoCharaIDList[charaIdIndex];
		}
		
		chara = GamePlayerCharaBase.LoadPlayerChara(charaId);
		// Hung 50 above the UFO and 1 deeper in z, and parented so it moves with the UFO.
		chara.transform.position = new Vector3(this.transform.position.x, this.transform.position.y+50, this.transform.position.z+1);
		chara.transform.parent = this.transform;
		chara.GetComponent<Collider>().enabled = false;
		
		isCharaGet = false;
		// The fall's spin starts from the UFO's own tilt.
		angleZ = this.transform.localEulerAngles.z;
		
		ItemCharaGetDummy.gameObject.SetActive(false);
	}
	
	public void OnCharaGetDummyHit()
	{
		// 救出ボーナス
		GameBonusScoreController.Instance().AddSet_Bonus_CatRescue();
		
		// メインコントローラ
		GameMainController sMainController = GameMainController.GetInstance();
		
		chara.transform.rotation = Quaternion.Euler(0, 0, 0);
		chara.GetComponent<Collider>().enabled = true;
		chara.transform.localPosition = Vector3.zero;
		
		bool sIsAddScore = false;
		bool sIsOnlySurvive = false;
		
		// 新規に追加したバトルキャラ
		int oldSupportCharaNo = sMainController.player.GetMostOldSupportCharaNo();
		GamePlayerCharaBase battleSupportChara = sMainController.player.AddSupportGameObject(chara).GetComponent<GamePlayerCharaBase>();
		// The count already includes the newcomer, so this branch means the party is at or over
		// its limit.
		if( sMainController.player.charaCount >= ConstData.GetIntNum(ConstData.INT_NUM.PLAYER_CHARA_MAX) ){
			// フィーバーキャラで、かつまだフィーバー中でないとき、追加スコアでなくフィーバー状態になる
			if( chara.GetComponent<GamePlayerCharaBase>().isFever ){
				if(! sMainController.player.isFever){
					sMainController.player.FeverStart();
					// Fever is the reward here, so the newcomer is removed again below instead of
					// replacing anyone.
					sIsOnlySurvive = true;
				}
				// または、フィーバー状態になっているとき、通常のキャラをもらって追加分生存
				else{
					sMainController.player.AddScore(ConstData.GetIntNum(ConstData.INT_NUM.PLAYER_PARTYIN_MAX_ADDSCORE), false);
				}
			}
			// 通常の猫をもらったとき、追加スコア
			else{
				sMainController.player.AddScore(ConstData.GetIntNum(ConstData.INT_NUM.PLAYER_PARTYIN_MAX_ADDSCORE), false);
			}
			
			sIsAddScore = true;
		}
		
		// キャラは先頭か末尾にセット
		Vector3 leaderNextLocalPos = (Vector3)sMainController.player.leaderPlayerChara.nextLocalPos;
		battleSupportChara.currentPos.x = leaderNextLocalPos.x;
		battleSupportChara.currentPos.y = leaderNextLocalPos.y;
		battleSupportChara.ResetNextPos();
		
		if( sIsAddScore ){
			if(sIsOnlySurvive){
				sMainController.player.RemoveSupportChara(battleSupportChara.charaNo);
				sMainController.player.UpdateAllPlayerCharaPos();
			}
			// フィーバーでないとき、リーダーになる
			else{
				//  はぐれフィーバーキャラのとき以外は
				if(! sMainController.player.isFever && battleSupportChara.masterDetail.ID != 24){
					sMainController.player.ChangeLeaderForce(battleSupportChara);
				}
				sMainController.player.RemoveSupportChara(oldSupportCharaNo);
				sMainController.player.UpdateAllPlayerCharaPos();
			}
		}
		// 人数が足りないとき、通常の際に猫をとって到達しているとき配置処理
		else{
			// When the party has room, the predator skill consumes the newcomer instead of keeping
			// it.
			if(sMainController.player.skillIsPredator ){
				// スキル「捕食者」の場合、リーダー以外を捕食
				sMainController.player.PredationSupportChara(battleSupportChara.charaNo);
			}
			else{
				// ぼそぼそ会話
				sMainController.player.talkObject.PlayTalk(GamePlayerTalk.TYPE.PARTYIN);
				
				//  はぐれフィーバーキャラのとき以外は
				if (! sMainController.player.isFever && battleSupportChara.masterDetail.ID != 24) {
					sMainController.player.ChangeLeaderForce(battleSupportChara);
					sMainController.player.UpdateAllPlayerCharaPos();
				}
				else {
					sMainController.player.UpdateAllPlayerCharaPos();
				}
			}
		}
		
		ItemCharaGetDummy.gameObject.SetActive(false);
		// Reparented to the UFO so that destroying the UFO removes the dummy too; the character
		// itself now belongs to the party.
		ItemCharaGetDummy.transform.parent = this.transform;
		
		// 消滅
		Destroy(this.gameObject);
	}
	
	protected override void OnUpdate ()
	{
		if (isCharaGet)
		{
			float moveSpeed = 1f;
			// Falls at 430 units per second and spins at 640 degrees per second; the dummy tracks
			// the same point so it stays touchable.
			moveSpeed = PARTYIN_MOVESPEED * Time.deltaTime * 10f;
			
			Vector3 normalVec = Vector3.down;
			normalVec.Normalize();
			
			Vector3 newPos = Vector3.zero;
			newPos.x = chara.transform.position.x + normalVec.x * moveSpeed;
			newPos.y = chara.transform.position.y + normalVec.y * moveSpeed;
			newPos.z = chara.transform.position.z;
			chara.transform.position = newPos;
			ItemCharaGetDummy.transform.position = newPos;
			
			angleZ += CHARA_ROT_SPEED * Time.deltaTime;
			if(angleZ >= 360){
				angleZ -= 360;
			}
			chara.transform.rotation = Quaternion.Euler(0, 0, angleZ);
			
			// 消滅判定
			if (chara.transform.position.y <= -80f)
			{
				// Missed rescue: the character is destroyed along with the UFO, and through
				// reparenting the dummy goes too.
				Destroy(chara.gameObject);
				
				ItemCharaGetDummy.transform.parent = this.transform;
				
				Destroy(this.gameObject);
				
				return;
			}
		}
		// UFO残留中イベントによって場外へ
		else{
			if(GameMainController.GetInstance().player.isEvent){
				isRouteOutFlag = true;
				
				// Flees toward the nearer side, left when x is 320 or less, while rising; it is
				// destroyed past y 1000.
				if(currentPos.x <= 320){
					currentPos.x -= moveSpeed * Time.deltaTime / 0.1f;
				}else{
					currentPos.x += moveSpeed * Time.deltaTime / 0.1f;
				}
				currentPos.y += moveSpeed * Time.deltaTime / 0.1f;
				
				if(currentPos.y >= 1000f){
					Destroy(this.gameObject);
				}
			}
			
			// Runs on every frame without the fall, including the frame the UFO is flagged for
			// destruction, because Unity defers Destroy to the end of the frame.
			base.OnUpdate();
		}
	}

	protected override void OnDie()
	{
		GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.DESOTRY_ENEMY); 
		GameAudioController.GetInstance().PlayOneShotSE(GameAudioController.SE.VOICE_2); 
		
		GameEffectController.GetInstance().UseEffectObject(1 , this.transform.position, 0);
		
		// カットイン
		GameMainController sMainController = GameMainController.GetInstance();
		sMainController.cutin.StartCutin(GameCutIn.TYPE.CHARA, charaId);
		
		SetVisible(false);
		// UFO自体は配置したらビジーにする（撃ち落としたときと、画面外に行ってしまったときにそれぞれ出る）
		this.isVisible = false;
		this.GetComponent<Collider>().enabled = false;
		chara.GetComponent<Collider>().enabled = false;
		
		isCharaGet = true;
		
		ItemCharaGetDummy.gameObject.SetActive(true);
	}
	
	protected override void WarpKill()
	{
		Kill();	
	}
}
