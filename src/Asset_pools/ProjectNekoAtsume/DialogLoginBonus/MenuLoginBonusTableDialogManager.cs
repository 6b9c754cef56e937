/*
 * Drives the login-bonus stamp card and then hands off to the reward dialog. For the first ten
 * login days, Open shows the card, prints the day number and lights the stamps for earlier days.
 * Once the open animation finishes, PressStamp waits, animates today's stamp and opens
 * BonusDialog. Past day ten the card is skipped and BonusDialog opens at once with the bonus
 * count. Close takes effect only after BuildCloseFlag has been called while the card is open, and
 * each Open clears that flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuLoginBonusTableDialogManager : MenuBaseDialog
{
	// プレハブ
	public MenuLoginBonusDialogManager BonusDialog;

	public GameObject[] Stamps;

	public UILabel LabelBonusMessage;

    private bool closeFlag;

    public override void Open()
    {
        // The flag is cleared on every open, so Close is ignored until BuildCloseFlag runs again.
        closeFlag = false;

        // 10回を超えたら即メッセージ
        if (SingletonMonoBehaviour <Global>.Instance.User.LoginData.DaysCount > 10) {
            BonusDialog.SetCoinCount(SingletonMonoBehaviour <Global>.Instance.User.LoginData.BonusCount);

            if (SingletonMonoBehaviour<Global>.Instance.User.LoginData.BonusType == TypeLoginBonus.Stamina)
            {
                BonusDialog.Type = TypeLoginBonus.Stamina;
            }
            BonusDialog.Type = TypeLoginBonus.Coin;

            BonusDialog.Open();
        }
        else
        {
            // 表示
            base.Open();

            // 回数表示
            LabelBonusMessage.text = "ログインボーナス" + SingletonMonoBehaviour <Global>.Instance.User.LoginData.DaysCount + "回目！";

            // スタンプ表示
            foreach (GameObject obj in Stamps)
            {
                obj.SetActive(false);
            }
            // Only past days are lit here; on day 4, indices 0 to 2 are shown and index 3 is left
            // for PressStamp to animate.
            for(int	 i = 0; i < SingletonMonoBehaviour <Global>.Instance.User.LoginData.DaysCount - 1; i++)
            {
                Stamps[i].SetActive(true);
            }
        }
    }

    //--スタンプを押す演出
    private IEnumerator PressStamp()
    {
        //--少し時間をおく
        yield return new WaitForSeconds(1);

        //--押す演出
        int latest_stamp_index = SingletonMonoBehaviour <Global>.Instance.User.LoginData.DaysCount - 1;
        // Today's stamp is at index DaysCount - 1, so day 10 uses index 9, and Stamps needs at
        // least as many entries as there are days on the card.
        Stamps[latest_stamp_index].SetActive(true);
        TweenScale scale_script = Stamps[latest_stamp_index].GetComponent<TweenScale>();
        // Resetting first makes the scale tween replay from its start every time.
        scale_script.ResetToBeginning();
        scale_script.PlayForward();

        //--少し時間をおく
        yield return new WaitForSeconds(1);

        //--ボーナスダイアログを開く
        BonusDialog.Open();
    }

    public override void OnOpenFinish()
    {
        // The coroutine starts only after the open animation has finished, so the stamp press
        // plays on a fully shown card.
        StartCoroutine("PressStamp");
        base.OnOpenFinish();
    }

    public void BuildCloseFlag()
    {
        if (IsOpen())
        {
            // This only arms closing while the dialog is open; calling it on a closed dialog
            // changes nothing.
            closeFlag = true;
        }
    }
    public override void Close()
    {
        if (closeFlag)
        {
            base.Close();
        }
    }
}
