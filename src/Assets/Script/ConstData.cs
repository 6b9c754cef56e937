/*
 * Serves game-wide constants. A few are fixed in code; the rest are read at runtime from
 * MasterData tables keyed by three enums. Each getter casts its enum to an int and uses it
 * directly as an array index into the matching master table's Details. The declaration order of
 * each enum must therefore match the row order of its table. The last member, KIND, is not a key
 * but equals the number of keys before it.
 */
using UnityEngine;

public static class ConstData
{
    /// <summary>
    /// These are compile-time constants, unlike the enum-keyed values below, so changing one needs
    /// a rebuild rather than a master data edit.
    /// </summary>
    public const int STAMINA_RECOVERY_TIME = 1200;
    public const int STAMINA_RECOVER_MAX = 5;
    public const int STAMINA_OVERMAX = 99;
    public const int STAMINA_RECOVER_GEM_PRICE = 5;
    public const int TREASURE_COUNT = 30;

    /// <summary>
    /// 常設文字列
    /// </summary>
    public enum CONST_STRING
    {
        /// <summary>
        /// Values count up from 0 in declaration order, and ConstStringData row N is returned for
        /// value N. Inserting a member in the middle shifts every later string.
        /// </summary>
        CHARA_UNLOCK,
        CHARA_LEVELUP,
        CHARA_UNLOCK_CONFIRM,
        CHARA_LEVELUP_CONFIRM,
        CHARA_UNLOCK_DECIDED,
        UNKNOWN_NAME,
        UNLOCK_CHARA_CAPTION,
        UNKNOWN_CAPTION,
        LOCK_SHOT_NAME,
        LOCK_SKILL_NAME,
        LOCK_SHOT_CAPTION,
        LOCK_SKILL_CAPTION,
        LABORATORY_HELP_MESSAGE_HEAD,           // 研究所ヘルプメッセージ頭              
        LABORATORY_HELP_MESSAGE_BODY,           // 研究所ヘルプメッセージ体
        PLOROGUE_TEXT_01,                       // プロローグテキスト１
        PLOROGUE_TEXT_02,                       // プロローグテキスト２
        PLOROGUE_TEXT_03,                       // プロローグテキスト３
        PLOROGUE_TEXT_04,                       // プロローグテキスト４
        PLOROGUE_TEXT_05,                       // プロローグテキスト５
        TUTORIAL_TEXT_01,                       // チュートリアルテキスト１
        TUTORIAL_TEXT_02,                       // チュートリアルテキスト２
        TUTORIAL_TEXT_03,                       // チュートリアルテキスト３
        TUTORIAL_TITLE_01,                      // チュートリアルタイトルテキスト１
        TUTORIAL_TITLE_02,                      // チュートリアルタイトルテキスト２
        TUTORIAL_TITLE_03,                      // チュートリアルタイトルテキスト３
        /// <summary>
        /// Sits between the first three tutorial titles and TUTORIAL_TEXT_04, so its index is 25
        /// and TUTORIAL_TEXT_04 is 26. Moving it would need the table rows moved too.
        /// </summary>
        UNLOCK_LEVEL_FEW_MESSAGE,               // レベルが足りないメッセージ                       
        TUTORIAL_TEXT_04,                       // チュートリアルテキスト４
        TUTORIAL_TEXT_05,                       // チュートリアルテキスト５
        TUTORIAL_TEXT_06,                       // チュートリアルテキスト６
        TUTORIAL_TEXT_07,                       // チュートリアルテキスト７
        TUTORIAL_TEXT_08,                       // チュートリアルテキスト８
        TUTORIAL_TEXT_09,                       // チュートリアルテキスト９
        TUTORIAL_TEXT_10,                       // チュートリアルテキスト１０
        TUTORIAL_TEXT_11,                       // チュートリアルテキスト１１
        TUTORIAL_TITLE_04,                      // チュートリアルテキスト１２
        TUTORIAL_TITLE_05,                      // チュートリアルテキスト１３
        TUTORIAL_TITLE_06,                      // チュートリアルテキスト１４
        TUTORIAL_TITLE_07,                      // チュートリアルテキスト１５
        TUTORIAL_TITLE_08,                      // チュートリアルテキスト１６
        TUTORIAL_TITLE_09,                      // チュートリアルテキスト１７
        TUTORIAL_TITLE_10,                      // チュートリアルテキスト１８
        TUTORIAL_TITLE_11,                      // チュートリアルテキスト１９
        GAMEOVER_TEXT_01,                       // ゲームオーバーテキスト１
        GAMEOVER_TEXT_02,                       // ゲームオーバーテキスト２
        /// <summary>
        /// Equals 44, the number of string keys above.
        /// </summary>
        KIND,
    };

    /// <summary>
    /// 常設浮動小数点数
    /// </summary>
    public enum FLOAT_NUM
    {
        /// <summary>
        /// Index 0 of ConstFloatNumData; the keys run through 7, and KIND is 8.
        /// </summary>
        PLAYTIME_MAX,                           // プレイタイムの最大値
        PLAYER_DEFAULT_START_TIME,              // プレイヤーのデフォルトスタート時間
        PLAYER_DEFAULT_INIVISIBLE_TIME,         // プレイヤーのデフォルト無敵時間
        PLAYER_LEADERDAMAGE_DEC_PLAYTIME,       // プレイヤーのリーダーダメージ上昇停止時間
        PLAYER_SUPPORTDAMAGE_DEC_PLAYTIME,      // プレイヤーのサポートダメージ上昇停止時間
        PLAYER_FEVER_TIME_DEFAULT,              // プレイヤーのフィーバー初期時間
        METEORIGHT_FALL_TIME,                   // 隕石が落ちるまでの時間
        BOSSZAKO_APPEAR_TIME,                   // ゴスロリ猫まで後何秒
        KIND,
    };

    /// <summary>
    /// 常設整数
    /// </summary>
    public enum INT_NUM
    {
        /// <summary>
        /// Index 0 of ConstNumData. For example, PLAYER_LEVEL_MAX is 2, so CharacterData.LevelUp
        /// reads Details[2].num as its cap.
        /// </summary>
        SCORE_MAX,                              // スコアの最大値
        COIN_MAX,                               // コインの最大数値
        PLAYER_LEVEL_MAX,                       // プレイヤーレベルの最大値
        PLAYER_CHARA_MAX,                       // プレイヤーのキャラクター最大数
        PLAYER_PARTYIN_MAX_ADDSCORE,            // プレイヤーのパーティーイン時のスコア追加上限
        PLAYER_CHARA_FEVER_UFO_RATE,            // フィーバ中にUFOが出現する可能性（パーセント）
        DROPNUM_COIN_MIDDLE_BOSS,               // 中ボス出現時のコインドロップ数
        DROPNUM_COIN_STAGE_BOSS,                // ボス出現時のコインドロップ数
        DROPNUM_SUPPORTUP_MIDDLE_BOSS,          // 中ボス出現時のサポート上昇ドロップ数
        DROPNUM_SUPPORTUP_STAGE_BOSS,           // ボス出現時のサポート上昇ドロップ数
        DROPNUM_COIN_BONUS_TREASURE,            // ボーナスステージのお宝の数
        CARD_ITEM_MAX,                          // カードアイテムの最大
        USE_CARD_MAX,                           // カードアイテムの使用上限
        PLAYER_START_CHARA_NUM_DEFAULT,         // プレイヤースタート時のデフォルト人数
        TOTALKILL_REWARD_MAX,                   // 累計キル数報酬の最大
        BONUS_DESTORY_MIDDLEBOSS,               // ボーナスステージの中ボス破壊ボーナス
        BONUS_RESCUE_CAT,                       // ボーナスステージの仲間猫救助ボーナス
        BONUS_DESTORY_BIGCAT,                   // ボーナスステージのビックキャットボスを倒した時のボーナス
        TOTALKILL_MAX,                          // 累計キルの上限値　切る
        LABORATORY_ITEM_LEVEL_MAX,              // 研究所アイテムレベルの最大値
        BONUS_PRESENT_SCOREADD,                 // 猫がプレゼントを渡してくるときにあげるコインの数
        /// <summary>
        /// Equals 21, the number of integer keys above.
        /// </summary>
        KIND,
    };

    public static int GetIntNum(INT_NUM id)
    {
        MasterConstNum data = SingletonMonoBehaviour<MasterData>.Instance.ConstNumData;

        // No range check: the lookup relies on the master table holding at least as many rows as
        // the enum has keys.
        return data.Details[(int)id].num;
    }

    public static float GetFloatNum(FLOAT_NUM id)
    {
        MasterConstFloatNum data = SingletonMonoBehaviour<MasterData>.Instance.ConstFloatNumData;

        return data.Details[(int)id].num;
    }

    public static string GetString(CONST_STRING id)
    {
        MasterConstString data = SingletonMonoBehaviour<MasterData>.Instance.ConstStringData;

        // Same index scheme as the numeric getters, but reads the str field of the row.
        return data.Details[(int)id].str;
    }

    // ゲーム内コインの単位の文字列　ここを書き直せば変わります
    public static string GetGamePointUnitString()
    {
        return "きんのまぐろ";
    }
}
