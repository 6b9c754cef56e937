/*
 * Shows a message sprite that fades out over 0.5 s (alpha falls 2 per second) while growing 1 unit
 * of scale per second. It reaches about 1.5 before the object destroys itself, and game pause
 * freezes it.
 */
using UnityEngine;

public class GameBossNaviWeakMessage : MonoBehaviour
{
	private tk2dSprite objSpr;
	private float alpha = 1f;
	private float scale = 1f;

	private void Awake()
	{
		this.objSpr = this.GetComponent<tk2dSprite>();
		alpha = 1f;
		this.scale = 1f;
	}

	private void Update()
	{
		//ポーズ中は止める
		if (GameMainController.GetInstance().MainGamePause)
		{
			return;
		}

		alpha -= Time.deltaTime * 2f;
		if(alpha < 0)
		{
			alpha = 0;
		}
		Color col = Color.white;
		col.a = alpha;
		this.objSpr.color = col;

		this.scale += Time.deltaTime * 1f;
		Vector3 vec = new Vector3(scale, scale, 1f);
		this.objSpr.scale = vec;

		if(alpha <= 0)
		{
			GameObject.Destroy(this.gameObject);
		}
	}
}
