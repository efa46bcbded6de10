/*
 * Exercises the game economy with xUnit: counters, conditions, prices, rewards, chests, awards,
 * achievements, battle results, battle awards, static data and the type factories. Each test
 * builds game data and a player from JSON strings through the Data and Player helpers. It
 * deserializes a model with Json.Deserialize, runs it against the player, then reads stored values
 * back by slash-separated paths. Shared JSON constants (Levels, ConditionPlayer, Awards, Modes,
 * BattlePlayer) feed several tests, so changing one shifts the expected numbers in each test that
 * uses it. Day-based tests fake a new day by writing Day - 1 into a stored period instead of
 * waiting.
 */
using Common.Client.Data;
using Common.Client.Extension;
using Common.Client.Serializers;
using Common.Models.Condition;
using Common.Models.Counter;
using Common.Models.Data;
using Common.Models.Factory;
using Common.Models.Messages;
using Common.Models.Price;
using Common.Models.Results;
using Common.Models.Reward;
using Newtonsoft.Json.Linq;
using Warship.Models.Data.Achievements;
using Warship.Models.Data.Awards;
using Warship.Models.Data.Chest;
using Warship.Models.Data.Effects;
using Warship.Models.Data.Levels;
using Warship.Models.Data.Market;
using Warship.Models.Data.Triggers;
using Warship.Models.Rewards;
using Warship.Runtime.IO;
using Warship.Runtime.State.Resources;
using Xunit;

public class EconomyTests
{
    /// <summary>
    /// Whole days since the Unix epoch in UTC, from integer division of seconds by 86400. The
    /// period counters here store this same day index, so writing Day - 1 makes a stored period
    /// look like yesterday.
    /// </summary>
    static long Day => TimeUtils.ToUnixTimeSeconds(DateTime.UtcNow) / 86400;

    /// <summary>
    /// Builds game data from one JSON object, with each top-level property becoming a named
    /// collection; for example {levels:{...}} adds a collection called levels. Each property value
    /// must be an object or array, because a plain value is not a JContainer and the cast throws.
    /// </summary>
    static CommonData Data(string json)
    {
        var data = new CommonData();
        foreach (var collection in JObject.Parse(json).Properties())
            data.Add(collection.Name, (JContainer)collection.Value);
        return data;
    }

    /// <summary>
    /// Makes a player from JSON state through Tests.BattleData.MakePlayer and passes empty game
    /// data when none is given. Tests that need levels, counters or modes must therefore pass
    /// Data(...).
    /// </summary>
    static PlayerData Player(string json, CommonData data = null) =>
        Tests.BattleData.MakePlayer(data ?? new CommonData(), JObject.Parse(json));

    // Job 1
    [Fact]
    public void Counters_ReadAndChangePlayerValuesOverTime()
    {
        // Four counter kinds share one player under c/. The timer is seeded 250 seconds back with
        // value 1, so with period 100 two whole periods have passed, and 1 + 2 = 3 as asserted
        // below.
        var counters = Json.Deserialize<Dictionary<string, Counter>>(@"{
            max: {type:'max', path:'c/max'},
            reset: {type:'reset', path:'c/reset', period:86400, default:3, maximum:3},
            timer: {type:'timer', path:'c/timer', period:100, default:0, maximum:5},
            auto: {type:'autoreset', path:'c/auto', period:86400, default:0, maximum:10, duration:1}}");
        var player = Player(@"{c:{max:4, timer:{time:'" + DateTime.UtcNow.AddSeconds(-250).ToString("o") + "', value:1}}}");

        // max adds to the stored number: 4 + 3 = 7.
        Assert.True(counters["max"].Change(player, 3).Success);
        Assert.Equal(7, counters["max"].GetValue(player));
        // reset has no stored value yet, so it reads as its default 3. One spend then stores a
        // PeriodCounterValue holding 2.
        Assert.Equal(3, counters["reset"].GetValue(player));
        Assert.True(counters["reset"].Change(player, -1).Success);
        Assert.Equal(2, player.Read<PeriodCounterValue>("c/reset").Value);
        Assert.Equal(3, counters["timer"].GetValue(player));
        // Changing the timer by 0 still rewrites its stored time. The 50 leftover seconds of the
        // 250 (250 - 2 × 100) are kept, so the new time sits about 50 seconds back, checked within
        // one second either side.
        Assert.True(counters["timer"].Change(player, 0).Success);
        Assert.InRange(player.Read<TimeCounterValue>("c/timer").Time, DateTime.UtcNow.AddSeconds(-51), DateTime.UtcNow.AddSeconds(-49));
        // Adding 20 to autoreset succeeds, but the value is held at its maximum of 10.
        Assert.True(counters["auto"].Change(player, 20).Success);
        Assert.Equal(10, counters["auto"].GetValue(player));
        // An unknown type name deserializes to DefaultCounter instead of failing.
        Assert.IsType<DefaultCounter>(Json.Deserialize<Counter>("{type:'unknown'}"));
    }

    [Theory]
    [InlineData("reset", 0, 0, -1, false, 0)]   // same day, nothing left: rejected
    [InlineData("reset", 1, 0, -1, true, 2)]    // a new day starts again from default 3
    [InlineData("autoreset", 1, 5, 1, true, 6)] // within duration the value is kept
    [InlineData("autoreset", 2, 5, 1, true, 4)] // past duration it falls back to default 3
    public void PeriodCounters_ResetOnNewPeriod(string type, int daysAgo, int stored, int change, bool success, int expected)
    {
        // The stored period Day - daysAgo places the saved value that many days back, relative to
        // the real current UTC day.
        var counter = Json.Deserialize<Counter>("{type:'" + type + "', path:'n', period:86400, default:3, maximum:10, duration:1}");
        var player = Player("{n:{period:" + (Day - daysAgo) + ", value:" + stored + "}}");

        Assert.Equal(success, counter.Change(player, change).Success);
        Assert.Equal(expected, counter.GetValue(player));
    }

    /// <summary>
    /// Experience thresholds per level: 0 to 99 is level 1, 100 to 299 is level 2, and 300 and up
    /// is level 3. Tests below rely on 150 being level 2 and 299 still being level 2.
    /// </summary>
    const string Levels = "{1:{experience:0}, 2:{experience:100}, 3:{experience:300}}";

    /// <summary>
    /// Player shared by the condition tests: 150 experience (level 2 with Levels) and 10 battles.
    /// Ship 1 has hull 2, sail 1, and handweel 0 plus an upgradeEnd entry; there is no ship 2.
    /// </summary>
    const string ConditionPlayer = @"{experience:150, statistics:{battles:10},
        ships:{1:{hull:{level:2}, sail:{level:1}, handweel:{level:0, upgradeEnd:1}}}}";

    // Job 2
    [Fact]
    public void Conditions_DecideForPlayer()
    {
        // Every child must hold for the and condition. With ConditionPlayer, 10 battles modulo 5
        // leaves 0, and not_ship passes because ship 2 is absent. handweel with value 1 passes
        // even though the stored level is 0, while the failing case with value 2 does not.
        var condition = Json.Deserialize<Condition>(@"{type:'and', conditions:[
            {type:'level', value:2}, {type:'hull', ship:1, value:2}, {type:'sail', ship:1, value:1},
            {type:'handweel', ship:1, value:1}, {type:'not_ship', ship:2}, {type:'battles_modulo', value:5, remainder:0},
            {type:'bool', flag:true}, {type:'date', startDate:'2000-01-01T00:00:00Z'}, {type:'period', period:60, from:0, to:60}]}");
        // Levels data is required here because the level condition turns experience 150 into level
        // 2.
        var player = Player(ConditionPlayer, Data("{levels:" + Levels + "}"));

        Assert.IsType<AndCondition>(condition);
        Assert.True(condition.Check(player));
    }

    [Theory]
    [InlineData("{type:'level', value:3}")]
    [InlineData("{type:'hull', ship:1, value:3}")]
    [InlineData("{type:'sail', ship:2, value:0}")]
    [InlineData("{type:'handweel', ship:1, value:2}")]
    [InlineData("{type:'not_ship', ship:1}")]
    [InlineData("{type:'battles_modulo', value:3, remainder:0}")]
    [InlineData("{type:'bool', flag:false}")]
    [InlineData("{type:'date', startDate:'2000-01-01T00:00:00Z', endDate:'2001-01-01T00:00:00Z'}")]
    [InlineData("{type:'period', period:60, from:0, to:0}")]
    public void Conditions_FailWhenTheRuleDoesNotHold(string json)
    {
        // Each case breaks one rule. Level 3 needs 300 experience, 10 battles modulo 3 leaves 1,
        // the date range ended in 2001, and ship 2 is not in the player's data, so even sail value
        // 0 fails.
        var player = Player(ConditionPlayer, Data("{levels:" + Levels + "}"));
        Assert.False(Json.Deserialize<Condition>(json).Check(player));
    }

    // Job 3
    [Fact]
    public void Prices_CheckAndPay_RejectedWhenShort()
    {
        // The and price spends 5 gold and 1 key. The counter price finds the key counter through
        // the reference path counters/keys in the game data.
        var price = Json.Deserialize<Price>(@"{type:'and', prices:[
            {type:'money', kind:'gold', value:5}, {type:'counter', reference:'counters/keys', value:1}]}");
        var player = Player("{money:{gold:7}, keys:2}", Data("{counters:{keys:{type:'max', path:'keys'}}}"));

        Assert.True(price.Check(player));
        // Paying from gold 7 and keys 2 leaves 2 and 1. Result holds one entry per changed path:
        // keys and money/gold.
        var paid = price.Pay(player);
        Assert.True(paid.Success);
        Assert.Equal(new[] { "keys", "money/gold" }, paid.Result.Keys.OrderBy(k => k));
        Assert.Equal(2, player.Read<int>("money/gold"));
        Assert.Equal(1, player.Read<int>("keys"));

        // Gold 2 is now short of 5, so Check fails and Pay changes nothing. The key is not spent
        // either, so a failing and price leaves every part unpaid.
        Assert.False(price.Check(player));
        Assert.False(price.Pay(player).Success);
        Assert.Equal(2, player.Read<int>("money/gold"));
        Assert.Equal(1, player.Read<int>("keys"));
        Assert.IsType<DefaultPrice>(Json.Deserialize<Price>("{type:'free'}"));
        // free costs nothing, and money 2 takes the last 2 gold.
        Assert.True(Json.Deserialize<Price>("{type:'and', prices:[{type:'free'}, {type:'money', kind:'gold', value:2}]}").Pay(player).Success);
        Assert.Equal(0, player.Read<int>("money/gold"));
    }

    [Fact]
    public void Rewards_Award()
    {
        // The random reward has a single weighted entry, so it always gives that 1 gold and the
        // test stays deterministic.
        var reward = Json.Deserialize<Reward>(@"{type:'and', rewards:[
            {type:'money', kind:'silver', value:10}, {type:'experience', value:50}, {type:'premium', value:60},
            {type:'ship_buy', ship:3}, {type:'random', rewards:[{type:'weight', weight:1, reward:{type:'money', kind:'gold', value:1}}]}]}");
        var player = Player("{money:{silver:5}}");

        var result = reward.Award(player);

        Assert.True(result.Success);
        Assert.Equal(15, player.Read<int>("money/silver"));
        Assert.Equal(1, player.Read<int>("money/gold"));
        Assert.Equal(50, player.Read<int>("experience"));
        // Premium value 60 puts premium/end about one hour ahead, checked between 59 and 61
        // minutes.
        Assert.InRange(player.Read<DateTime>("premium/end"), DateTime.UtcNow.AddMinutes(59), DateTime.UtcNow.AddMinutes(61));
        // ship_buy writes -1 to the ship's battles, and buying the same ship again fails.
        Assert.Equal(-1, player.Read<int>("ships/3/battles"));
        Assert.False(Json.Deserialize<Reward>("{type:'ship_buy', ship:3}").Award(player).Success);
    }

    [Fact]
    public void TransactionResult_Merges()
    {
        // The failed result also writes a, with a different value, so the merge shows which side
        // wins a key clash.
        var ok = new TransactionResult(true, new Dictionary<string, object> { { "a", 1 } });
        var failed = new TransactionResult(false, new Dictionary<string, object> { { "a", 2 }, { "b", 3 } });

        // + succeeds only if both sides do, and | succeeds if either does. In the merge, the
        // right-hand value for a (2) replaces the left one, and adding null returns the left
        // result itself.
        Assert.False((ok + failed).Success);
        Assert.True((ok | failed).Success);
        Assert.Equal(2, (ok + failed).Result["a"]);
        Assert.Same(ok, ok + (TransactionResult)null);
    }

    // Job 4
    [Fact]
    public void Chest_OpensPaysAwardsAndAddsBonus_OnlyWhenPaid()
    {
        var chests = Json.Deserialize<Chests>(@"{wood:{name:'wood', price:{type:'money', kind:'silver', value:100},
            reward:{type:'money', kind:'gold', value:2}, bonus:{type:'experience', value:10}}}");
        var player = Player("{money:{silver:150}}");

        // 150 silver pays the 100 price, leaving 50, and the bonus adds 10 experience.
        Assert.True(chests["wood"].Open(player).Success);
        Assert.Equal(50, player.Read<int>("money/silver"));
        Assert.Equal(2, player.Read<int>("money/gold"));
        Assert.Equal(10, player.Read<int>("experience"));

        // With 50 silver the price can't be paid, and no gold is given.
        Assert.False(chests["wood"].Open(player).Success);
        Assert.Equal(2, player.Read<int>("money/gold"));
        // Passing true opens the chest without the price: gold rises from 2 to 4 and silver stays
        // at 50.
        Assert.True(chests["wood"].Open(player, true).Success);
        Assert.Equal(4, player.Read<int>("money/gold"));
        Assert.Equal(50, player.Read<int>("money/silver"));
    }

    /// <summary>
    /// Three awards share this data. freeGold pays with a per-day counter found through its own
    /// counters entry, and corsair7 costs 10 silver. daily walks its rewards list day by day
    /// through daysCounter and allows one take per day through requirementCounter.
    /// </summary>
    const string Awards = @"{awards:{
        freeGold:{price:{type:'counter', reference:'awards/freeGold/counters/perDay', value:1}, reward:{type:'money', kind:'gold', value:5},
            counters:{perDay:{type:'reset', path:'counters/freeGold', period:86400, default:2, maximum:2}}},
        corsair7:{price:{type:'money', kind:'silver', value:10}, reward:{type:'premium', value:30}},
        daily:{daysCounter:{type:'max', path:'daily/days'}, requirementCounter:{type:'reset', path:'daily/taken', period:86400, default:1, maximum:1},
            rewards:[{type:'money', kind:'silver', value:10}, {type:'money', kind:'silver', value:20}, {type:'ship_buy', ship:2, battles:3}]}}}";

    // Job 5
    [Fact]
    public void Awards_TakeUntilTheCounterRunsOut()
    {
        // Awards resolve counter references in this same data, so the player must be built with
        // it.
        var data = Data(Awards);
        var awards = data.Read<AwardsData>("awards");
        var player = Player("{money:{silver:10}}", data);

        // Default 2 allows two takes today, giving 2 × 5 = 10 gold, and the third take fails.
        Assert.True(awards.FreeGold.Take(player).Success);
        Assert.True(awards.FreeGold.Take(player).Success);
        Assert.False(awards.FreeGold.Take(player).Success);
        Assert.Equal(10, player.Read<int>("money/gold"));
        // The player's 10 silver covers corsair7 once and leaves 0.
        Assert.True(awards.Corsair7.Take(player).Success);
        Assert.False(awards.Corsair7.Take(player).Success);
        Assert.Equal(0, player.Read<int>("money/silver"));
    }

    [Fact]
    public void DailyGift_CommercialDoubles_OncePerDay_ShipNotDoubled()
    {
        var data = Data(Awards);
        var daily = data.Read<AwardsData>("awards").Daily;
        var player = Player("{}", data);

        // Commercial true doubles the first reward, so 10 silver becomes 20. A second take the
        // same day fails because requirementCounter allows 1 per day.
        Assert.True(daily.Take(player, true).Success);
        Assert.Equal(20, player.Read<int>("money/silver"));
        Assert.False(daily.Take(player, true).Success);

        // Moving the stored period to yesterday resets the per-day counter without waiting a real
        // day.
        player.Update("daily/taken/period", Day - 1);
        // On day two, without commercial, the second reward of 20 is added once: 20 + 20 = 40.
        Assert.True(daily.Take(player, false).Success);
        Assert.Equal(40, player.Read<int>("money/silver"));

        player.Update("daily/taken/period", Day - 1);
        // Day three gives ship_buy with battles 3, which commercial does not double, and
        // daily/days has counted 3 takes.
        Assert.True(daily.Take(player, true).Success);
        Assert.Equal(3, player.Read<int>("ships/2/battles"));
        Assert.Equal(3, player.Read<int>("daily/days"));
    }

    // Job 6
    [Fact]
    public void Achievements_AwardEachLevelReached_AndStoreIt()
    {
        // wins10 points to ten through another reference, so trigger references resolve in a
        // chain.
        var data = Data(@"{triggers:{wins1:{type:'value', path:'statistics/wins', value:1}, wins5:{type:'value', path:'statistics/wins', value:5},
            wins10:{type:'reference', reference:'triggers/ten'}, ten:{type:'value', path:'statistics/wins', value:10}}}");
        // Levels are listed in order, each with one trigger and one reward, and the reached level
        // index is stored under the achievement's path.
        var achievement = Json.Deserialize<AchievementData>(@"{name:'wins', path:'achievements/wins', levels:[
            {trigger:{type:'reference', reference:'triggers/wins1'}, reward:{type:'money', kind:'gold', value:1}},
            {trigger:{type:'reference', reference:'triggers/wins5'}, reward:{type:'money', kind:'gold', value:5}},
            {trigger:{type:'reference', reference:'triggers/wins10'}, reward:{type:'money', kind:'gold', value:10}}]}");
        var player = Player("{statistics:{wins:6}}", data);

        // With 6 wins the first two triggers hold, so both rewards come from one check: 1 + 5 = 6
        // gold and level 2. A repeat check finds nothing new and fails.
        Assert.True(achievement.Check(player).Success);
        Assert.Equal(6, player.Read<int>("money/gold"));
        Assert.Equal(2, player.Read<int>("achievements/wins/level"));
        Assert.False(achievement.Check(player).Success);

        player.Update("statistics/wins", 10);
        // At 10 wins only the third level is new, giving 6 + 10 = 16 gold. A further check once
        // all levels are reached returns the asserted message.
        Assert.True(achievement.Check(player).Success);
        Assert.Equal(16, player.Read<int>("money/gold"));
        Assert.Equal("You reach hight level", achievement.Check(player).Message);
    }

    [Fact]
    public void Experience_RaisesOneLevelEventPerLevelGained()
    {
        // 10 experience is level 1 under Levels.
        var player = Player("{experience:10}", Data("{levels:" + Levels + "}"));
        var events = new List<string>();
        // OnUpdate passes each update name as a string, so collecting them lets the test count
        // level events.
        player.OnUpdate += events.Add;

        // 10 + 300 = 310 passes both the 100 and 300 thresholds. One award therefore jumps to
        // level 3 and raises a level update for each of the two levels gained.
        Json.Deserialize<Reward>("{type:'experience', value:300}").Award(player);

        Assert.Equal(3, player.Level);
        Assert.Equal(2, events.Count(e => e == "level"));
    }

    // Job 7
    [Fact]
    public void BattleResult_AppliesAmmoConsumablesBuffsAndStatistics()
    {
        // Before the battle the totals are 4 battles and 2 wins, with a losing streak of 2.
        var player = Player(@"{ammo:{bomb:5}, consumables:{plank:3, sailcloth:2, speedBuff:1}, buffs:{blackMark:1},
            statistics:{battles:4, wins:2, winningStreak:-2, consumables:{plank:1}}}");
        var battle = new BattleResult {
            Ship = 1, Mode = 2,
            Ammo = new Ammo { Bomb = 2 },
            Consumables = new Consumables { Plank = 1, Sailcloth = 2 },
            Buffs = new Buffs(),
            Statistics = new BattleStatistics { Win = true, Damage = 100, Kills = 2 }
        };

        Assert.True(BattleAwards.ApplyResult(player, battle).Success);

        var stats = player.Read<Warship.Models.State.Statistics>("statistics");
        // Battles go from 4 to 5 and wins from 2 to 3, and the streak of -2 becomes 1 after a win.
        // Damage and kills start from zero, so they equal this battle's numbers.
        Assert.Equal((5, 3, 1, 100, 2), (stats.Battles, stats.Wins, stats.WinningStreak, stats.Damage, stats.Kills));
        // Per-ship and per-mode statistics are keyed by Ship 1 and Mode 2 from the result.
        Assert.Equal((1, 1, 100, 2), (stats.Ships[1].Wins, stats.Ships[1].Battles, stats.Ships[1].Damage, stats.Ships[1].Kills));
        Assert.Equal((1, 2), (stats.Modes[2].Wins, stats.Modes[2].Kills));
        Assert.Equal((3, 0, 1), (stats.Consumables.Plank, stats.Consumables.Sailcloth, stats.Consumables.SpeedBuff));
        Assert.Equal(2, player.Read<int>("ammo/bomb"));
        Assert.Equal(0, player.Read<int>("consumables/speedBuff"));
        Assert.Equal(0, player.Read<int>("buffs/blackMark"));
    }

    /// <summary>
    /// A win extends a positive streak, and a loss extends a negative one. A change of outcome
    /// restarts the streak at 1 or -1; for example, -2 followed by a win gives 1.
    /// </summary>
    [Theory]
    [InlineData(3, true, 4)]
    [InlineData(3, false, -1)]
    [InlineData(-2, true, 1)]
    [InlineData(-2, false, -3)]
    public void BattleResult_CountsWinAndLossStreaks(int streak, bool win, int expected)
    {
        // The total and the ship 1 streak start at the same value, so one expected number checks
        // both.
        var player = Player("{statistics:{winningStreak:" + streak + ", ships:{1:{winningStreak:" + streak + "}}}}");
        var battle = new BattleResult { Ship = 1, Statistics = new BattleStatistics { Win = win, Damage = 10 } };

        BattleAwards.ApplyResult(player, battle);

        Assert.Equal(expected, player.Read<int>("statistics/winningStreak"));
        Assert.Equal(expected, player.Read<int>("statistics/ships/1/winningStreak"));
    }

    /// <summary>
    /// Mode 1 pays per 100 damage: casual gives 10 silver and 5 experience, premium gives 15 and
    /// 10. Morale is a recovering resource with maximum and default 100.
    /// </summary>
    const string Modes = @"battle_modes:{1:{awards:{morale:[{value:0, award:0.5}, {value:50, award:0.5}], main:{
        casual:{type:'and', rewards:[{type:'battle_damage', damage:100, rewards:[{type:'money', kind:'silver', value:10}, {type:'experience', value:5}]}]},
        premium:{type:'and', rewards:[{type:'battle_damage', damage:100, rewards:[{type:'money', kind:'silver', value:15}, {type:'experience', value:10}]}]}}}}},
        resources:{morale:{path:'morale', maximum:100, default:100, time:60, increment:1}}";

    /// <summary>
    /// Premium ends one hour ahead or one hour ago, and the morale time is shifted by
    /// moraleSecondsAhead. Ship 1 has 5 battles, flag red and skin gold; ship 2 has battles -1.
    /// </summary>
    static string BattlePlayer(bool premium, int moraleSecondsAhead = 0) =>
        "{premium:{end:'" + DateTime.UtcNow.AddHours(premium ? 1 : -1).ToString("o") + "'}, morale:{path:'resources/morale', time:'"
        + DateTime.UtcNow.AddSeconds(moraleSecondsAhead).ToString("o") + "'}, ships:{1:{battles:5, flag:'red', skin:'gold'}, 2:{battles:-1}}}";

    [Fact]
    public void BattleAward_AppliesMoraleCommercialAndFlagSkinEffects()
    {
        // The red flag adds 0.5 to the silver factor, and the gold skin adds 1.0 to experience.
        var data = Data("{" + Modes + @", effects:{flags:{red:{effect:{type:'battle_reward', silver:0.5}}},
            skins:{gold:{effect:{type:'and', effects:[{type:'battle_reward', experience:1.0}, {type:'ship', health:0.1}]}}}}}");
        var player = Player(BattlePlayer(false), data);
        var battle = new BattleStoreResult { Mode = 1, Ship = 1, Stats = new BattleStatistics { Damage = 200 } };

        // Without premium and at full morale, 200 damage is two casual steps. Silver: 2 × 10 = 20,
        // × 2 commercial = 40, × 1.5 flag = 60. Experience: 2 × 5 = 10, × 2 = 20, × 2 skin = 40.
        // One battle is taken from ship 1, so 5 becomes 4.
        Assert.True(BattleAwards.Apply(player, battle, true).Success);

        Assert.Equal(60, player.Read<int>("money/silver"));
        Assert.Equal(40, player.Read<int>("experience"));
        Assert.Equal(4, player.Read<int>("ships/1/battles"));
    }

    /// <summary>
    /// Damage 200 gives the casual base of 2 × 10 = 20. Commercial doubles silver in both pairs of
    /// rows: 20 becomes 40 without premium, and 60 becomes 120 with it.
    /// </summary>
    [Theory]
    [InlineData(false, false, 20)]
    [InlineData(false, true, 40)]
    [InlineData(true, false, 60)]
    [InlineData(true, true, 120)]
    public void BattleAward_PremiumAndCommercialFactors(bool premium, bool commercial, int silver)
    {
        var player = Player(BattlePlayer(premium), Data("{" + Modes + "}"));
        var battle = new BattleStoreResult { Mode = 1, Ship = 2, Stats = new BattleStatistics { Damage = 200 } };

        BattleAwards.Apply(player, battle, commercial);

        Assert.Equal(silver, player.Read<int>("money/silver"));
        // Ship 2 starts at battles -1, and the test expects it unchanged, unlike ship 1's count.
        Assert.Equal(-1, player.Read<int>("ships/2/battles"));
    }

    // Job 8
    [Fact]
    public void StaticData_Parses()
    {
        // Max is the highest level key, and 299 is below the 300 threshold, so GetLevel returns 2.
        var levels = Json.Deserialize<LevelsData>(Levels);
        Assert.Equal(3, levels.Max);
        Assert.Equal(2, LevelsData.GetLevel(299, levels));

        // Shop entries keep their concrete price and reward types, so they can be cast back to
        // MoneyPrice and PremiumReward.
        var shop = Json.Deserialize<Shop>("{premium10:{price:{type:'money', kind:'gold', value:100}, reward:{type:'premium', value:14400}}}");
        Assert.Equal(14400, ((PremiumReward)shop["premium10"].Reward).Value);
        Assert.Equal("gold", ((MoneyPrice)shop["premium10"].Price).Kind);

        var effect = Json.Deserialize<Effect>("{type:'and', effects:[{type:'ship', damage:0.5}, {type:'battle_reward', silver:1}]}");
        var ship = new Warship.Runtime.Entity.Ship.ShipEntity();
        ship.Main.Damage = 10;
        var mult = new MultiplierAward { Silver = 1 };
        // Applying the and effect to both targets gives ship damage 10 × 1.5 = 15 and a silver
        // multiplier of 1 + 1 = 2.
        effect.Apply(ship);
        effect.Apply(mult);
        Assert.Equal((15.0, 2.0), (ship.Main.Damage, mult.Silver));

        Assert.IsType<ValueTrigger>(Json.Deserialize<Trigger>("{type:'value', path:'a', value:1}"));
        // An unrecognized message type such as news becomes a plain Message. top_award keeps its
        // place and its reward, whose money is 5.
        var messages = Json.Deserialize<List<Message>>("[{type:'top_award', top:'damage', place:1, reward:{type:'money', kind:'gold', value:5}}, {type:'news'}]");
        var top = Assert.IsType<TopAwardMessage>(messages[0]);
        Assert.Equal((1, 5), (top.Place, top.Reward.GetMoney()));
        Assert.IsType<Message>(messages[1]);
    }

    // Job 9
    [Fact]
    public void Factories_MakeRegisteredTypesFromData()
    {
        // Each factory maps a type name to a registered class, and Make builds that class from a
        // dictionary of fields.
        var prices = new PriceFactory();
        prices.Register<MoneyPrice>("money");
        prices.Register<DefaultPrice>("default");
        var price = prices.Make("money", new Dictionary<string, object> { { "type", "money" }, { "kind", "gold" }, { "value", 3 } });
        var rewards = new RewardFactory();
        rewards.Register<MoneyReward>("money");
        var reward = (Reward)rewards.Make("money", new Dictionary<string, object> { { "type", "money" }, { "kind", "gold" }, { "value", 4 } });
        var player = Player("{money:{gold:5}}");

        // Gold goes 5 - 3 + 4 = 6.
        Assert.True(((Price)price).Pay(player).Success);
        Assert.True(reward.Award(player).Success);
        Assert.Equal(6, player.Read<int>("money/gold"));
        // Build reads the type from the dictionary's type entry and falls back to DefaultPrice for
        // null.
        Assert.IsType<DefaultPrice>(prices.Build(null));
        Assert.IsType<MoneyPrice>(prices.Build(new Dictionary<string, object> { { "type", "money" }, { "kind", "gold" }, { "value", 1 } }));
        var conditions = new ConditionFactory();
        // Registering the base Condition under default yields a condition that holds for this
        // player.
        conditions.Register<Condition>("default");
        Assert.True(((Condition)conditions.Build(new Dictionary<string, object> { { "type", "default" } })).Check(player));
    }

    // Slips
    [Theory]
    [InlineData(0, 1.0)]
    [InlineData(3600, 0.5)]
    public void MoraleMultiplier_UsesThePlayersMorale(int moraleSecondsAhead, double expected)
    {
        var data = Data("{" + Modes + "}");
        var player = Player(BattlePlayer(false, moraleSecondsAhead), data);

        // With the morale time at now, morale is full and the factor is 1.0. An hour ahead gives
        // 0.5, the same factor as morale 40 in the next test.
        Assert.Equal(expected, BattleAwards.GetMoraleMult(player, data.Read<WarshipBattleModeData>("battle_modes/1")));
    }

    [Fact]
    public void Morale_SpentBelowItsDefaultRecoversOverTime()
    {
        var data = Data("{" + Modes + "}");
        var player = Player(BattlePlayer(false), data);
        var morale = data.Read<Common.Models.CommonResources.RecoveryResource>("resources/morale");

        // Spending 60 from the default 100 leaves 40, which the morale table maps to 0.5.
        Assert.True(morale.Change(player, -60).Success);
        Assert.Equal(40, morale.GetValue(player));
        Assert.Equal(0.5, BattleAwards.GetMoraleMult(player, data.Read<WarshipBattleModeData>("battle_modes/1")));
    }

    [Fact]
    public void PremiumBonus_ComparesThePremiumAndCasualDamageRewards()
    {
        var mode = Data("{" + Modes + "}").Read<WarshipBattleModeData>("battle_modes/1");

        // The result matches premium over casual minus one: silver 15 / 10 - 1 = 0.5 and
        // experience 10 / 5 - 1 = 1.0.
        var bonus = RewardHelper.GetBonusForPremium(mode);

        Assert.Equal((0.5, 1.0), (bonus.Silver, bonus.Experience));
    }

    [Theory]
    [InlineData(2, true)]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void CounterPrice_PassesWhileTheCounterHoldsTheValue(int keys, bool expected)
    {
        // Value 1 needs at least one key: 2 and 1 pass, 0 fails, and Pay agrees with Check in
        // every row.
        var price = Json.Deserialize<Price>("{type:'counter', reference:'counters/keys', value:1}");
        var player = Player("{keys:" + keys + "}", Data("{counters:{keys:{type:'max', path:'keys'}}}"));

        Assert.Equal(expected, price.Check(player));
        Assert.Equal(expected, price.Pay(player).Success);
    }

    [Fact]
    public void MaxCounter_CountsAMissingValueAsZero()
    {
        // A missing path reads as 0, so +2 stores 2. 2 - 3 would drop below zero and is rejected.
        var counter = Json.Deserialize<Counter>("{type:'max', path:'wins'}");
        var player = Player("{}");

        Assert.True(counter.Change(player, 2).Success);
        Assert.Equal(2, counter.GetValue(player));
        Assert.False(counter.Change(player, -3).Success);
    }
}
