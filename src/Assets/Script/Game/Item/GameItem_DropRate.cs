/*
 * Weighted random choice of a drop slot among eight. Per-slot weights from stage master data,
 * skill and start item are summed into running totals in mItemRate. GetItemNo draws 0..99 and
 * returns the first slot whose running total exceeds the draw.
 */
using UnityEngine;

public class GameItem_DropRate
{

    protected int[] mItemRate = new int[8];
    protected int[] mItemRate_Stage = new int[8];
    protected int[] mItemRate_Skill = new int[8];
    protected int[] mItemRate_StartItem = new int[8];

    public void Init()
    {
        
    }

    public void SetItemRate_Stage(int stageNo)
    {
		MasterData masterData = SingletonMonoBehaviour<MasterData>.Instance;
        MasterStage.Detail stage = masterData.Stages.FindID(stageNo);
        // Copies the first eight entries of the stage's ItemRate.
        for (int i = 0; i < mItemRate_Stage.Length; i++)
        {
            mItemRate_Stage[i] = stage.ItemRate[i];
        }

        UpdateDropRate();
    }
    public void SetItemRate_Skill(int skillNo)
    {
        // Sets every skill weight to zero before the totals are recomputed.
        for (int i = 0; i < mItemRate_Skill.Length; i++)
        {
            mItemRate_Skill[i] = 0;
        }

        UpdateDropRate();
    }
    public void SetItemRate_StartItem(int itemNo)
    {
        // Sets every start-item weight to zero before the totals are recomputed.
        for (int i = 0; i < mItemRate_StartItem.Length; i++)
        {
            mItemRate_StartItem[i] = 0;
        }

        UpdateDropRate();
    }

    void UpdateDropRate()
    {
        int[] itemRateTemp = new int[mItemRate_Stage.Length];
        for (int i = 0; i < itemRateTemp.Length; i++)
        {
            itemRateTemp[i] = mItemRate_Stage[i] + mItemRate_Skill[i] + mItemRate_StartItem[i];
        }

        // Running totals, e.g. weights 50, 30, 20, 0 give 50, 80, 100, 100.
        for (int i = 0; i < mItemRate.Length; i++)
        {
            mItemRate[i] = itemRateTemp[i];
            if (i > 0)
            {
                mItemRate[i] += mItemRate[i - 1];
            }
        }

    }


    /// <summary>
    /// With totals 50, 80, 100, a draw of 65 passes slot 0 (65 &gt;= 50) and returns 1. Draws at or
    /// above the last total return 0, so slot 0 also takes any share left when the weights sum
    /// below 100.
    /// </summary>
    public int GetItemNo()
    {
        int randomValue = Random.Range(0, 100);
        int itemNo = 0;

        for (int i = 0; i < mItemRate.Length; i++)
        {
            if (randomValue < mItemRate[i])
            {
                itemNo = i;
                break;
            }
        }

        return itemNo;
    }
}
