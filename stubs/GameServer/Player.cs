// Part of the game server stand-in: the in-memory state of the users and the server's own catalogue
// (the prices and tables that the real server keeps in its database).
using System;
using System.Collections.Generic;
using System.Linq;

public static partial class GameServerStandIn
{
    // Item types of posts, rewards, campaigns and the login bonus table.
    const ushort CoinItem = 1, StaminaItem = 2, GoldTunaItem = 3, CardItem = 4;

    const ulong EnergyMax = 5, EnergyOverMax = 99;
    const int EnergyRecoverySeconds = 1200;
    const uint EnergyRecoveryGemPrice = 5;
    const uint TreasureCatPrice = 30;          // rescued cats paid for one treasure
    const ushort Levels = 3, StagesPerLevel = 6;
    const uint Cats = 24, CatUnlockPrice = 1000;
    static readonly Dictionary<uint, uint> CatGoldTunaPrices = new() { [19] = 50, [20] = 60, [21] = 70, [22] = 80, [23] = 90 };   // the master's super-rare cats, priced in gold tuna
    const uint Cards = 30, CardsPerPage = 6;
    const uint PresentsPerDay = 5, DailyMissionCats = 30, DailyMissionReward = 300;
    static readonly uint[] ItemIds = { 0, 1, 2, 3, 4 };     // from the master's NONE row: the card item list reads the user's items by id
    const uint ItemPrice = 300, ItemLevelupPrice = 500, ItemLevelMax = 10;

    static readonly (string ProductId, uint Qunantity, uint Discount)[] GemShop =
    {
        ("jp.pritazo.mitchiribowl.goldtuna5", 5, 0),
        ("jp.pritazo.mitchiribowl.goldtuna30", 30, 0),
        ("jp.pritazo.mitchiribowl.goldtuna60", 60, 1),
    };
    static readonly (uint ProductId, string ProductName, uint Price, uint Qunantity)[] CoinShop =
    {
        (1, "ネコ玉 1000", 5, 1000),
        (2, "ネコ玉 6500", 30, 6500),
    };
    static readonly DateTime started = DateTime.Now;
    static readonly (uint CampaignId, string CampaignName, string Code, DateTime LimitFrom, DateTime LimitTo, ushort ItemType, ushort ItemQunantity)[] Campaigns =
    {
        (1, "はじめましてキャンペーン", "MITCHIRI", started.AddDays(-1), started.AddYears(1), CoinItem, 500),
        (2, "おわったキャンペーン", "OWATTA", started.AddYears(-1), started.AddDays(-1), GoldTunaItem, 5),
    };

    static readonly List<Player> players = new List<Player>();
    static readonly HashSet<string> usedOrders = new HashSet<string>();

    sealed class Post
    {
        public uint Id, PostId;
        public ushort PostType;                 // 1 login bonus, 2 present from a friend, 3 from the game
        public string FriendFacebookId = "", Title, Message;
        public ushort MailType = 0, ItemType;
        public uint ItemId, ItemQunantity;
        public ushort PostRead;
    }

    sealed class Player
    {
        public uint Id;
        public string Pid, Uuid, ApiKey, FacebookId = "";
        public ulong Coin = 3000, Energy = EnergyMax;
        public uint GoldTuna, GoldTunaFree = 10;
        public DateTime EnergyChangeDate = DateTime.Now;
        public uint HighScore, ShootMax, ShootTotal, PlayTotal, CatRescuedNum;
        public uint LeaderCat = 1;
        public readonly Dictionary<uint, ushort> UnlockedCats = new Dictionary<uint, ushort> { [1] = 1 };
        public readonly Dictionary<uint, (ushort Level, uint Count)> Items = ItemIds.ToDictionary(id => id, id => ((ushort)1, 0u));
        public readonly Dictionary<(ushort Level, ushort Stage), (bool Clear, uint Score)> Stages = new() { [(1, 1)] = (false, 0) };
        public readonly HashSet<uint> CardsOpen = new HashSet<uint>();
        public readonly List<Post> Posts = new List<Post>();
        public readonly HashSet<uint> CampaignsUsed = new HashSet<uint>();
        public readonly HashSet<ushort> SharedLevels = new HashSet<ushort>();
        public string PlayId;
        public DateTime Today, LastLoginBonus;
        public ushort LoginDays, LoginLap = 1;
        public uint RescuedToday;
        public bool MissionDone;
        public readonly List<string> PresentedToday = new List<string>();
        uint nextPostId = 1;

        public string InviteCode => "N" + Id.ToString("X7");
        public string InquiryCode => "Q" + Id.ToString("D7");
        public uint Gems => GoldTuna + GoldTunaFree;
        public uint NewPostCount => (uint)Posts.Count(p => p.PostRead == 0);
        public uint PostCount => (uint)Posts.Count;
        public (ushort Level, ushort Stage) Reached => Stages.Keys.Max();
        public ushort DailyMissionProgress => (ushort)Math.Min(100, RescuedToday * 100 / DailyMissionCats);
        public string DailyMission => "ネコを" + DailyMissionCats + "匹たすけるにゃ！";

        /// <summary>Stamina comes back one point per interval up to the max; the day's counters start anew.</summary>
        public void Regenerate()
        {
            var now = DateTime.Now;
            if (Today != now.Date)
            {
                Today = now.Date;
                RescuedToday = 0;
                MissionDone = false;
                PresentedToday.Clear();
            }
            if (Energy >= EnergyMax) return;
            var points = (ulong)((now - EnergyChangeDate).TotalSeconds / EnergyRecoverySeconds);
            if (points == 0) return;
            Energy = Math.Min(EnergyMax, Energy + points);
            EnergyChangeDate = EnergyChangeDate.AddSeconds(points * EnergyRecoverySeconds);
        }

        public void UseEnergy()
        {
            if (Energy == 0) throw new Refused(NotEnoughEnergy);
            if (Energy == EnergyMax) EnergyChangeDate = DateTime.Now;
            Energy--;
        }

        public void PayCoin(ulong price)
        {
            if (Coin < price) throw new Refused(NotEnoughCoin);
            Coin -= price;
        }

        /// <summary>Free gold tuna goes first.</summary>
        public void PayGem(uint price)
        {
            if (Gems < price) throw new Refused(NotEnoughGem);
            var free = Math.Min(price, GoldTunaFree);
            GoldTunaFree -= free;
            GoldTuna -= price - free;
        }

        public void Give(ushort itemType, uint itemId, uint quantity)
        {
            switch (itemType)
            {
                case CoinItem: Coin += quantity; break;
                case StaminaItem: Energy = Math.Min(EnergyOverMax, Energy + quantity); break;
                case GoldTunaItem: GoldTunaFree += quantity; break;
                case CardItem:
                    var item = Items.TryGetValue(itemId, out var owned) ? owned : (Level: (ushort)1, Count: 0u);
                    Items[itemId] = (item.Level, item.Count + quantity);
                    break;
            }
        }

        public Post AddPost(ushort postType, string title, string message, ushort itemType, uint itemId, uint quantity, string friendFacebookId = "")
        {
            var post = new Post { Id = nextPostId, PostId = nextPostId, PostType = postType, Title = title, Message = message, ItemType = itemType, ItemId = itemId, ItemQunantity = quantity, FriendFacebookId = friendFacebookId };
            nextPostId++;
            Posts.Add(post);
            return post;
        }

        /// <summary>Opening a post hands over its item once.</summary>
        public void Read(Post post)
        {
            if (post.PostRead == 0) Give(post.ItemType, post.ItemId, post.ItemQunantity);
            post.PostRead = 1;
        }

        public Post FindPost(uint postId) => Posts.Find(p => p.PostId == postId) ?? throw new Refused(IncorrectParameter);
    }
}
