using System;
using UnityEngine;


public class MasterBoss : ScriptableObject
{
	[Serializable]
	public class Detail
	{
		public int Id;                      //!<ID
		public string Name;                 //!<名前
		public int Point;					//!<敵を倒した時の得点
		public int Hp;                      //!<パーツ無し時の体力
		public int HpUpNum;                 //!<体力の増加量
		public int HpMax;                   //!<体力の上限          
		public int Speed;                   //!<移動速度
		public int SpeedUpNum;              //!<移動速度増加量
		public int SpeedMax;                //!<移動速度上限
		public int CoreId;                  //!<コア
		public int CoreBarrieaHp;			//!<Core保護用体力
		public int ShieldId;                //!<シールド
		public int CallZako1Id;             //!<雑魚１
		public int CallZako2Id;             //!<雑魚２

		public float CoreMutekiTime;        //!<コアが無敵になる持続時間
		public float CoreMutekiTimeUpNum;   //!<コアが無敵になる持続時間の increase
		public float CoreMutekiCoolTime;    //!<コアが無敵になるクール時間
		public float CoreMutekiCoolTimeDownNum;//!<コアが無敵になるクール時間の decrease
		public float ActionTime;            //!<アクション開始時間
		public float ActionTimeDownNum;     //!<アクション時間の decrease
		public float ThrowZakoCoolTime;     //!<	ザコを投下するまでのクールタイム
		public float ThrowZakoCoolTimeDownNum;
		public int ThrowZakoNum;            //!<	ザコを投下する数
		public float ThrowZakoNumUpNum;
		public float StealthTime;           //!<	ボスを消す持続時間
		public float StealthTimeUpNum;
		public float StealthCoolTime;       //!<	ボスを消すまでの時間
		public float StealthCoolTimeDownNum;
		public float LifeTime;              //!<	ボスの生存時間
		public float LifeTimeUpNum;
		public float RePopTime;             //!<	リポップさせる時間
		public float RePopTimeDownNum;
		public byte MoveTypeNo;
		public byte MoveRouteNo;
	};

	public Detail[] Details;

	public Detail FindID(int ID)
	{
		for (int i = Details.Length, j = 0; j < i; j++)
		{
			if (Details[j].Id == ID)
			{
				return Details[j];
			}
		}
		return null;
	}
}
