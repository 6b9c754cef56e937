// Part of the game server stand-in: one answer per API that the game calls. A handler reads the call's
// form fields, changes the state and returns the answer's fields (null: Method and Status only); a refusal
// throws Refused with the game's status code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

public static partial class GameServerStandIn
{
    static readonly Dictionary<string, Func<Call, object>> apis = new Dictionary<string, Func<Call, object>>
    {
        ["get_maintenance_info"] = c => new { MaintenanceStatus = (ushort)(MaintenanceBody != null ? 1 : 0), MaintenanceBody = MaintenanceBody ?? "" },
        ["get_store_url"] = c => new { StoreUrl = "market://details?id=jp.pritazo.mitchiribowl" },
        ["post_entry"] = Entry,
        ["post_login"] = c => { var p = ByDevice(c); return new { UserId = p.Id, ApiKey = NewApiKey(p), p.DailyMission, p.DailyMissionProgress }; },
        ["post_login_check_facebook"] = c => { var p = ByDevice(c); return new { Match = (uint)(FacebookOwner(c["facebook_id"], p) != null ? 1 : 0) }; },
        ["post_login_facebook"] = c => LinkFacebook(c, false),
        ["post_relogin_facebook"] = c => LinkFacebook(c, true),
        ["post_logout_facebook"] = c => { ByDevice(c).FacebookId = ""; return null; },
        ["get_user_data"] = c => Snapshot(c.Player),
        ["get_user_data2"] = c => Snapshot(c.Player),
        ["get_stage_list"] = c => new { StageList = c.Player.Stages.Keys.Select(k => k.Level).Distinct().OrderBy(l => l).SelectMany(l => Enumerable.Range(1, StagesPerLevel).Select(id => (Level: l, Stage: (ushort)id)))
            .Select(k => new { k.Level, StageId = k.Stage, Unlock = (ushort)(c.Player.Stages.ContainsKey(k) ? 1 : 0), Clear = (ushort)(c.Player.Stages.TryGetValue(k, out var v) && v.Clear ? 1 : 0), Score = c.Player.Stages.GetValueOrDefault(k).Score }) },
        ["get_cat_list"] = c => new { CatList = Enumerable.Range(1, (int)Cats).Select(i => new { CatId = (uint)i, Unlock = (ushort)(c.Player.UnlockedCats.ContainsKey((uint)i) ? 1 : 0), Level = c.Player.UnlockedCats.GetValueOrDefault((uint)i, (ushort)1) }) },
        ["get_item_list"] = c => Snapshot(c.Player),
        ["get_card_list"] = c => Snapshot(c.Player),
        ["get_event_list"] = c => new { NoticeUrl = "", EventList = new object[0] },
        ["get_campaign_list"] = c => new { CampaignList = Campaigns.Select(k => new { k.CampaignId, k.CampaignName, LimitFrom = Date(k.LimitFrom), LimitTo = Date(k.LimitTo), k.ItemType, k.ItemQunantity }) },
        ["get_daily_mission"] = c => Snapshot(c.Player),
        ["get_post_data"] = c => Snapshot(c.Player),
        ["get_post_data2"] = c => Snapshot(c.Player),
        ["get_purchase_info"] = c => new { c.Player.GoldTuna, c.Player.GoldTunaFree },
        ["get_shop_list"] = c => new
        {
            ExpireDateTime = Date(DateTime.Now.AddDays(1)),
            ShopList = GemShop.Select(g => new { g.ProductId, g.Qunantity, g.Discount }),
            CoinShopList = CoinShop.Select(k => new { k.ProductId, k.ProductName, k.Price, k.Qunantity, Discount = 0u }),
        },
        ["get_friend_ranking"] = FriendRanking,
        ["get_global_ranking"] = GlobalRanking,
        ["get_weekly_ranking"] = WeeklyRanking,
        ["get_weekly_ranking2"] = WeeklyRanking,
        ["put_play_start"] = PlayStart,
        ["put_play_result"] = PlayResult,
        ["put_buy_item"] = c =>
        {
            var p = c.Player;
            var id = c.Number("item_id");
            var item = Item(p, id);
            p.PayCoin(ItemPrice);
            p.Items[id] = (item.Level, item.Count + 1);
            return new { CatCoin = p.Coin, ItemId = id, ItemCount = item.Count + 1 };
        },
        ["put_item_levelup"] = c =>
        {
            var p = c.Player;
            var id = c.Number("item_id");
            var item = Item(p, id);
            if (item.Level >= ItemLevelMax) throw new Refused(IncorrectParameter);
            p.PayCoin(ItemLevelupPrice * item.Level);
            p.Items[id] = ((ushort)(item.Level + 1), item.Count);
            return new { CatCoin = p.Coin, GoldTuna = p.Gems, ItemId = id, ItemLevel = (ushort)(item.Level + 1), ItemCount = item.Count };
        },
        ["put_cat_unlock"] = c =>
        {
            var p = c.Player;
            var id = c.Number("cat_id");
            if (id < 1 || id > Cats || p.UnlockedCats.ContainsKey(id)) throw new Refused(IncorrectParameter);
            if (CatGoldTunaPrices.TryGetValue(id, out var goldTuna)) p.PayGem(goldTuna);
            else p.PayCoin(CatUnlockPrice);
            p.UnlockedCats[id] = 1;
            return new { CatCoin = p.Coin, GoldTuna = p.Gems };
        },
        ["put_leader_cat"] = c =>
        {
            var id = c.Number("cat_id");
            if (!c.Player.UnlockedCats.ContainsKey(id)) throw new Refused(IncorrectParameter);
            c.Player.LeaderCat = id;
            return null;
        },
        ["put_energy_recovery"] = c =>
        {
            var p = c.Player;
            if (p.Energy >= EnergyMax) throw new Refused(EnergyIsMax);
            p.PayGem(EnergyRecoveryGemPrice);
            p.Energy = EnergyMax;
            return Snapshot(p);
        },
        ["put_give_energy"] = GiveEnergy,
        ["put_login_bonus"] = LoginBonus,
        ["put_post_read"] = c =>
        {
            var post = c.Player.FindPost(c.Number("post_id"));
            if (post.PostType != c.Number("post_type")) throw new Refused(IncorrectParameter);
            c.Player.Read(post);
            return Snapshot(c.Player);
        },
        ["put_post_delete"] = DeletePost,
        ["put_post_delete2"] = DeletePost,
        ["put_post_all_receive"] = ReceiveAll,
        ["put_post_all_receive2"] = ReceiveAll,
        ["put_campaign_code"] = CampaignCode,
        ["put_treasure2"] = Treasure,
        ["put_share"] = c =>
        {
            var p = c.Player;
            var first = p.SharedLevels.Add((ushort)c.Number("level"));
            if (first) p.AddPost(3, "シェアのお礼", "シェアありがとにゃ！火力をどうぞ", StaminaItem, 0, 1);
            return new { p.NewPostCount, p.PostCount, SendMessage = (ushort)(first ? 1 : 0) };
        },
        ["put_tuna_liquidate"] = c =>
        {
            var p = c.Player;
            var id = c.Number("product_id");
            var index = Array.FindIndex(CoinShop, k => k.ProductId == id);
            if (index < 0) throw new Refused(IncorrectParameter);
            p.PayGem(CoinShop[index].Price);
            p.Coin += CoinShop[index].Qunantity;
            return Snapshot(p);
        },
        ["put_receipt_check2"] = c => { Receipt(c); return null; },
        ["put_purchase"] = Purchase,
        ["put_purchase2"] = Purchase,
        ["put_kpi_dialog"] = c => { c.List("dialog_list"); return null; },
        ["put_facebook_invite"] = c => { c.List("invite_list"); return Snapshot(c.Player); },
    };

    /// <summary>The user's state under the field names the game's response classes read.</summary>
    static object Snapshot(Player p) => new
    {
        CatCoin = p.Coin,
        GoldTuna = p.Gems,
        p.Energy,
        EnergyMax,
        EnergyChangeDate = Date(p.EnergyChangeDate),
        p.InviteCode,
        p.HighScore,
        p.ShootMax,
        p.ShootTotal,
        p.PlayTotal,
        LightYearMax = 0u,
        p.CatRescuedNum,
        p.NewPostCount,
        p.PostCount,
        p.InquiryCode,
        RankingEnd = Date(DateTime.Today.AddDays(((int)DayOfWeek.Monday - (int)DateTime.Today.DayOfWeek + 7) % 7 + 1)),
        p.DailyMission,
        p.DailyMissionProgress,
        ItemList = p.Items.OrderBy(i => i.Key).Select(i => new { ItemId = i.Key, ItemLevel = i.Value.Level, ItemCount = i.Value.Count }),
        AllComplete = (ushort)(p.CardsOpen.Count == Cards ? 1 : 0),
        CardList = Enumerable.Range(1, (int)Cards).Select(i => new { CardId = (uint)i, Unlock = (ushort)(p.CardsOpen.Contains((uint)i) ? 1 : 0) }),
        PostList = p.Posts,
    };

    static object Entry(Call c)
    {
        var pid = c["pid"];
        var known = players.Find(p => p.Pid == pid);
        if (string.IsNullOrEmpty(pid) || string.IsNullOrEmpty(c["uuid"]) || (known != null && known.Uuid != c["uuid"])) throw new Refused(IncorrectParameter);
        if (known == null) players.Add(new Player { Id = 100001 + (uint)players.Count, Pid = pid, Uuid = c["uuid"] });
        return null;
    }

    static Player FacebookOwner(string facebookId, Player other) =>
        string.IsNullOrEmpty(facebookId) ? null : players.Find(p => p != other && p.FacebookId == facebookId);

    /// <summary>Links the Facebook account to this device's user; a relogin takes the link over from another user.</summary>
    static object LinkFacebook(Call c, bool takeOver)
    {
        var p = ByDevice(c);
        var owner = FacebookOwner(c["facebook_id"], p);
        if (owner != null && !takeOver) throw new Refused(FacebookIdOfAnotherUser);
        if (owner != null) owner.FacebookId = "";
        p.FacebookId = c["facebook_id"];
        return new { UserId = p.Id, ApiKey = NewApiKey(p) };
    }

    static (ushort Level, uint Count) Item(Player p, uint id) =>
        p.Items.TryGetValue(id, out var item) ? item : throw new Refused(IncorrectParameter);

    static List<Player> ByScore() => players.OrderByDescending(p => p.HighScore).ThenBy(p => p.Id).ToList();

    static object Ranker(Player p, int index) => new
    {
        Rank = (uint)index + 1,
        UserType = (ushort)(p.FacebookId == "" ? 1 : 0),   // 0 Facebook user, 1 guest
        UserId = p.Id,
        p.FacebookId,
        UserName = "Player " + p.Id,
        PictureUrl = p.FacebookId == "" ? "" : baseUrl + PicturePath,
        Level = p.Reached.Level,
        StageId = p.Reached.Stage,
        Score = p.HighScore,
        p.LeaderCat,
    };

    /// <summary>Without Facebook's friend lists a user's friends are the other users linked to a Facebook account;
    /// the friends' ranking holds them and the user.</summary>
    static object FriendRanking(Call c)
    {
        var p = c.Player;
        var ranked = ByScore().Where(f => f == p || f.FacebookId != "").ToList();
        return new
        {
            PresentCount = (ushort)p.PresentedToday.Count,
            PresentUserList = p.PresentedToday.Select(id => new { PresentUserId = id }),
            MyRank = Ranker(p, ranked.IndexOf(p)),
            Ranking = ranked.Select(Ranker),
        };
    }

    static object GlobalRanking(Call c)
    {
        var ranked = ByScore();
        var offset = int.TryParse(c["offset"], out var o) && o > 0 ? o : 0;
        return new
        {
            LastRank = (uint)ranked.Count,
            MyRank = Ranker(c.Player, ranked.IndexOf(c.Player)),
            Ranking = ranked.Skip(offset).Take(20).Select((p, i) => Ranker(p, offset + i)),
        };
    }

    static object WeeklyRanking(Call c) => new
    {
        Reward = new[] { new { ItemType = GoldTunaItem, ItemId = 0u, ItemQunantity = 5u } },
        Ranking = ByScore().Take(20).Select(Ranker),
        c.Player.NewPostCount,
        c.Player.PostCount,
    };

    /// <summary>A play costs one stamina; each chosen item costs one of the user's stock, else its price in coins.</summary>
    static object PlayStart(Call c)
    {
        var p = c.Player;
        var stage = ((ushort)c.Number("level"), (ushort)c.Number("stage_id"));
        if (!p.Stages.ContainsKey(stage) || !p.UnlockedCats.ContainsKey(c.Number("leader_cat"))) throw new Refused(IncorrectParameter);
        var items = c.List("items").Select(e => e.GetProperty("item_id").GetUInt32()).Where(p.Items.ContainsKey).ToList();
        var price = (ulong)items.Count(id => p.Items[id].Count == 0) * ItemPrice;
        if (p.Energy == 0) throw new Refused(NotEnoughEnergy);
        p.PayCoin(price);
        p.UseEnergy();
        foreach (var id in items.Where(id => p.Items[id].Count > 0)) p.Items[id] = (p.Items[id].Level, p.Items[id].Count - 1);
        p.PlayId = Guid.NewGuid().ToString("N");
        return new { p.PlayId, p.Energy, EnergyMax, EnergyChangeDate = Date(p.EnergyChangeDate) };
    }

    public static string HashSHA1(string text) =>
        Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();

    /// <summary>The result of the play the server started, its numbers signed with the api key.</summary>
    static object PlayResult(Call c)
    {
        var p = c.Player;
        var stage = ((ushort)c.Number("level"), (ushort)c.Number("stage_id"));
        if (p.PlayId == null || c["play_id"] != p.PlayId || !p.Stages.TryGetValue(stage, out var record)) throw new Refused(IncorrectParameter);
        foreach (var name in new[] { "score", "cat_coin", "cat_rescued_num", "kills", "boss_kills" })
            if (c[name + "_h"] != HashSHA1(p.ApiKey + c[name])) throw new Refused(IncorrectParameter);
        var score = c.Number("score");
        var kills = c.Number("kills");
        var rescued = c.Number("cat_rescued_num");
        var win = c["win"] == "1" && c["retire"] != "1";
        p.PlayId = null;
        p.PlayTotal++;
        p.ShootTotal += kills;
        p.ShootMax = Math.Max(p.ShootMax, kills);
        p.HighScore = Math.Max(p.HighScore, score);
        p.Coin += c.Number("cat_coin");
        p.CatRescuedNum += rescued;
        p.RescuedToday += rescued;
        p.Stages[stage] = (record.Clear || win, Math.Max(record.Score, score));
        var next = stage.Item2 < StagesPerLevel ? (stage.Item1, (ushort)(stage.Item2 + 1)) : ((ushort)(stage.Item1 + 1), (ushort)1);
        var unlock = win && next.Item1 <= Levels && !p.Stages.ContainsKey(next);
        if (unlock) p.Stages[next] = (false, 0);
        var attained = !p.MissionDone && p.DailyMissionProgress >= 100;
        if (attained)
        {
            p.MissionDone = true;
            p.Give(CoinItem, 0, DailyMissionReward);
        }
        return new
        {
            StageUnlock = (ushort)(unlock ? 1 : 0),
            DailyMissionAttainment = (ushort)(attained ? 1 : 0),
            DailyMissionItemType = attained ? CoinItem : (ushort)0,
            DailyMissionItemId = 0u,
            DailyMissionItemQunantity = attained ? DailyMissionReward : 0u,
        };
    }

    /// <summary>Stamina sent to friends as posts, a limited number a day and once a day each.</summary>
    static object GiveEnergy(Call c)
    {
        var p = c.Player;
        var friends = c.List("post_list").Select(e => e.GetProperty("friend_id").GetString()).ToList();
        if (friends.Any(p.PresentedToday.Contains)) throw new Refused(PresentAlreadySent);
        if (p.PresentedToday.Count + friends.Count > PresentsPerDay) throw new Refused(PresentLimit);
        foreach (var friend in friends)
        {
            FacebookOwner(friend, p)?.AddPost(2, "火力のプレゼント", c["facebook_name"] + "から火力がとどいたにゃ", StaminaItem, 0, 1, p.FacebookId);
            p.PresentedToday.Add(friend);
        }
        return new { PresentCount = (ushort)p.PresentedToday.Count, PresentUserList = p.PresentedToday.Select(id => new { PresentUserId = id }) };
    }

    /// <summary>Once a day the next day of the seven-day table, delivered as a post.</summary>
    static object LoginBonus(Call c)
    {
        var p = c.Player;
        var table = Enumerable.Range(1, 7).Select(d => new { Days = (ushort)d, RewardType = CoinItem, RewardId = 0ul, RewardCount = (ushort)(100 * d) }).ToArray();
        var receive = p.LastLoginBonus != DateTime.Today;
        if (receive)
        {
            p.LastLoginBonus = DateTime.Today;
            if (p.LoginDays == table.Length)
            {
                p.LoginDays = 0;
                p.LoginLap++;
            }
            p.LoginDays++;
            p.AddPost(1, "ログインボーナス", p.LoginDays + "日目のログインボーナスにゃ", CoinItem, 0, table[p.LoginDays - 1].RewardCount);
        }
        var today = table[p.LoginDays - 1];
        return new { LoginTable = table, p.LoginLap, p.LoginDays, BonusReceive = (ushort)(receive ? 1 : 0), BonusType = today.RewardType, BonusItem = today.RewardId, BonusCount = today.RewardCount };
    }

    static object DeletePost(Call c)
    {
        c.Player.Posts.Remove(c.Player.FindPost(c.Number("post_id")));
        return Snapshot(c.Player);
    }

    static object ReceiveAll(Call c)
    {
        var posts = c.List("post_list").Select(e => c.Player.FindPost(e.GetProperty("post_id").GetUInt32())).ToList();
        posts.ForEach(c.Player.Read);
        return Snapshot(c.Player);
    }

    static object CampaignCode(Call c)
    {
        var p = c.Player;
        var id = c.Number("campaign_id");
        var index = Array.FindIndex(Campaigns, k => k.CampaignId == id);
        if (index < 0 || Campaigns[index].Code != c["campaign_code"]) throw new Refused(CampaignCodeWrong);
        var campaign = Campaigns[index];
        if (DateTime.Now < campaign.LimitFrom || DateTime.Now > campaign.LimitTo) throw new Refused(CampaignOutOfTime);
        if (!p.CampaignsUsed.Add(id)) throw new Refused(CampaignCodeUsed);
        p.AddPost(3, campaign.CampaignName, "キャンペーンのプレゼントにゃ", campaign.ItemType, 0, campaign.ItemQunantity);
        return Snapshot(p);
    }

    /// <summary>A treasure costs rescued cats and holds a card not yet collected or, else, cat coins.
    /// Completing a page of the card collection brings a bonus post.</summary>
    static object Treasure(Call c)
    {
        var p = c.Player;
        if (p.CatRescuedNum < TreasureCatPrice) throw new Refused(NotEnoughRescuedCats);
        p.CatRescuedNum -= TreasureCatPrice;
        var closed = Enumerable.Range(1, (int)Cards).Select(i => (uint)i).Where(i => !p.CardsOpen.Contains(i)).ToList();
        uint card = 0, coin = 0, page = 0;
        bool complete = false;
        if (closed.Count > 0 && Random.Shared.Next(10) < 7)
        {
            card = closed[Random.Shared.Next(closed.Count)];
            p.CardsOpen.Add(card);
            page = (card - 1) / CardsPerPage + 1;
            complete = Enumerable.Range((int)((page - 1) * CardsPerPage + 1), (int)CardsPerPage).All(i => p.CardsOpen.Contains((uint)i));
            if (complete) p.AddPost(3, "コンプリートボーナス", page + "ページめをコンプリートしたにゃ！", GoldTunaItem, 0, 5);
        }
        else
        {
            coin = (uint)Random.Shared.Next(1, 6) * 100;
            p.Coin += coin;
        }
        return new
        {
            CatCoin = p.Coin,
            EmissionType = (ushort)(card > 0 ? 1 : 2),
            EmissionCardId = card,
            EmissionCatCoin = coin,
            Complete = (ushort)(complete ? 1 : 0),
            CompletePage = (ushort)page,
            AllComplete = (ushort)(p.CardsOpen.Count == Cards ? 1 : 0),
            p.PostCount,
            p.NewPostCount,
            CatRescued = p.CatRescuedNum,
        };
    }

    /// <summary>A store receipt (base64 of the store's purchase JSON) of a product on sale, signed, not used before.</summary>
    static (string ProductId, string OrderId, uint Quantity) Receipt(Call c)
    {
        string productId, orderId;
        try
        {
            var purchase = JsonDocument.Parse(Convert.FromBase64String(c["purchase"])).RootElement;
            productId = purchase.GetProperty("productId").GetString();
            orderId = purchase.GetProperty("orderId").GetString();
        }
        catch (Exception e) when (e is FormatException || e is JsonException || e is KeyNotFoundException || e is InvalidOperationException)
        {
            throw new Refused(IncorrectParameter);
        }
        var index = Array.FindIndex(GemShop, g => g.ProductId == productId);
        if (index < 0 || string.IsNullOrEmpty(c["signature"]) || usedOrders.Contains(orderId)) throw new Refused(IncorrectParameter);
        return (productId, orderId, GemShop[index].Qunantity);
    }

    static object Purchase(Call c)
    {
        var receipt = Receipt(c);
        usedOrders.Add(receipt.OrderId);
        c.Player.GoldTuna += receipt.Quantity;
        return new { GoldTuna = c.Player.Gems, ProductIdList = new[] { receipt.ProductId } };
    }
}
