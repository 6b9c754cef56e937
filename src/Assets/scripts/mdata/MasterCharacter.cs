using UnityEngine;

public class MasterCharacter : ScriptableObject
{
    // この構造体と全く同一のデータを作成ツールでも作成しています。
    // この構造体を変更した場合はSEMasterData.xlsxも変更してください。

    public enum RARITY
    {
        NORMAL,
        RARE,
        SUPER_RARE
    }

    public enum KIND
    {
        SUPPORT,
        NORMAL,             // 特に関わり無し
    
        TORA = 2,
        HAKUBA = 3,
        MUUTYO = 4,
        ANGEL = 5,
        DEVIL = 6,
        LION = 7,
        KAIZOKU = 8,
        HANII = 9,
        MUTTIRI = 10,
        SIIKUWAASAA = 11,
        KOROKKE = 12,               // 貰えるお金増加
        SAFUXAIA = 13,              // 必殺技時間UP
        MASAHIKO = 14,              // 必殺技発動時、画面内の敵を少しだけ画面外に押し出し
        MP = 15,                    // 出現率アップ
        ITAMAE = 16,                // 必殺技発動時、画面内の敵を止める
        OKOTA = 17,                 // 貰える経験値UP
        BOBU = 18,                  // スキルゲージMAXからの時間変更
        SINOBI = 19,                // 必殺技発動時、画面外の猫が画面内へ移動 ノーコイン中（リーダー）
        HIIHAA = 20,                // 必殺技発動時、少し敵選択カーソルが表示される
        TWINTALE = 21,              // 土台×2になる
        HIKOU = 22,                 // 待機時の少し前に止まってるポジションに移らず、速度を落として待機時のポジションへ移動。移動中発射停止
        GYAKUSYUU = 23,             // 弱点に弱い ノーコイン中（サポート）
        FEVER = 24,
    }

    [System.Serializable]
    public class Detail
    {
        public int ID;
        public string name;
        public RARITY rarity;
        public int price_coin;
        public int price_jem;
        public string shotType;         // 弾の画像(通常弾は全部Cat_Iだから、ツールでは見ない)
        public string shotTypeSubView;  // 弾のサブ画像
        public string shotCaption;
        public int shotTypeID;
        public string skillName;
        public MasterCharacterSkill.Detail skill;
        public int power;
        public string caption;          // キャラの説明

        // 解放条件
        public int buyableTotalLevel;
        public int panelNo;
        public int[] panelOpenFlagCharaIDArray;
    }

    public Detail[] details;
    public enum CHARA_LOCK_STATE
    {
        LOCK,
        TOTALLEVEL_FEW,
        BUY_ENABLE,
    }


    // SEMASTERDATA.BIN から、IDを探して返す
    public Detail FindID(int ID)
    {
        for (int i = 0, iMax = details.Length; i < iMax; ++i)
        {
            if (details[i].ID == ID)
            {
                return details[i];
            }
        }
        return null;
    }



    public Detail FindPanelNo( int panelNo )
    { 
        for (int i = 0, iMax = details.Length; i < iMax; ++i)
        {
            if (details[i].panelNo == panelNo)
            {
                return details[i];
            }
        }
        Debug.Log("panelNo none=" + panelNo);
        return null;
    }



    /// <summary>
    /// charaIDのキャラの解放状態を返す
    /// </summary>
    public static CHARA_LOCK_STATE IsBuyEnable(int charaID)
    {
        CHARA_LOCK_STATE flag = CHARA_LOCK_STATE.LOCK;

        MasterCharacter.Detail chara = SingletonMonoBehaviour<MasterData>.Instance.Characters.FindID(charaID);
        if (chara.buyableTotalLevel > 0)//キャラポジションで実力不足になる場合はこのバリアブルがプラスになってます。
        {
            int level = 0;
            foreach (CharacterData.Detail data in SingletonMonoBehaviour<Global>.Instance.User.Characters.Details)
            {
                if (data.Unlock)
                    level += data.Level;
            }

            if (level >= chara.buyableTotalLevel)
                flag = CHARA_LOCK_STATE.BUY_ENABLE;
            else
                flag = CHARA_LOCK_STATE.TOTALLEVEL_FEW;
        }
        else
        { 
        
            int[] openCharaIDs = chara.panelOpenFlagCharaIDArray;
            flag = CHARA_LOCK_STATE.BUY_ENABLE;


            foreach (int openCharaID in openCharaIDs)
            {
                if (openCharaID == 0)
                {
                    break;
                }
                else if (openCharaID == -1)
                {
                    flag = CHARA_LOCK_STATE.LOCK;
                    break;
                }
                else if (!SingletonMonoBehaviour<Global>.Instance.User.Characters.FindID(openCharaID).Unlock)
                {
                    flag = CHARA_LOCK_STATE.LOCK;
                    break;
                }
            }
        }
        return flag;
    }
}//end mono
