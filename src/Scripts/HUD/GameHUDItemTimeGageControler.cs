/*
 * Shows a value as a horizontally clipped gauge sprite, taken from the child object named gage.
 */
using UnityEngine;

/// <summary>
/// ゲーム用UIのゲージアイテム制御スクリプト
/// </summary>
public class GameHUDItemTimeGageControler : MonoBehaviour
{
	// マスク結果保持箇所
	protected tk2dClippedSprite gageSpr;
	protected Rect clipRect;

	// 最大値
	public float MaxValue;
	// 現在の値
	public float value;

	/// <summary>
	/// 値のセッター
	/// </summary>
	public float Value {
		get{
			return value;
		}
		set{
			this.value = value;
			if (this.value > MaxValue) this.value = MaxValue;
			// The clip width is the fill fraction: MaxValue 10 and value 4 give 0.4. Values above
			// MaxValue are clamped to a full gauge.
			clipRect.width = this.Value / MaxValue;
			if (gageSpr) {
				gageSpr.ClipRect = clipRect;
			}
		}
	}

	void Start()
	{
		Value = 0;
		// Start zeroes MaxValue and resets the clip to full width without applying it to the
		// sprite. MaxValue and then Value must therefore be set after Start for the gauge to show.
		MaxValue = 0;
		gageSpr = transform.Find("gage").gameObject.GetComponent<tk2dClippedSprite>();
		clipRect = new Rect( 0, 0, 1f, 1f );
	}

	void Update()
	{
		if (gageSpr == null) {
			return;
		}
	}
}
