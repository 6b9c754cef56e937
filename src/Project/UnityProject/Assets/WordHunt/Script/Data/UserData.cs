/*
 * Holds the player's profile, currencies, counters and sub-data, filled from server responses by
 * the Import overloads or reset by Initialize. Coin, Gem, PostCount and NewPostCount clamp
 * negative values to 0 and then pass the new value to their Action handlers, so listeners update
 * on every set. TemporaryPayment reports a pending spend through the coin handler without changing
 * the coin count. Stamina, LoginData and CardItems start null and are never created here, so they
 * must be assigned before the methods that use them run; CardCollections must also be assigned
 * before the card import.
 */
using System;
using UnityEngine;

[Serializable]
public class UserData
{
    //コイン
    private int coin = 0;						//コイン
    /// <summary>
    /// Receives the clamped coin after each Coin set, and coin minus temporaryPayment after each
    /// TemporaryPayment set.
    /// </summary>
    public Action<int> EventCoinChangeValueHandler;

    private int gem = 0;						//ジェム
    public Action<int> EventGemChangeValueHandler;

	public Action<int> EventPostCountChangeValueHandler;

	public Action<int> EventNewPostCountChangeValueHandler;

    public string UserName = null;				//ユーザー名

    public int UseCharacterId;					//選択中のキャラ

    public int HighScore;						//ハイスコア

    public int Rank;							//ランク

    public float DailyMissionProgress;			//本日の依頼進捗度

    public string DailyMissionText;				//本日の依頼テキスト

    public bool DailyMissionCleared;			//本日の依頼クリア済みフラグ

    public bool NowLogined;						//ログイン中フラグ

    public int PlayCount;						//プレイ回数

    public int DestroyMax;						//獲物破壊最大値

    public int DestroyTotal;					//獲物破壊総数

    public UserLoginData LoginData = null;	//ログイン関連のデータ

    public int RescuedNum; //プレイヤーの累計救助数   

    public int newpostcount;

    public int postcount;

	public string inquiryCode;

    //スタミナ
    public UserStaminaData Stamina = null;

    public UserShopList Shop = null;

    public DateTime RankingExpireTime;

    public readonly string DefaultName = "あなた";

    public CharacterData Characters = null;

    public UserCardItemData CardItems = null;

    public UserCardCollectionData CardCollections = null;

    public UserStageData StageInfo = null;

    public UserData()
    {
    }

    public int Coin
    {
        get { return coin; }
        set
        {
            coin = value;
            // A set of -50 stores 0, and the handler receives 0.
            if (coin < 0) coin = 0;
            if (EventCoinChangeValueHandler != null) EventCoinChangeValueHandler(coin);
        }
    }

	public int TemporaryPayment
	{
		get { return temporaryPayment; }
		set
		{
			temporaryPayment = value;
			// Coin itself is not changed: with coin 100 and a payment of 30 the handler gets 70;
			// setting the payment back to 0 reports 100 again. The difference is not clamped.
			if (EventCoinChangeValueHandler != null) EventCoinChangeValueHandler(coin-temporaryPayment);
		}
	}

	private int temporaryPayment = 0;

    public int Gem
   {
       get {return gem; }
       set {
            gem = value;
            // Same rule as Coin: negative values become 0 before the handler fires.
            if (gem < 0) gem = 0;
            if (EventGemChangeValueHandler != null) EventGemChangeValueHandler(gem);
        }
    }

    public int PostCount
    {
        get { return postcount; }
        set
        {
			// A set of -3 stores 0.
			postcount = Mathf.Max(0, value);
            if (EventPostCountChangeValueHandler != null) EventPostCountChangeValueHandler(postcount);
        }
    }

    public int NewPostCount
    {
        get { return newpostcount; }
        set
        {
			newpostcount = Mathf.Max(0, value);
            if (EventNewPostCountChangeValueHandler != null) EventNewPostCountChangeValueHandler(newpostcount);
        }
    }

    public void SetUserNameToDefault()
    {
        UserName = DefaultName;
    }

    public CharacterData.Detail Leader
    {
        // Requires Characters to be non-null and returns whatever FindID gives for the selected
        // character id.
        get { return Characters.FindID(UseCharacterId);  }
    }

	/**
	 *	構造の初期化
	 */
	public void Initialize()
	{
        // Stamina must already exist; StageInfo, Characters and CardCollections are replaced with
        // new objects. Currency and post counts go through their setters, so their handlers fire.
        UserName = "あなた";
        HighScore = 0;
        Rank = 0;
        DestroyMax = 0;
        DestroyTotal = 0;
        Coin = 0;
        Gem = 0;
        Stamina.Value = 0;          //スタミナの時間の初期化が必要
        // 20*60 gives 1200 seconds per stamina point; with the base set to now, Recalculate leaves
        // value 0 and 1200 seconds remaining.
        Stamina.RecoveryRequireSeconds = 20*60;
        Stamina.RecoveryBaseDateTime = DateTime.Now;
        Stamina.Recalculate();
        StageInfo = new UserStageData();
        UseCharacterId = 1;
		Characters = new CharacterData();
        NewPostCount = 0;
        PostCount = 0;
		CardCollections = new UserCardCollectionData();
	}

    public void Import(NetworkHelper.GetUserData2 user_data)
    {
        Coin = (int)user_data.CatCoin;
        HighScore = (int)user_data.HighScore;
        DestroyMax = (int)user_data.ShootMax;
        DestroyTotal = (int)user_data.ShootTotal;
        PlayCount = (int)user_data.PlayTotal;
        RescuedNum = (int)user_data.CatRescuedNum;  
        Gem = (int)user_data.GoldTuna;
        ImportStaminaParameter((int)user_data.Energy, user_data.EnergyChangeDate);
        Stamina.Value = (int)user_data.Energy;
        NewPostCount = (int)user_data.NewPostCount;
        PostCount = (int)user_data.PostCount;
		inquiryCode = user_data.InquiryCode;

        // DateTime.Parse throws if RankingEnd is null or not a readable date, which stops the rest
        // of this import, including the card list.
        RankingExpireTime = DateTime.Parse(user_data.RankingEnd);

        int index = user_data.CardList.Length;

        Debug.Log("index = " + index);

        // Copies the user's card list into the card-list response type so that the same
        // ImportCardCollections path fills the collection.
        NetworkHelper.GetCardList.CardListList[] castStreamlist = new NetworkHelper.GetCardList.CardListList[index];

        for (int i = 0; castStreamlist.Length > i; i++)
        {
            castStreamlist[i] = new NetworkHelper.GetCardList.CardListList();
            castStreamlist[i].CardId = user_data.CardList[i].CardId;
            castStreamlist[i].Unlock = user_data.CardList[i].Unlock;
        }
		// Details is resized to the card count before filling, because ImportCardCollections
		// writes by index.
		CardCollections.Details = new UserCardCollectionData.Detail[castStreamlist.Length];
		ImportCardCollections(castStreamlist);
    }

    public void Import(NetworkHelper.PutLoginBonus login_bonus)
    {
        LoginData.DaysCount = login_bonus.LoginDays;
        LoginData.LoginRap = login_bonus.LoginLap;
        // Any nonzero BonusReceive means the bonus is available.
        LoginData.IsBonusAvailable = (login_bonus.BonusReceive == 0)  ? false : true;
        LoginData.BonusType = (TypeLoginBonus)login_bonus.BonusType;
        LoginData.BonusId = (int)login_bonus.BonusItem;
        LoginData.BonusCount = login_bonus.BonusCount;
    }

    public void Import(NetworkHelper.PutPostRead post_read)
    {
        ImportStaminaParameter((int)post_read.Energy, post_read.EnergyChangeDate);
        Gem = (int)post_read.GoldTuna;
        Coin = (int)post_read.CatCoin;
        PostCount = (int)post_read.PostCount;
        NewPostCount = (int)post_read.NewPostCount;
        // CardItems must be non-null here.
        CardItems.Import(post_read);
    }

    /// <summary>
    /// A null or empty change date starts the recovery clock now. Otherwise Recalculate adds the
    /// whole intervals elapsed since the given date: energy 2, a date 45 minutes ago and 1200
    /// seconds per point give 2700/1200 = 2, so the value becomes 4 with 900 seconds remaining.
    /// </summary>
    private void ImportStaminaParameter(int energy, string energyChangeDate)
    {
        Stamina.Value = energy;
        if (string.IsNullOrEmpty(energyChangeDate))
        {
            Stamina.RecoveryBaseDateTime = DateTime.Now;
        }
        else
        {
            Stamina.RecoveryBaseDateTime = DateTime.Parse(energyChangeDate);
        }
        Stamina.Recalculate();
    }
    
    public void Import(NetworkHelper.PutTunaLiquidate tuna_liquidate)
    {
        Gem = (int)tuna_liquidate.GoldTuna;
        Coin = (int)tuna_liquidate.CatCoin;
    }

    /// <summary>
    /// Writes CardCollections.Details by position, so Details must be at least list.Length long.
    /// Card i reads save flag i+1, so the flag array must hold list.Length+1 entries. IsNew is set
    /// only for an unlocked card whose flag is false; otherwise it is not assigned.
    /// </summary>
    public void ImportCardCollections(NetworkHelper.GetCardList.CardListList[] list)
    {
        int i = 0;
        foreach (var detail in list)
        {
            CardCollections.Details[i] = new UserCardCollectionData.Detail();
            CardCollections.Details[i].MasterCardId = (int)detail.CardId;
            CardCollections.Details[i].IsOpen = (detail.Unlock == 1);
            if ((CardCollections.Details[i].IsOpen)
                && !SingletonMonoBehaviour<SaveData>.Instance.IsCollectionCardNewEndFlag[i+1])
            {
                CardCollections.Details[i].IsNew = true;
            }
            i++;
        }
    }

}
