/*
 * Checks the battle wire format: events serialize with an Int16 code up front, operations with a
 * one-byte code, and both decode to objects that re-serialize to identical bytes. Factory
 * registers each BattleEvent type under the code its own instance reports, and AllEvents gives one
 * filled-in sample of each registered type. Further tests drive ActionController and
 * EventDispatcher through a capturing send callback to see which channel code each message leaves
 * on. The last test feeds the factory null, unknown, duplicate and corrupted input.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common.Client.Battle;
using Warship.Models.Builders;
using Warship.Runtime;
using Warship.Runtime.Controllers;
using Warship.Runtime.Entity;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Events;
using Warship.Runtime.Events.Start;
using Warship.Runtime.Operations;
using Xunit;

namespace Tests
{
    public class WireFormatTests
    {
        private static EventFactory Factory()
        {
            var f = new EventFactory();
            // Builds a throwaway instance only to read its EventCode, so each type registers under
            // its own code instead of one written out by hand.
            void Reg<T>() where T : BattleEvent, new() => f.Register<T>((short)new T().EventCode);
            Reg<GatheringEvent>(); Reg<LoadingEvent>(); Reg<ChoosedEvent>(); Reg<SpawnEvent>(); Reg<StartEvent>();
            Reg<ShootEvent>(); Reg<HitEvent>(); Reg<ConsumeEvent>(); Reg<OnConsumeEvent>(); Reg<HealthEvent>();
            Reg<DestroyEvent>(); Reg<StatsEvent>(); Reg<LeaveEvent>(); Reg<FinishEvent>();
            return f;
        }

        private static IEnumerable<BattleEvent> AllEvents()
        {
            // A bot ship entity built from static battle data, nested in the SpawnEvent to cover a
            // composite payload.
            var ship = BattleEntityBuilder.MakeBotShipEntity(BattleData.Static(), 1, () => 1, () => 0, 1, 0, 1);
            // Each sample sets fields away from their defaults, including a negative coordinate
            // and array payloads.
            yield return new GatheringEvent { LeftTime = 30 };
            yield return new LoadingEvent { PlayerId = 2, LeftTime = 20, Ships = new[] { 1, 300 } };
            yield return new ChoosedEvent { PlayerId = 2, AvailibleShips = new byte[] { 1, 4 }, EstimatedShipCount = 6, LeftTime = 15 };
            yield return new SpawnEvent { PlayerId = 3, Team = Team.Red, Index = 2, Position = new Position(-5, 700), Data = ship };
            yield return new StartEvent { LeftTime = 300, Bots = new byte[] { 3, 4 } };
            yield return new ShootEvent { PlayerId = 1, Broadside = Broadside.Back, AmmoType = CannonballType.Chain };
            yield return new HitEvent { PlayerId = 1, TargetPlayerId = 3, ShotDistance = 250, Part = PartType.Sail, AmmoType = CannonballType.Bomb };
            yield return new ConsumeEvent { PlayerId = 1, ConsumeType = ConsumeType.SpeedBuff };
            yield return new OnConsumeEvent { PlayerId = 1, StartTime = 123456, ConsumeType = ConsumeType.Sailcloth };
            yield return new HealthEvent { PlayerId = 1, TargetPlayerId = 3, Health = 777, Part = PartType.Sail };
            yield return new DestroyEvent { PlayerId = 1, TargetPlayerId = 3 };
            yield return new StatsEvent { PlayerId = 1, Damage = 4000, Kills = 2 };
            yield return new LeaveEvent { PlayerId = 5 };
            yield return new FinishEvent { PlayerId = 1, Win = true, Damage = 4000, Kills = 2 };
        }

        [Fact]
        public void EveryEventRoundTripsThroughEventFactoryWithInt16CodeFirst()
        {
            var factory = Factory();
            foreach (var ev in AllEvents())
            {
                var bytes = ev.Serialize();
                // BitConverter reads in the machine's byte order, so this checks that the first
                // two bytes hold the code as a short in that order.
                Assert.Equal((short)ev.EventCode, BitConverter.ToInt16(bytes, 0));
                var back = factory.Build(bytes);
                Assert.IsType(ev.GetType(), back);
                Assert.Equal(ev.EventCode, back.EventCode);
                // Re-serializing the decoded event must give the same bytes, which covers every
                // field without comparing them one by one.
                Assert.Equal(bytes, back.Serialize());
            }
            // A second decode checks chosen fields directly, including the negative X and the
            // nested ship's hull, main and support values.
            var spawn = (SpawnEvent)factory.Build(new SpawnEvent { PlayerId = 3, Team = Team.Red, Index = 2, Position = new Position(-5, 700),
                Data = BattleEntityBuilder.MakeBotShipEntity(BattleData.Static(), 1, () => 1, () => 0, 1, 0, 1) }.Serialize());
            Assert.Equal((3, Team.Red, 2, (short)-5, 1200, 130d, 2d), (spawn.PlayerId, spawn.Team, spawn.Index, spawn.Position.X,
                spawn.Data.Hull.Health, spawn.Data.Main.Damage, spawn.Data.Support.Reload));
        }

        [Fact]
        public void EveryOperationRoundTripsWithOneByteCodeFirst()
        {
            // Operations are not registered with a factory; Create<T> decodes into the requested
            // type, and the first byte must be the operation's type code.
            void Check<T>(T op, OperationType type) where T : Operation, new()
            {
                var bytes = op.Serialize();
                Assert.Equal((byte)type, bytes[0]);
                var back = EventFactory.Create<T>(bytes);
                Assert.Equal(bytes, back.Serialize());
                Assert.Equal(op.PlayerId, back.PlayerId);
            }
            // BattleToken covers a string field and the Move position a negative coordinate.
            Check(new ChoosedOperation { PlayerId = 4, ChoosedShipId = 9 }, OperationType.Choosed);
            Check(new EnteredOperation { PlayerId = 4, BattleToken = "tok-1" }, OperationType.Entered);
            Check(new MoveOperation { PlayerId = 4, Position = new Position(-3, 999) }, OperationType.Move);
            Check(new ReadyOperation { PlayerId = 4 }, OperationType.Ready);
        }

        [Fact]
        public void ChooseEnterAndReadyGoOutThroughTheDispatcher()
        {
            var sent = new List<(byte code, IBattleEvent ev)>();
            // The dispatcher's callback records each channel code with its message instead of
            // sending it.
            var actions = new ActionController(new WorldEntity(null, null), new EventDispatcher((c, e) => sent.Add((c, e))));
            actions.Choosed(2, 7);
            actions.Entered(2, "battle-token");
            actions.Ready(2);
            // Codes come out in call order, one message per call.
            Assert.Equal(new[] { (byte)OperationCode.Choosed, (byte)OperationCode.Enter, (byte)OperationCode.Ready }, sent.ConvertAll(s => s.code));
            Assert.Equal(7, EventFactory.Create<ChoosedOperation>(sent[0].ev.Serialize()).ChoosedShipId);
            Assert.Equal("battle-token", EventFactory.Create<EnteredOperation>(sent[1].ev.Serialize()).BattleToken);
            Assert.Equal(2, EventFactory.Create<ReadyOperation>(sent[2].ev.Serialize()).PlayerId);
        }

        [Fact]
        public void OperationCodesNeverCollideWithTheEventChannel()
        {
            // No operation code may equal the event channel's code, or a receiver could not tell
            // the two apart by that byte.
            foreach (OperationCode code in Enum.GetValues(typeof(OperationCode)))
                Assert.NotEqual((byte)GameplayOperations.Event, (byte)code);
            var sent = new List<byte>();
            // A hit sent through the dispatcher goes out as exactly one message on the event
            // channel.
            new EventDispatcher((c, e) => sent.Add(c)).Hit(1, 2, PartType.Hull, 100, CannonballType.Normal);
            Assert.Equal((byte)GameplayOperations.Event, Assert.Single(sent));
        }

        [Fact]
        public void FactoryFaults()
        {
            var factory = Factory();
            // Null input gives null rather than throwing.
            Assert.Null(factory.Build(null));
            // An unregistered code such as 999 decodes to EmptyEvent.
            Assert.IsType<EmptyEvent>(factory.Build(BitConverter.GetBytes((short)999)));
            // Registering an already registered code throws ArgumentException.
            Assert.Throws<ArgumentException>(() => factory.Register<LeaveEvent>((short)GameplayEvents.LeaveEvent));
            var start = new StartEvent { LeftTime = 1, Bots = new byte[] { 1 } }.Serialize();
            // Corrupting one byte of the serialized StartEvent makes decoding read past the end of
            // the buffer, which surfaces as EndOfStreamException.
            start[6] = 200;
            Assert.Throws<EndOfStreamException>(() => factory.Build(start));
            // A StartEvent serialized without Bots decodes with Bots null, not an empty array.
            Assert.Null(((StartEvent)factory.Build(new StartEvent { LeftTime = 1 }.Serialize())).Bots);
        }
    }
}
