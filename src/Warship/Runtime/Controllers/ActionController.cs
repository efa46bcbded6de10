/*
 * Turns player actions into world changes and outgoing events. Choosed, Entered and Ready only
 * pack ids into operations for the dispatcher. Consume and Shoot send their event only when the
 * player entity accepted the action. Hit forwards the report, checks shooter, shot, target and
 * team, then applies damage and calls the UpdateHealth hook.
 */
using Warship.Runtime.Entity;
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Entity.Ship;
using Warship.Runtime.Operations;
using Warship.Runtime.Utils;

namespace Warship.Runtime.Controllers
{
    public class ActionController
    {
        public IEventDispatcher Events { get; private set; }
        public WorldEntity World { get; private set; }

        public ActionController(WorldEntity world, IEventDispatcher dispatcher)
        {
            World = world;
            Events = dispatcher;
        }

        public void Choosed(byte playerId, byte choosedShipId)
        {
            Events.SendOperation((byte)OperationCode.Choosed,
                new ChoosedOperation() { PlayerId = playerId, ChoosedShipId = choosedShipId });
        }

        public void Entered(byte playerId, string battleToken)
        {
            Events.SendOperation((byte)OperationCode.Enter,
                new EnteredOperation { PlayerId = playerId, BattleToken = battleToken });
        }

        public void Ready(byte playerId)
        {
            Events.SendOperation((byte)OperationCode.Ready, new ReadyOperation { PlayerId = playerId });
        }

        /// <summary>
        /// Returns false and sends nothing when the entity refuses the consumable, for example
        /// during a cooldown or with no charges left.
        /// </summary>
        public virtual bool Consume(byte playerId, ConsumeType consume)
        {
            var player = World.GetPlayer(playerId);
            if (!player.ApplyConsume(World, consume))
                return false;

            Events.Consume(playerId, consume);
            return true;
        }

        public virtual bool Shoot(byte playerId, Broadside broadside, CannonballType ammo)
        {
            var player = World.GetPlayer(playerId);
            if (!player.IsAlive)
                return false;

            var now = World.Now;
            // The flight time from CannonballHelper is added to the current tick, giving the
            // absolute tick until which a hit from this shot is accepted.
            var ttl = World.Now + CannonballHelper.GetTtl(World.Cannonballs, ammo, player.Ship);
            var result = player.Shoot(broadside, ammo, now, ttl);

            if (result)
                Events.Shoot(playerId, broadside, ammo);

            return result;
        }

        public void Hit(byte playerId, byte targetPlayerId, PartType part, short distance, CannonballType ammo)
        {
            // The reported hit is forwarded before any check, so listeners receive it even when a
            // check below drops it.
            Events.Hit(playerId, targetPlayerId, part, distance, ammo);

            var player = World.GetPlayer(playerId);
            if (player == null)
                return;

            // Every hit, hull or sail, must match a recorded shot and uses it up.
            if (!player.CanHit(ammo, part, World.Now))
                return;

            var targetPlayer = World.GetPlayer(targetPlayerId);
            if (targetPlayer == null)
                return;

            if (!targetPlayer.IsAlive)
                return;

            if (player.Team == targetPlayer.Team)
                return;

            // A sail already at zero takes no more damage; reading its health also advances any
            // pending sail repair.
            if (part == PartType.Sail && targetPlayer.Ship.Sail.GetHealth(World.Now) <= 0)
                return;

            Hit(player, targetPlayer, part, distance, ammo);
            UpdateHealth(playerId, targetPlayerId, part, player, targetPlayer.Ship);
        }

        /// <summary>
        /// Hook called after a valid hit has been applied; does nothing here.
        /// </summary>
        protected virtual void UpdateHealth(byte playerId, byte targetId, PartType part, PlayerEntity player, ShipEntity target)
        { }

        /// <summary>
        /// Returns true only when this hit brings the target's hull to zero, which also counts a
        /// kill for the shooter; a sail hit never changes the alive state.
        /// </summary>
        private bool Hit(PlayerEntity player, PlayerEntity targetPlayer, PartType part, short distance, CannonballType ammo)
        {
            var ratio = CannonballHelper.GetMainRatio(World.Cannonballs, ammo, part);
            var distanceRatio = CannonballHelper.GetDistanceRatio(World.Cannonballs, ammo, player.Ship, distance);
            // For example a main ratio of 1.5 and a distance ratio of 0.5 give 0.75, so a base
            // damage of 20 yields floor(15) = 15.
            ratio *= distanceRatio;
            
            var damage = player.GetDamage(ammo, ratio);
            var h = new Harm(World.Now, damage);
            if (targetPlayer.TakeDamage(part, h))
                return false;

            player.Statistics.Kills++;
            return true;
        }
    }
}
