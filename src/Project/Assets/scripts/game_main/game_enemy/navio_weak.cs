/*
 * Plays a shrinking, fading-in frame effect around a boss weak point, echoed by three
 * self-destroying copies. PlayEffect sets a start delay and clones the object three times with
 * staggered delays. Each instance's Update then waits out its own delay and runs the scale and
 * alpha animation, pausing with the game.
 */
using UnityEngine;

public class GameBossNaviWeakFrame : MonoBehaviour
{
	private const float BASE_WAIT = 1f;

	private const float	MAX_SCALE = 5.0f;			//!< エフェクト最大拡大率
	private const float	EFFECT_MAX_TIME = 0.8f;		//!< 拡大時間

	private float effect_time = 0;					//!< エフェクト時間管理用
	private tk2dSprite	objSpr;

	public float WaitTime { get; set; }
	public bool PlayMove { get; set; }
	public bool EndDestory { get; set; }


	private void Awake()
	{
		this.objSpr = this.GetComponent<tk2dSprite>();

		//初期化が行われない不具合修正
		Color col = Color.white;
		// Starts fully transparent, so the frame is hidden until an effect plays.
		col.a = 0;
		objSpr.color = col;

		this.EndDestory = false;
	}

	private void Update()
	{
		//ポーズ中は止める
		if (GameMainController.GetInstance().MainGamePause)
		{
			return;
		}
		OnUpdate_Effect();
	}

	//! 弱点エフェクト再生
	public void PlayEffect(int count)
	{
		var self = this;
		if(self.PlayMove == true)
		{
			return;
		}

		self.PlayMove = true;
		// Example: count 2 gives the original a 1.2 s wait and the clones 1.3, 1.4 and 1.5 s.
		self.WaitTime = BASE_WAIT + (float)count * 0.1f;


		for (int i = 0; i < 3; i++)
		{
			GameObject cloneObj = (GameObject)Instantiate(self.gameObject);
			cloneObj.transform.parent = self.transform.parent;
			cloneObj.transform.localPosition = self.transform.localPosition;
			GameBossNaviWeakFrame clone_script = cloneObj.GetComponent<GameBossNaviWeakFrame>();
			clone_script.WaitTime = 0.1f * ((float)i + 1) + self.WaitTime;
			clone_script.PlayMove = true;
			clone_script.EndDestory = true;
		}
	}

	// 縮小再生
	private void OnUpdate_Effect()
	{
		var self = this;
		if(self.PlayMove == false)
		{
			return;
		}

		// 開始までの待機時間
		if(self.WaitTime > 0f)
		{
			self.WaitTime -= Time.deltaTime;
			return;
		}

		// effect_time climbs at 2 per second up to 0.8, so the animation lasts 0.4 s while scale
		// goes from 5 down to 1 and alpha rises from 0 to 1. The original then stays at scale 1,
		// fully opaque, while clones are destroyed at the end.
		self.effect_time += Time.deltaTime * 2f;
		if(self.effect_time >= EFFECT_MAX_TIME)
		{
			self.effect_time = EFFECT_MAX_TIME;
			self.PlayMove = false;

			// 削除
			if(self.EndDestory)
			{
				GameObject.Destroy(self.gameObject);
				return;
			}
		}

		float rate = (self.effect_time / EFFECT_MAX_TIME);

		// 縮小用
		float effect_scale = MAX_SCALE - ((MAX_SCALE - 1.0f) * rate);

		Vector3 vec = new Vector3(effect_scale, effect_scale, 1);

		// 透過用
		Color col = Color.white;
		col.a = rate;

		self.objSpr.color = col;
		self.transform.localScale = vec;
	}
}
