using UnityEngine;

/// <summary>
/// Transform の拡張
/// </summary>
public static class TransformExtension
{
	/// <summary>
	/// 親の中での位置・回転・拡大率を初期値 (原点・無回転・等倍) にもどす
	/// </summary>
	public static void Identify(this Transform transform)
	{
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// 子のオブジェクトをすべて破棄する
	/// </summary>
	public static void DestroyAllChildren(this Transform transform)
	{
		foreach (Transform child in transform)
		{
			Object.Destroy(child.gameObject);
		}
	}
}
