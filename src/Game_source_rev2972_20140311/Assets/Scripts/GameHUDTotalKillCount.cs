/*
 * Flashes the kill count as up to four number sprites under RootNums. Over 1.2 seconds they fade
 * and grow in, hold, then shrink, fade and drift away. SetCount lays out the digits and restarts
 * the timer. Update, which halts while the main game is paused, plays the animation and hides the
 * group again when done. A count above the configured maximum is ignored and does not start the
 * effect.
 */
using UnityEngine;

public class GameHUDTotalKillCount : MonoBehaviour
{
	protected const int ketaMax = 4;

	public GameObject	RootNums;
	public tk2dSprite[] Nums;

	protected bool	IsUpdate		= true;
	protected bool	IsCountUpdate;
	protected float CountUpdateTimer;

	protected Vector3 startLocalPos;

#region MonoBehaviour event
	void Start ()
	{
		IsUpdate  = true;
		RootNums.SetActive(false);

		startLocalPos	= RootNums.transform.localPosition;
	}
#endregion

	protected void ComponentChildlensSetAlpha(GameObject root,float a)
	{
		tk2dSprite[] sps = root.GetComponentsInChildren<tk2dSprite>();
		foreach(var sc in sps)
		{
			Color color = sc.color;
			color.a = a;
			sc.color = color;
		}

	}

	protected void ComponentChildlensSetScale(GameObject root,float sca)
	{
		tk2dSprite[] sps = root.GetComponentsInChildren<tk2dSprite>();
		foreach(var sc in sps)
		{

			Vector3 sv = sc.transform.localScale;
			sv.x = sv.y = sca;
			sc.transform.localScale = sv;
		}
	}


	void Update()
	{
		if (!IsUpdate) return;
		if (GameMainController.GetInstance().MainGamePause) return;

		if (IsCountUpdate)
		{
			RootNums.SetActive(true);

			float alpha = 1f;
			float scale = 1f;
			Vector3 posw = startLocalPos;

			// The first phase, 0 to 0.4 s, fades in with a quadratic scale (at 0.2 s alpha is 0.5
			// and scale 0.25). From 0.4 to 0.8 s the group holds. From 0.8 to 1.2 s it reverses
			// while moving away.
			if (CountUpdateTimer <= 0.4f )
			{
				float now_t = CountUpdateTimer;
				float tt = 0.4f;
				alpha = now_t / tt;
				scale = (now_t*now_t) / (tt*tt);
			}
			else if (CountUpdateTimer <= 0.8f )
			{
				alpha = 1f;
				scale = 1f;
			}
			else
			{
				float now_t = CountUpdateTimer-0.8f;
				float tt = 0.4f;
				alpha = 1f - (now_t / tt);
				scale = 1f - (now_t*now_t) / (tt*tt);

				// The drift is quadratic. By 1.2 s the group has moved 350 units left and 300 up
				// from its start.
				posw.x += (-350f)*(now_t*now_t) / (tt*tt);
				posw.y += (300f)*(now_t*now_t) / (tt*tt);
			}

			RootNums.transform.localPosition = posw;

			ComponentChildlensSetAlpha(RootNums,alpha);
			ComponentChildlensSetScale(RootNums,scale);
			CountUpdateTimer += Time.deltaTime;
			if (CountUpdateTimer >= 1.2f)
			{
				RootNums.SetActive(false);
				IsCountUpdate = false;
				CountUpdateTimer = 0f;
			}
		}
	}

	public void	SetCount( int _count)
	{
		int maxNum = ConstData.GetIntNum(ConstData.INT_NUM.TOTALKILL_MAX);
		if (_count > maxNum) return;

		int count = _count;
		IsCountUpdate = true;
		CountUpdateTimer = 0.0f;

		int digit;
		int there = 1000;
		int keta = 3;
		bool flag = false;
		// Walks the digits from thousands at index 3 down to ones at index 0, so Nums needs at
		// least four entries. Leading zeros stay hidden until the first nonzero digit, and the
		// ones digit always shows, so 0 displays as a single 0. Example: 45 hides indices 3 and 2
		// and shows 4 and 5.
		for( digit = keta; digit >= 0; digit-- )
		{
			int nowNum = ( count / there )%10 ;
			if (!flag)
			{
				if (nowNum > 0 || digit == 0)
				{
					flag = true;
					keta = digit;
				}
			}
			if (!flag)
			{
				Nums[digit ].gameObject.SetActive( false );
			}
			else
			{
			Nums[digit].SetSprite("hit_number"+nowNum);
			Nums[digit].gameObject.SetActive(true);
			}
			there /= 10;
		}
	}
}
