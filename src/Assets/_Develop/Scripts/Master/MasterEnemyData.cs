using System;
using UnityEngine;


public class MasterAppearEnemyData : ScriptableObject
{
	[Serializable]
	public class Detail
	{
		public int Id;
		public int StageLv;
		public int StageNo;
		public int WaveNo;

		public bool AppearType;
		public float AppearTime;
		public int[] EnemyId = new int[9];
		public int[] RouteId = new int[9];
	}

	public Detail[] Details;

	public int SearchNoId(int id)
	{
		for (int i = Details.Length, j = 0; j < i; j++)
		{
			if (Details[j].Id != id)
				continue;
			return j;
		}
		return -1;
	}

	public Detail SerchNoFromStageData(int lv, int no, int waveno)
	{
		for (int i = Details.Length, j = 0; j < i; j++)
		{
			if (Details[j].StageLv != lv)
				continue;

			if (Details[j].StageNo != no)
				continue;

			if (Details[j].WaveNo != waveno)
				continue;

			return Details[j];
		}
		return null;
	}
}
