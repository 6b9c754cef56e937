using System;
using UnityEngine;


public class MasterBonusStage : ScriptableObject
{
	[Serializable]
	public class Detail
	{
		public int TypeID;
		public byte TypeNo;
		public byte TypeMaxNum;
		public byte[] EnemyAppearType = new byte[11];
	}

	public Detail[] Details;

	public byte PatternNum;

	public Detail GetGroupPatternID(int patternNo)
	{
		int StageCount = 0;
		for (int i = 0; i < patternNo; i++)
		{
			StageCount += Details[StageCount].TypeMaxNum;
		}
		return Details[StageCount];
	}

	public Detail GetID(int ID)
	{
		return Details[ID];
	}
}
