/*
 * Sends a player's battle actions: any event under an operation byte, which IBattleEvent can turn
 * into bytes, or a typed consume, shot or hit with its target part and distance.
 */
using Warship.Runtime.Entity.Plain;
using Warship.Runtime.Events;

namespace Warship.Runtime.Controllers
{
    public interface IEventDispatcher
    {
        void SendOperation(byte opCode, IBattleEvent ev);

        void Consume(byte playerId, ConsumeType consume);

        void Shoot(byte playerId, Broadside broadside, CannonballType ammo);

        void Hit(byte playerId, byte targetPlayerId, PartType part, short distance, CannonballType ammo);
    }
}
