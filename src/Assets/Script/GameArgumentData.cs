/*
 * Carries the last level, stage, character, play id and used card items from a play to the result
 * screen.
 */
using System.Collections.Generic;

/// <summary>
/// リザルト用データメッセージングクラス
/// リザルト表示時に参照される
/// </summary>
[System.Serializable]
public class GameArgumentData
{

    public int Level;                     // 直近のレベル
    public int Stage;                     // 直近のステージ
    public int CharacterId;               // 使っていたキャラID
    public string PlayId;                   // 今のプレイに採番されているID
    public List<MasterCardItem.TYPE> UseItem;

    public GameArgumentData(){}

    /// <summary>
    /// 管理クラスを初期化
    /// </summary>
    public void Initialize()
    {
        // CharacterId and PlayId are not reset and keep their previous values.
        Stage = 1;
        Level = 1;
        UseItem = new List<MasterCardItem.TYPE>();
    }
}
