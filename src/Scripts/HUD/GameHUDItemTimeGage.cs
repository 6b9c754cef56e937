/*
 * Holds inspector references to three item-time gauge controllers; its Start and Update do
 * nothing.
 */
using UnityEngine;

/// <summary>
/// ゲームHUDアイテム時間ゲージ
/// </summary>
public class GameHUDItemTimeGage : MonoBehaviour
{
	public GameHUDItemTimeGageControler FirstGageCntl;
	public GameHUDItemTimeGageControler SecondGageCntl;
	public GameHUDItemTimeGageControler ThirdGageCntl;

	void Start()
	{
	}
	
	void Update()
	{
	}
}
