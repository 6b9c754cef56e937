/*
 * Configures the login-bonus reward dialog from the user's login data before it opens. Open runs
 * Setup first, and Setup picks the layout through the Type setter. On login day 10 it shows the
 * cat panel, writes the cat's name through NekoId, and unlocks that character for achievements and
 * KPI events. On every other day it writes the bonus count and applies the stored bonus type. The
 * Type setter switches between the two root panels and swaps the icon sprite.
 */
using UnityEngine;

public class MenuLoginBonusDialogManager : MenuBaseDialog
{
	public GameObject RootNekoBonus;
	public GameObject RootCoinBonus;
	public UILabel CoinCount;
	public UISprite CoinMark;
    public UILabel LabelNekoMessage;

    private TypeLoginBonus type;
    public void SetCoinCount(int count)
    {
        // The label is a fixed prefix followed by the number; for example, a count of 30 gives " :
        // 30".
        CoinCount.text = " :  " + count;
    }

	public TypeLoginBonus Type ///コイン獲得ダイアログの状態をセットする
	{
		get { return type; }
		set
		{ 
			this.type = value;
			// Any value other than these three leaves the panels and the icon sprite as they were.
			switch (type)
			{
				case TypeLoginBonus.Coin: //--コイン獲得
                    RootNekoBonus.SetActive(false);
                    RootCoinBonus.SetActive(true);
					CoinMark.spriteName = "item_coin_1";
					break;
				case TypeLoginBonus.Neko: //--ねこをゲットしてください
                    RootNekoBonus.SetActive(true);
                    RootCoinBonus.SetActive(false);
					break;
				case TypeLoginBonus.Stamina: //--スタミナ獲得
                    RootNekoBonus.SetActive(false);
                    RootCoinBonus.SetActive(true);
					CoinMark.spriteName = "goldtuna";
					break;
			}

		}
	}
    public int NekoId
    {
        set
        {
            // If the ID is not found, the name stays empty and the message still shows, with a
            // blank name line.
            MasterCharacter.Detail data = SingletonMonoBehaviour <MasterData>.Instance.Characters.FindID(value);
            string neko_name = string.Empty;
            if (data != null)
            {
                neko_name = data.name;
            }
            LabelNekoMessage.text = "ログインボーナスを\nうけとりました！" + "\n\n" + neko_name + "\n\nが仲間になりました！";
        }
    }

    public override void Open()
    {
        // Setup runs before base.Open so the dialog shows the right panel from its first frame.
        Setup();
        base.Open();
    }

    public void Setup()
    {
        // 10回目ならネコ登場にやるのでコイン獲得は10回目以前にやる.
        if(SingletonMonoBehaviour <Global>.Instance.User.LoginData.DaysCount == 10 )
        {
            Type = TypeLoginBonus.Neko;
            NekoId = SingletonMonoBehaviour <Global>.Instance.User.LoginData.BonusId;

            // 解放条件クリア.
			int charaId = SingletonMonoBehaviour<Global>.Instance.User.LoginData.BonusId;
            // The same BonusId drives the displayed cat and the unlock, so the message and the
            // achievement always name one character.
            AchievementManager.UnlockAchievement( MasterAchievement.CLEAR_CONDITION.CHARACTER_UNLOCK, charaId );
			KPIController.SetEvent(Mitchiri.KPIEvent.UnlockCharacter, charaId );
        }
        else
        {
            // Every day except the 10th, including days after it, shows the count together with
            // the stored bonus type.
            SetCoinCount(SingletonMonoBehaviour <Global>.Instance.User.LoginData.BonusCount);
            Type = SingletonMonoBehaviour < Global >.Instance.User.LoginData.BonusType;
        }
    }
}
