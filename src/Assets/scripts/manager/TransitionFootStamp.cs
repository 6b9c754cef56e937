using System.Collections;
using UnityEngine;

/// <summary>
/// シーン切り替えの足あと演出: 足あとが順に画面をうめていき、うめ終わったら OnFinish を呼ぶ
/// </summary>
public class TransitionFootStamp : MonoBehaviour
{
	public event System.Action OnFinish;

	[SerializeField]
	private GameObject[] Stamps;		// 順に押される足あと

	[SerializeField]
	private float StampInterval = 0.1f;	// 足あとの間隔(秒)

	public void Play()
	{
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(Stamping());
	}

	private IEnumerator Stamping()
	{
		foreach (GameObject stamp in Stamps)
		{
			stamp.SetActive(false);
		}
		foreach (GameObject stamp in Stamps)
		{
			stamp.SetActive(true);
			yield return new WaitForSeconds(StampInterval);
		}
		if (OnFinish != null)
		{
			OnFinish();
		}
	}
}
