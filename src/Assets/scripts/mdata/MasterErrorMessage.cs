using UnityEngine;

public class MasterErrorMessage : ScriptableObject
{
    public enum MessageId : int
    {
        ConnectionError = 0,            //接続エラー
        FacebookIdConfirm,              //フェイスブックIDの確認
        NotEnoughCoin,                  //コイン不足
        NotEnoughCoinWithItemReset,     //コイン不足 アイテムリセット
        NotEnoughGem,                   //宝石不足
        NotEnoughStamina,               //スタミナ不足
        ConnectionErrorGameResult,      //リザルト画面通信エラー
        PresentStaminaLimit,            //火力送る 送りすぎ
        PresentStaminaAlreadySend,      //火力送る 送ったあと再度送る
        CampaignCodeWrong,              //キャンペーンコード間違い
        CampaignCodeOverlapped,         //キャンペーンコード　すでに同じコードID使用
        CampaignOutOfTime,              //キャンペーンコード　有効期間外
        VersionDifferent,               //バージョン違い
    }



    [System.Serializable]
    public class Detail
    {
        public MessageId Id;
        public string Title;
        public string Text;
        public MenuDialogMessageBoxHandler.DialogButtons Buttons;
    }

    public Detail[] Details;

    public Detail FindMessage(MessageId id)
    {
        foreach( Detail detail in Details )
        {
            if (detail.Id == id) return detail;
        }

        Debug.LogError("Unknown Error Id: " + id);

        return null;
    }
}
