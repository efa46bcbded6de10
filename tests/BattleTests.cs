/*
 * Builds battle ships, bots and a world from inline static data and a player document, then checks
 * the battle runtime. BattleController decodes serialized events into EventDispatcher callbacks
 * and stores the result in PlayerData. BattleEntityBuilder and ShipDummyBuilder turn static data
 * and upgrade state into ship stats. ActionController applies the rules for shooting, hits,
 * damage, kills, movement and consumables. Outgoing events are captured by the dispatcher's send
 * callback into _sent, so each test can check what would be sent to the server.
 */
using System.Collections.Generic;
using Common.Client.Battle;
using Common.Client.Controllers;
using Common.Client.Data;
using Common.Models.Data;
using Newtonsoft.Json.Linq;
using SailShips;
using Warship.Models.Builders;
using Warship.Runtime;
using Warship.Runtime.Controllers;
using Warship.Runtime.Entity;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Events;
using Warship.Runtime.Events.Start;
using Warship.Runtime.IO;
using Xunit;

namespace Tests
{
    /// <summary>Static data and a player document for the battle tests, loaded into the game's own CommonData and PlayerData.</summary>
    public static class BattleData
    {
        /// <summary>
        /// Adds each top-level collection of Json1 to a new CommonData under its own key, as a
        /// downloaded collection would be added.
        /// </summary>
        public static CommonData Static()
        {
            var data = new CommonData();
            foreach (var collection in Json1())
                data.Add(collection.Key, (JContainer)collection.Value);
            return data;
        }

        /// <summary>
        /// Two levels per cannon: level 1 adds 100 to maximum range, 50 to effective range and 30
        /// to damage, and takes 1 off reload. For example, Cannon(500, 250, 150, 3) gives ranges
        /// 500/250 and 600/300, damage 150 and 180, and reload 3 and 2.
        /// </summary>
        static string Cannon(int max, int eff, double dmg, double reload) =>
            "{range:[{maximum:" + max + ",effective:" + eff + "},{maximum:" + (max + 100) + ",effective:" + (eff + 50) +
            "}],damage:[{value:" + dmg + "},{value:" + (dmg + 30) + "}],reload:[{value:" + reload + "},{value:" + (reload - 1) + "}]}";

        /// <summary>
        /// Cannon counts per side. The left side has two, which lets the reload test fire twice
        /// there, and the back has none.
        /// </summary>
        public const string Sectors = "{front:{cannonCount:1},back:{cannonCount:0},left:{cannonCount:2},right:{cannonCount:1}}";

        /// <summary>
        /// Relaxed JSON with unquoted keys and single quotes, which Newtonsoft parses. Ship 1 and
        /// map 3 are keyed by id strings, while bots is an array.
        /// </summary>
        public static JObject Json1() => JObject.Parse(@"{
ships:{'1':{name:'Sloop',info:'sloop_info',template:'sloop',rank:2,category:1,speedReaction:0.5,turnReaction:0.7,mass:90,
  firingSectors:" + Sectors + @",
  hull:[{health:1000},{health:1200}],handweel:[{turnTime:10},{turnTime:8}],
  sail:[{durability:500,maxSpeed:10},{durability:600,maxSpeed:12}],
  main:{gunbattery:12,ft36:" + Cannon(400, 200, 100, 2.5) + ",ft42:" + Cannon(500, 250, 150, 3) + @"},
  support:{count:2,ft8:" + Cannon(200, 100, 20, 4) + ",ft14:" + Cannon(300, 150, 30, 6) + @"}}},
cannonball_types:{
  normal:{speed:100,minDamage:40,effectiveDamage:100,dispersion:1,hull:{hull:100,sail:10},sail:{hull:0,sail:50}},
  chain:{speed:100,minDamage:40,effectiveDamage:100,dispersion:2,hull:{hull:20,sail:0},sail:{hull:0,sail:150}},
  bomb:{speed:100,minDamage:40,effectiveDamage:100,dispersion:3,hull:{hull:200,sail:0},sail:{hull:0,sail:50}},
  support:{speed:200,minDamage:50,effectiveDamage:100,dispersion:4,hull:{hull:100,sail:0},sail:{hull:0,sail:100}}},
resources:{consumables:[{name:'plank',duration:0,reload:10,amount:300},{name:'sailcloth',duration:1,reload:10,amount:200},
  {name:'speedBuff',duration:10,reload:0,amount:0}]},
effects:{flags:{red:{effect:{type:'ship',health:0.5}}},skins:{plain:{effect:{type:'ship',damage:0.5}}}},
maps:{'3':{name:'Bay',info:'bay_info',template:'bay',spawnPoints:[{team:0,x:10,y:20,rotation:0},{team:1,x:100,y:200,rotation:180}]}},
battle_modes:{'1':{bots:true,friendlyFire:false,matchTime:300,maxPlayers:6,minPlayers:2,moraleDec:1,gatheringTime:10,loadingTime:10,startTime:5,fleet:[2,1,0,0]}},
bots:[{name:'Bot1',power:1,category:0,accuracy:0.4,ship:{ship:1,handweel:{min:0,max:1},hull:{min:1,max:2},sail:{min:0,max:1},main:{min:0,max:1},support:{min:0,max:1}}},
  {name:'Bot2',power:2,category:2,accuracy:0.6,ship:{ship:1,handweel:{min:1,max:2},hull:{min:0,max:1},sail:{min:1,max:2},main:{min:1,max:2},support:{min:1,max:2}}}]
}");

        /// <summary>
        /// A level entry. upgradeEnd 1 yields the next level's stats and 99999999999 keeps the
        /// current one, as ShipsAreBuiltFromStaticDataAndShipState shows.
        /// </summary>
        static string Lv(int level, long end = 0) => "{level:" + level + ",upgradeEnd:" + end + "}";
        static string Guns(string lv) => "{range:" + lv + ",damage:" + lv + ",reload:" + lv + "}";

        /// <summary>
        /// A player document for ship 1 with a red flag, a plain skin, main ft42 installed and
        /// three bombs. The argument sets the battles left, and zero makes the ship unbuildable.
        /// </summary>
        public static JObject Player(int battles = 5) => JObject.Parse(@"{_id:'p1',currentShip:1,experience:0,
ammo:{bomb:3},consumables:{plank:2,sailcloth:1,speedBuff:1},buffs:{blackMark:0},statistics:{},
ships:{'1':{battles:" + battles + ",flag:'red',skin:'plain',flags:['red'],skins:['plain'],hull:" + Lv(1) + ",handweel:" + Lv(0) +
            ",sail:" + Lv(0, 1) + ",main:{installed:'ft42',ft36:" + Guns(Lv(0)) + ",ft42:{range:" + Lv(1) + ",damage:" + Lv(0, 1) +
            ",reload:" + Lv(0, 99999999999) + "}},support:{installed:'ft8',ft8:" + Guns(Lv(0)) + ",ft14:" + Guns(Lv(1)) + "}}}}");

        public static PlayerData MakePlayer(ICommonData data, JObject player)
        {
            // Installs an EventsManager before PlayerData is created, if no earlier test did.
            if (App.EventsManager == null)
                App.EventsManager = new EventsManager();
            // An ApiController with an empty URL and no connection or auth; these tests only use
            // the local document passed to SetUser.
            var playerData = new PlayerData(new ApiController("", null, null), null, data, null);
            playerData.SetUser(player);
            return playerData;
        }
    }

    public class BattleTests
    {
        /// <summary>
        /// Fresh static data per test, since xUnit builds a new class instance for each test.
        /// </summary>
        private readonly ICommonData _data = BattleData.Static();
        /// <summary>
        /// Each event the dispatcher sends out, with its code, in the order sent.
        /// </summary>
        private readonly List<(byte code, IBattleEvent ev)> _sent = new List<(byte, IBattleEvent)>();

        private EventDispatcher Dispatcher() => new EventDispatcher((code, ev) => _sent.Add((code, ev)));

        private PlayerEntity Ship(bool actor, Team team, int bombs = 1)
        {
            // Ship 1 built as a bot with every level chooser returning 0, which gives a hull of
            // 1000.
            var ship = BattleEntityBuilder.MakeBotShipEntity(_data, 1, () => 0, () => 0, 0, 0, 0);
            // An actor carries ammo and consumables, which bomb shots and consuming draw on; a
            // plain PlayerEntity has none.
            var player = actor
                ? new ActorEntity(ship, new Warship.Runtime.State.Resources.Ammo { Bomb = bombs },
                    new Warship.Runtime.State.Resources.Consumables { Plank = 2, Sailcloth = 1, SpeedBuff = 1 },
                    new Warship.Runtime.State.Resources.Buffs())
                : new PlayerEntity(ship);
            player.Team = team;
            return player;
        }

        private ActionController World(PlayerEntity a, PlayerEntity b)
        {
            // Map 3 and mode 1 supply the consumable and cannonball rules. a is player 0 at the
            // origin and b is player 1 at (10, 10).
            var battle = BattleEntityBuilder.MakeBattleData(_data, 3, 1);
            var world = new WorldEntity(battle.Consumables, battle.Cannonballs);
            world.AddPlayer(0, a, new Position(0, 0));
            world.AddPlayer(1, b, new Position(10, 10));
            return new ActionController(world, Dispatcher());
        }

        /// <summary>
        /// Wraps an event as the client receives it: the Event operation code plus the serialized
        /// bytes.
        /// </summary>
        private static void Send(BattleController bc, BattleEvent ev) => bc.Execute((byte)GameplayOperations.Event, ev.Serialize());

        [Fact]
        public void MatchDecodesEventsSpawnsShipsAndStoresResult()
        {
            App.Match = new Match { OverridedMode = 1 };
            var player = BattleData.MakePlayer(_data, BattleData.Player());
            var battle = BattleEntityBuilder.MakeBattleData(_data, 3, 1);
            var world = new WorldEntity(battle.Consumables, battle.Cannonballs);
            var d = Dispatcher();
            var log = new List<string>();
            d.OnGatheing += t => log.Add("gathering " + t);
            d.OnLoading += (s, t) => log.Add("loading " + string.Join(",", s) + " " + t);
            d.OnChoose += (s, n, t) => log.Add("choose " + string.Join(",", s) + " " + n + " " + t);
            d.OnSpawnPlayer += (id, p, idx, pos) => log.Add("spawn " + id + " " + p.Team + " " + pos.X);
            d.OnStart += (t, b) => log.Add("start " + t);
            d.OnHealth += (id, target, part, h) => log.Add("health " + target + " " + part + " " + h);
            d.OnStats += (id, dmg, k) => log.Add("stats " + id + " " + dmg + " " + k);
            d.OnConsumed += (id, t, c) => log.Add("consumed " + c);
            d.OnDestroy += (id, target) => log.Add("destroy " + target);
            d.OnLeave += id => log.Add("leave " + id);
            d.OnFinish += (id, win) => log.Add("finish " + win);
            var bc = new BattleController("token", world, d);
            // Starting with id 0 makes it the own player, so its spawn becomes an ActorEntity. Id
            // 1 becomes a BotEntity through the Bots list of StartEvent, and id 2 stays a
            // PlayerEntity.
            bc.Start(0, player);
            var ship = BattleEntityBuilder.MakeShipEntity(player, 1);

            Send(bc, new GatheringEvent { LeftTime = 9 });
            Send(bc, new LoadingEvent { Ships = new[] { 1 }, LeftTime = 8 });
            Send(bc, new ChoosedEvent { AvailibleShips = new byte[] { 1 }, EstimatedShipCount = 3, LeftTime = 7 });
            Send(bc, new SpawnEvent { PlayerId = 0, Team = Team.Blue, Index = 0, Position = new Position(5, 6), Data = ship });
            Send(bc, new SpawnEvent { PlayerId = 1, Team = Team.Red, Index = 1, Position = new Position(50, 60), Data = ship });
            Send(bc, new SpawnEvent { PlayerId = 2, Team = Team.Red, Index = 2, Position = new Position(70, 60), Data = ship });
            Send(bc, new StartEvent { LeftTime = 300, Bots = new byte[] { 1 } });
            // The own ship's shot and consume go out as events in _sent and take one bomb and one
            // plank from the player document: 3 becomes 2, and 2 becomes 1.
            Assert.True(bc.Actions.Shoot(0, Broadside.Left, CannonballType.Bomb));
            Assert.True(bc.Actions.Consume(0, ConsumeType.Plank));
            Send(bc, new OnConsumeEvent { PlayerId = 0, StartTime = 1, ConsumeType = ConsumeType.Plank });
            Send(bc, new HealthEvent { PlayerId = 0, TargetPlayerId = 1, Part = PartType.Hull, Health = 500 });
            Send(bc, new StatsEvent { PlayerId = 0, Damage = 250, Kills = 1 });
            Send(bc, new DestroyEvent { PlayerId = 0, TargetPlayerId = 1 });
            Send(bc, new LeaveEvent { PlayerId = 2 });
            Send(bc, new FinishEvent { PlayerId = 0, Win = true });

            // Each incoming event reaches its dispatcher callback once, in the order sent.
            Assert.Equal(new[] { "gathering 9", "loading 1 8", "choose 1 3 7", "spawn 0 Blue 5", "spawn 1 Red 50", "spawn 2 Red 70",
                "start 300", "consumed Plank", "health 1 Hull 500", "stats 0 250 1", "destroy 1", "leave 2", "finish True" }, log);
            Assert.IsType<ActorEntity>(world.GetPlayer(0));
            Assert.IsType<BotEntity>(world.GetPlayer(1));
            Assert.Equal(typeof(PlayerEntity), world.GetPlayer(2).GetType());
            Assert.Equal(Team.Red, world.GetPlayer(2).Team);
            Assert.Equal(new[] { GameplayEvents.ShootEvent, GameplayEvents.ConsumeEvent }, _sent.ConvertAll(s => ((BattleEvent)s.ev).EventCode));

            // FinishEvent for the own player stores one battle result and adds to statistics: one
            // battle, one win, and the 250 damage and one kill from StatsEvent.
            var stored = Assert.Single(player.Read<List<BattleStoreResult>>("battleResults"));
            Assert.Equal((1, 1, 250, 1, true), (stored.Ship, stored.Mode, stored.Stats.Damage, stored.Stats.Kills, stored.Stats.Win));
            Assert.Equal(2, player.Read<int>("ammo/bomb"));
            Assert.Equal(1, player.Read<int>("consumables/plank"));
            Assert.Equal(1, player.Read<int>("statistics/consumables/plank"));
            Assert.Equal((1, 1, 250, 1), (player.Read<int>("statistics/battles"), player.Read<int>("statistics/wins"),
                player.Read<int>("statistics/damage"), player.Read<int>("statistics/kills")));
        }

        [Fact]
        public void FinishStoresOnceOnlyForOwnPlayerAndEmptyWithoutSpawn()
        {
            App.Match = new Match { OverridedMode = 1 };
            var player = BattleData.MakePlayer(_data, BattleData.Player());
            // A world with no consumable or cannonball rules, and no ship is spawned.
            var bc = new BattleController("t", new WorldEntity(null, null), Dispatcher());
            bc.Start(4, player);
            // A finish for another player id stores nothing.
            Send(bc, new FinishEvent { PlayerId = 5, Win = true });
            Assert.Null(player.Read<List<BattleStoreResult>>("battleResults"));
            Send(bc, new FinishEvent { PlayerId = 4, Win = true });
            // The own finish stores one result, and the later bc.Finish(true) adds none. With no
            // spawn, the record has mode 0, no damage and no win, and statistics/wins stays 0.
            bc.Finish(true);
            var stored = Assert.Single(player.Read<List<BattleStoreResult>>("battleResults"));
            Assert.Equal((1, 0, 0, false), (stored.Ship, stored.Mode, stored.Stats.Damage, stored.Stats.Win));
            Assert.Equal(0, player.Read<int>("statistics/wins"));
        }

        [Fact]
        public void ServerOnlyEventCodeIsRejectedByTheClient()
        {
            var bc = new BattleController("t", new WorldEntity(null, null), Dispatcher());
            // ShootEvent travels only from client to server, so decoding it on the client throws.
            Assert.Throws<System.Exception>(() => Send(bc, new ShootEvent { PlayerId = 1 }));
        }

        [Fact]
        public void ShipsAreBuiltFromStaticDataAndShipState()
        {
            var player = BattleData.MakePlayer(_data, BattleData.Player());
            var ship = BattleEntityBuilder.MakeShipEntity(player, 1);
            // Category 1 reads as Medium. Hull level 1 is 1200, raised by the red flag's health
            // 0.5 to 1800. Sail upgradeEnd 1 gives level 1: 600 durability and speed 12. The main
            // ft42 range at level 1 is 600/300. Its damage at level 1 is 180, raised by the plain
            // skin's damage 0.5 to 270, and its reload stays at the level 0 value of 3.
            Assert.Equal((1, Warship.Runtime.Data.Ship.ShipCategory.Medium, 1800, 10, 600, 12d), (ship.Id, ship.Category, ship.Hull.Health,
                ship.Handweel.TurnTime, ship.Sail.Durability, ship.Sail.MaxSpeed));
            Assert.Equal((600, 300, 270d, 3d), (ship.Main.MaxRange, ship.Main.EffectiveRange, ship.Main.Damage, ship.Main.Reload));
            Assert.Equal((200, 100, 30d, 2d), (ship.Support.MaxRange, ship.Support.EffectiveRange, ship.Support.Damage, ship.Support.Reload));
            Assert.Equal(2, ship.FiringSectors.Left.CannonCount);

            // Battle input takes ammo and consumables from the player document: 3 bombs and 2
            // planks.
            var input = BattleEntityBuilder.MakeBattleInput(player, player.Player, 1);
            Assert.Equal((3, 2, 1800), (input.Ammo.Bomb, input.Consumables.Plank, input.Ship.Hull.Health));

            var battle = BattleEntityBuilder.MakeBattleData(_data, 3, 1);
            // Fleet [2,1,0,0] of mode 1 gives groups of 2, 1, 0 and 0 bots. The first bot of group
            // 0 matches Bot1: accuracy 0.4, category 0 read as Light, and hull 1200 from its
            // minimum hull level 1.
            Assert.Equal(new[] { 2, 1, 0, 0 }, battle.Fleet.ConvertAll(f => f.Count));
            Assert.Equal((0.4, Warship.Runtime.Data.Ship.ShipCategory.Light, 1200), (battle.Fleet[0][0].Accuracy, battle.Fleet[0][0].Category,
                battle.Fleet[0][0].Ship.Hull.Health));
            // The bot of group 1 matches Bot2: main damage 130 and sail speed 12 are level 1
            // values.
            Assert.Equal((130d, 1.5, 12d), (battle.Fleet[1][0].Ship.Main.Damage, battle.Fleet[1][0].Ship.Support.Reload,
                battle.Fleet[1][0].Ship.Sail.MaxSpeed));
            Assert.Equal((Team.Red, 3, 100, 300), (battle.Map.SpawnPoints[1].Team, battle.Consumables.Count, battle.Cannonballs.Normal.Speed,
                battle.Mode.MatchTime));

            // The dummy copies template, name, rank, gun battery, support count, battles left and
            // flags. Its hull is 1200, the level value without the red flag's raise.
            var dummy = ShipDummyBuilder.MakeShipDummy(player, 1);
            Assert.Equal(("sloop", "Sloop", 2, 12, 2, 5, "red", 1200), (dummy.Template, dummy.Name, dummy.Rank, dummy.Gunbattery,
                dummy.SupportCount, dummy.Battles, dummy.Flags[0], dummy.Hull.Health));
            // Built from an entity instead, the dummy has battles -1 and takes the entity's raised
            // main damage of 270.
            var fromEntity = ShipDummyBuilder.MakeShipDummy(player, ship);
            Assert.Equal((-1, "sloop", 270d), (fromEntity.Battles, fromEntity.Template, fromEntity.Main.Damage));
        }

        [Theory]
        [InlineData(0, 1)]
        [InlineData(5, 9)]
        public void ShipsWithoutBattlesLeftOrStateAreNotBuilt(int battles, int shipId)
        {
            // With no battles left on ship 1, or no state for ship 9, both builders return null.
            var player = BattleData.MakePlayer(_data, BattleData.Player(battles));
            Assert.Null(BattleEntityBuilder.MakeShipEntity(player, shipId));
            Assert.Null(ShipDummyBuilder.MakeShipDummy(player, shipId));
        }

        [Fact]
        public void ActionsShootHitDamageAndKill()
        {
            var a = Ship(true, Team.Blue);
            var b = Ship(false, Team.Red);
            var actions = World(a, b);
            // A normal ball hitting the hull at distance 150 deals 100, taking b's hull from 1000
            // to 900. It sends a shoot event and then a hit event.
            Assert.True(actions.Shoot(0, Broadside.Left, CannonballType.Normal));
            actions.Hit(0, 1, PartType.Hull, 150, CannonballType.Normal);
            Assert.Equal(900, b.Ship.Hull.GetHealth(actions.World.Now));
            Assert.Equal(100, a.Statistics.Damage);
            Assert.Equal(new[] { GameplayEvents.ShootEvent, GameplayEvents.HitEvent }, _sent.ConvertAll(s => ((BattleEvent)s.ev).EventCode));
        }

        /// <summary>
        /// Worked cases from cannonball_types. A normal ball deals its effective 100 at distance
        /// 150 and 70 at 300, midway to its minimum of 40, and nothing at 401. Chain deals 20 to
        /// the hull and 150 to the sail, and bomb deals 200 to the hull. The support ball deals 15
        /// at 150.
        /// </summary>
        [Theory]
        [InlineData(CannonballType.Normal, PartType.Hull, 150, 100)]
        [InlineData(CannonballType.Normal, PartType.Hull, 300, 70)]
        [InlineData(CannonballType.Normal, PartType.Hull, 401, 0)]
        [InlineData(CannonballType.Chain, PartType.Hull, 100, 20)]
        [InlineData(CannonballType.Chain, PartType.Sail, 100, 150)]
        [InlineData(CannonballType.Bomb, PartType.Hull, 100, 200)]
        [InlineData(CannonballType.Support, PartType.Hull, 150, 15)]
        public void DamageDependsOnAmmoPartAndDistance(CannonballType ammo, PartType part, short distance, int damage)
        {
            var a = Ship(true, Team.Blue);
            var b = Ship(false, Team.Red);
            var actions = World(a, b);
            Assert.True(actions.Shoot(0, Broadside.Left, ammo));
            actions.Hit(0, 1, part, distance, ammo);
            Assert.Equal(damage, a.Statistics.Damage);
        }

        [Fact]
        public void HitsNeedAShotInFlightAndSameTeamTakesNoDamage()
        {
            var a = Ship(true, Team.Blue);
            var mate = Ship(false, Team.Blue);
            var actions = World(a, mate);
            // A hit with no ball in flight counts nothing. A teammate takes no damage and stays at
            // 1000, and that hit still uses up the shot: after the team change, hits count nothing
            // until a new shot, and one shot then allows one sail hit of 50.
            actions.Hit(0, 1, PartType.Hull, 100, CannonballType.Normal);
            Assert.Equal(0, a.Statistics.Damage);
            actions.Shoot(0, Broadside.Left, CannonballType.Normal);
            actions.Hit(0, 1, PartType.Hull, 100, CannonballType.Normal);
            Assert.Equal(1000, mate.Ship.Hull.GetHealth(actions.World.Now));
            mate.Team = Team.Red;
            actions.Hit(0, 1, PartType.Hull, 100, CannonballType.Normal);
            Assert.Equal(0, a.Statistics.Damage);
            actions.Hit(0, 1, PartType.Sail, 100, CannonballType.Normal);
            Assert.Equal(0, a.Statistics.Damage);
            actions.Shoot(0, Broadside.Left, CannonballType.Normal);
            actions.Hit(0, 1, PartType.Sail, 100, CannonballType.Normal);
            actions.Hit(0, 1, PartType.Sail, 100, CannonballType.Normal);
            Assert.Equal(50, a.Statistics.Damage);
        }

        [Fact]
        public void ShipsMoveNoFasterThanTheirSails()
        {
            var actions = World(Ship(true, Team.Blue), Ship(false, Team.Red));
            // The first move, 10 units from the origin at the ship's maximum speed, is accepted.
            // The second, 24 units further at the next time value, is refused, and the ship stays
            // at (6, 8).
            var speed = actions.World.GetMaxSpeed(0);
            Assert.True(actions.World.Map.MovePlayer(0, speed, new Position(6, 8), 1));
            Assert.False(actions.World.Map.MovePlayer(0, speed, new Position(30, 8), 2));
            Assert.Equal((6, 8), (actions.World.Map.GetPlayer(0).X, actions.World.Map.GetPlayer(0).Y));
        }

        [Fact]
        public void KillIsCountedOnceAndDeadShipsNeitherTakeHitsNorConsume()
        {
            var a = Ship(true, Team.Blue, bombs: 0);
            var b = Ship(true, Team.Red);
            var actions = World(a, b);
            // With 150 health, two shots and two hull hits of 100 kill b. Damage counts the full
            // 200 and the kill once, and the sail hit after death counts nothing. The dead actor
            // can neither consume nor shoot.
            b.Ship.Hull.Health = 150;
            actions.Shoot(0, Broadside.Left, CannonballType.Normal);
            actions.Shoot(0, Broadside.Left, CannonballType.Normal);
            actions.Hit(0, 1, PartType.Hull, 100, CannonballType.Normal);
            actions.Hit(0, 1, PartType.Hull, 100, CannonballType.Normal);
            actions.Hit(0, 1, PartType.Sail, 100, CannonballType.Normal);
            Assert.False(b.IsAlive);
            Assert.Equal((1, 200), (a.Statistics.Kills, a.Statistics.Damage));
            Assert.False(actions.Consume(1, ConsumeType.Plank));
            Assert.False(actions.Shoot(1, Broadside.Left, CannonballType.Normal));
        }

        [Fact]
        public void ReloadPerCannonSupportCooldownAndBombs()
        {
            // The right side's single cannon is reloading after one shot, so chain and bomb fail
            // there without spending the bomb, and the back has no cannons. On the two-cannon left
            // side a bomb goes out, then a normal shot, while a second bomb fails with no bombs
            // left. Support fires once, then is refused. The bot's bomb is refused while its
            // normal shot goes out.
            var a = Ship(true, Team.Blue, bombs: 1);
            var bot = new BotEntity(Ship(false, Team.Red).Ship);
            var actions = World(a, bot);
            Assert.True(actions.Shoot(0, Broadside.Right, CannonballType.Normal));
            Assert.False(actions.Shoot(0, Broadside.Right, CannonballType.Chain));
            Assert.False(actions.Shoot(0, Broadside.Back, CannonballType.Normal));
            Assert.False(actions.Shoot(0, Broadside.Right, CannonballType.Bomb));
            Assert.Equal(1, ((ActorEntity)a).Ammo.Bomb);
            Assert.True(actions.Shoot(0, Broadside.Left, CannonballType.Bomb));
            Assert.Equal(0, ((ActorEntity)a).Ammo.Bomb);
            Assert.False(actions.Shoot(0, Broadside.Left, CannonballType.Bomb));
            Assert.True(actions.Shoot(0, Broadside.Left, CannonballType.Normal));
            Assert.True(actions.Shoot(0, Broadside.Front, CannonballType.Support));
            Assert.False(actions.Shoot(0, Broadside.Back, CannonballType.Support));
            Assert.False(actions.Shoot(1, Broadside.Left, CannonballType.Bomb));
            Assert.True(actions.Shoot(1, Broadside.Left, CannonballType.Normal));
        }

        [Fact]
        public void PlanksAndSailclothHealOverTimeWithCooldowns()
        {
            var a = (ActorEntity)Ship(true, Team.Blue);
            var actions = World(a, Ship(false, Team.Red));
            // The hull drops from 1000 to 600 and the sail by 300. A plank restores 300 and
            // sailcloth 200, the sail over time, so the sail is under 400 right away. 1100 later
            // they stand at 900 and 400. Second uses are refused, and each use takes one from
            // stock.
            var now = actions.World.Now;
            a.TakeDamage(PartType.Hull, new Warship.Runtime.Entity.Ship.Harm(now, 400));
            a.TakeDamage(PartType.Sail, new Warship.Runtime.Entity.Ship.Harm(now, 300));
            Assert.True(actions.Consume(0, ConsumeType.Plank));
            Assert.True(actions.Consume(0, ConsumeType.Sailcloth));
            Assert.True(a.Ship.Sail.GetHealth(actions.World.Now) < 400);
            Assert.False(actions.Consume(0, ConsumeType.Plank));
            Assert.False(actions.Consume(0, ConsumeType.Sailcloth));
            var later = actions.World.Now + 1100;
            Assert.Equal(900, a.Ship.Hull.GetHealth(later));
            Assert.Equal(400, a.Ship.Sail.GetHealth(later));
            Assert.Equal((1, 0), (a.Consumables.Plank, a.Consumables.Sailcloth));
            Assert.True(actions.Consume(0, ConsumeType.SpeedBuff));
            Assert.False(actions.Consume(0, ConsumeType.SpeedBuff));

            // A separate hull loses 400 at time 5000, going from 1000 to 600, and Restore of 300
            // at the same time brings it to 900.
            var hull = Ship(false, Team.Red).Ship.Hull;
            hull.TakeDamage(new Warship.Runtime.Entity.Ship.Harm(5000, 400));
            hull.Restore(300, 5000, 0);
            Assert.Equal(900, hull.GetHealth(5000));
        }
    }
}
