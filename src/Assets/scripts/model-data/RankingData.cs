/*
 * Holds the friend, global and weekly leaderboards, the stamina-gift state and the weekly reward
 * list, each filled from a network response by an Import overload. Each leaderboard import resets
 * its category with InitializeRanking and copies response fields into fresh Detail objects. It
 * also looks up the leader character in MasterData for LeaderNekoPower, leaving 0 when the id is
 * unknown. ImportOnlyPresent refreshes just the gift state. Friend, Global, Weekly and Stamina
 * must already be assigned before an import that uses them.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RankingData
{
    [System.Serializable]
    public class Detail
    {
        /// <summary>
        /// Fields that a given Import does not copy keep their defaults of 0 or null.
        /// </summary>
        public uint UserId;
        public uint UserType;
        public string UserName;
        public string UserAvatorUrl;
        public Texture2D UserAvatorTexture;
        public string FacebookId;

        public int Rank;
        public int Score;
        public uint StageLevel;
        public uint StageId;
        public int LeaderNekoId;
        public int LeaderNekoLevel;
        public int LeaderNekoPower;
    }

    [System.Serializable]
    public class Category
    {
        private Detail myRank;
        /// <summary>
        /// Null until InitializeRanking runs. Count, Ranks, AddRankerDetail and both searches need
        /// it created first.
        /// </summary>
        private List<Detail> ranks;

        public Detail MyRank
        {
            get { return myRank; }
            set { myRank = value; }
        }

        public Detail[] Ranks
        {
            // Returns a new array on each call, so adding to or removing from that array does not
            // change the stored list.
            get { return ranks.ToArray(); }
        }

        public int Count
        {
            get
            {
                return ranks.Count;
            }
        }

        public void InitializeRanking()
        {
            ranks = new List<Detail>();
        }

        public void AddRankerDetail(Detail new_ranker)
        {
            ranks.Add(new_ranker);
        }

        public Detail GetRankerDetail(int index)
        {
            return ranks[index];
        }

        public Detail SearchByUserId(uint user_id)
        {
            // Linear scan that returns the first entry with a matching id, or null if there is
            // none.
            foreach(var rank in ranks)
            {
                if (rank.UserId == user_id) 
                {
                    return rank;
                }
            }
            return null;
        }

        public Detail SearchByFacebookId(string facebook_id)
        {
            foreach(var rank in ranks)
            {
                // Uses string equality, so a null argument matches entries whose FacebookId is
                // also null.
                if(rank.FacebookId == facebook_id)
                {
                    return rank;
                }
            }
            return null;
        }
    }

    public Category Friend;
    public Category Global;
    public Category Weekly;

    [System.Serializable]
    public class PresentStamina
    {
        /// <summary>
        /// The gift count and the ids from PresentUserList; both are replaced wholesale by the
        /// friend import or ImportOnlyPresent.
        /// </summary>
        public int sendCount;
        public string[] sendFriendId;
    }

    public PresentStamina Stamina;

    [System.Serializable]
    public class WeeklyReward
    {
        public int rewardType;
        public int rewardItemId;
        public int rewardNum;
    }

    public WeeklyReward[] WeeklyRankingReward;

    public void Import(NetworkHelper.GetFriendRanking ranking_data)
    {
        Debug.Log("Friend Ranking Count:" + ranking_data.Ranking.Length);

        // Existing friend entries are discarded, so the list mirrors only this response.
        this.Friend.InitializeRanking();

        Detail my_rank = new Detail();
        my_rank.Rank = ranking_data.MyRank.Rank;
        my_rank.UserType = ranking_data.MyRank.UserType;
        my_rank.UserId = ranking_data.MyRank.UserId;
        my_rank.FacebookId = ranking_data.MyRank.FacebookId;
        my_rank.UserName = ranking_data.MyRank.UserName;
        my_rank.UserAvatorUrl = ranking_data.MyRank.PictureUrl;
        my_rank.StageLevel = ranking_data.MyRank.Level;
        my_rank.StageId = ranking_data.MyRank.StageId;
        my_rank.Score = (int)ranking_data.MyRank.Score;
        my_rank.LeaderNekoId = (int)ranking_data.MyRank.LeaderCat;
		// Leader power comes from master data; an unknown leader id leaves it at 0.
		MasterCharacter.Detail data = SingletonMonoBehaviour<MasterData>.Instance.Characters.FindID(my_rank.LeaderNekoId);
		if(data != null)
			my_rank.LeaderNekoPower = data.power;
        Friend.MyRank = my_rank;

        foreach(var ranker in ranking_data.Ranking)
        {
            Detail new_parameter = new Detail();
            new_parameter.Rank = ranker.Rank;
            new_parameter.UserType = ranker.UserType;
            new_parameter.UserId = ranker.UserId;
            new_parameter.FacebookId = ranker.FacebookId;
            new_parameter.UserName = ranker.UserName;
            new_parameter.UserAvatorUrl = ranker.PictureUrl;
            new_parameter.StageLevel = ranker.Level;
            new_parameter.StageId = ranker.StageId;
            new_parameter.Score = (int)ranker.Score;
            new_parameter.LeaderNekoId = (int)ranker.LeaderCat;
			MasterCharacter.Detail data_char = SingletonMonoBehaviour<MasterData>.Instance.Characters.FindID(new_parameter.LeaderNekoId);
			if(data_char != null)
				new_parameter.LeaderNekoPower = data_char.power;
            Friend.AddRankerDetail(new_parameter);
        }

        // The friend response also carries the gift state, so it is refreshed here the same way
        // ImportOnlyPresent does it.
        Stamina.sendCount = ranking_data.PresentCount;
        Stamina.sendFriendId = new string[ranking_data.PresentUserList.Length];
        for (int i = 0; i < ranking_data.PresentUserList.Length; i++)
        {
            Stamina.sendFriendId[i] = ranking_data.PresentUserList[i].PresentUserId;
        }
    }

    public void Import(NetworkHelper.GetGlobalRanking ranking_data)
    {
        Debug.Log("Global Ranking Count:" + ranking_data.Ranking.Length);

        this.Global.InitializeRanking();

        Detail new_rank = new Detail();
        // Own rank takes rank, Facebook id, name, avatar URL, stage, score and leader. UserId and
        // UserType are not copied and stay 0.
        new_rank.Rank = (int)ranking_data.MyRank.Rank;
        new_rank.FacebookId = ranking_data.MyRank.FacebookId;
        new_rank.UserName = ranking_data.MyRank.UserName;
        new_rank.UserAvatorUrl = ranking_data.MyRank.PictureUrl;
        new_rank.StageLevel = ranking_data.MyRank.Level;
        new_rank.StageId = ranking_data.MyRank.StageId;
        new_rank.Score = (int)ranking_data.MyRank.Score;
        new_rank.LeaderNekoId = (int)ranking_data.MyRank.LeaderCat;
		MasterCharacter.Detail data = SingletonMonoBehaviour<MasterData>.Instance.Characters.FindID(new_rank.LeaderNekoId);
		if(data != null)
			new_rank.LeaderNekoPower = data.power;
        Global.MyRank = new_rank;
        foreach (var ranker in ranking_data.Ranking)
        {
            // Global rankers get no avatar URL, UserId or UserType, unlike friend entries.
            Detail new_parameter = new Detail();
            new_parameter.Rank = (int)ranker.Rank;
            new_parameter.UserName = ranker.UserName;
            new_parameter.FacebookId = ranker.FacebookId;
            new_parameter.StageLevel = ranker.Level;
            new_parameter.StageId = ranker.StageId;
            new_parameter.Score = (int)ranker.Score;
            new_parameter.LeaderNekoId = (int)ranker.LeaderCat;
			MasterCharacter.Detail data_char = SingletonMonoBehaviour<MasterData>.Instance.Characters.FindID(new_parameter.LeaderNekoId);
			if(data_char != null)
				new_parameter.LeaderNekoPower = data_char.power;
            Global.AddRankerDetail(new_parameter);
        }
    }

    public void ImportOnlyPresent(NetworkHelper.PutGiveEnergy put_energy_data)
    {
        // Updates only the gift state and leaves all leaderboards untouched.
        Stamina.sendCount = put_energy_data.PresentCount;
        Stamina.sendFriendId = new string[put_energy_data.PresentUserList.Length];
        for (int i = 0; i < put_energy_data.PresentUserList.Length; i++)
        {
            Stamina.sendFriendId[i] = put_energy_data.PresentUserList[i].PresentUserId;
        }
    }

    public void Import(NetworkHelper.GetWeeklyRanking2 get_weekly_ranking)
    {
        Debug.Log("Weekly Ranking Count:" + get_weekly_ranking.Ranking.Length);

        // The weekly import sets no MyRank; only the list and the reward table change.
        this.Weekly.InitializeRanking();

        /// ランキング
        foreach (var ranker in get_weekly_ranking.Ranking)
        {
            Detail new_parameter = new Detail();
            new_parameter.Rank = ranker.Rank;
            new_parameter.UserName = ranker.UserName;
            new_parameter.FacebookId = ranker.FacebookId;
            new_parameter.UserAvatorUrl = ranker.PictureUrl;
            new_parameter.StageLevel = ranker.Level;
            new_parameter.StageId = ranker.StageId;
            new_parameter.Score = (int)ranker.Score;
            new_parameter.LeaderNekoId = (int)ranker.LeaderCat;
			MasterCharacter.Detail data = SingletonMonoBehaviour<MasterData>.Instance.Characters.FindID(new_parameter.LeaderNekoId);
			if(data != null)
				new_parameter.LeaderNekoPower = data.power;
            Weekly.AddRankerDetail(new_parameter);
        }

        /// ランキング報酬情報
        WeeklyRankingReward = new WeeklyReward[get_weekly_ranking.Reward.Length];

        int i = 0;
        foreach (var rewardItem in get_weekly_ranking.Reward)
        {
            WeeklyRankingReward[i] = new WeeklyReward();
            WeeklyRankingReward[i].rewardType = rewardItem.ItemType;
            WeeklyRankingReward[i].rewardItemId = (int)rewardItem.ItemId;
            WeeklyRankingReward[i].rewardNum = (int)rewardItem.ItemQunantity;
            i++;
        }
    }

    public void InitializeWeeklyRankingReward()
    {
        // After this, WeeklyRankingReward stays null until the next weekly import.
        WeeklyRankingReward = null;
    }
}
