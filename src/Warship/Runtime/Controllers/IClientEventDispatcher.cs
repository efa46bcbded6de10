/*
 * Extends the battle action sender with one call per battle step named in GameplayEvents, from
 * Gathering, Loading, ChooseShip, Spawn and Start through OnConsume, Health, Destroy, Stats, Leave
 * and Finish. Player ids are bytes, except on Gathering and Finish, which take an int.
 */
using Warship.Runtime.Entity;
using Warship.Runtime.Entity.Plain;

namespace Warship.Runtime.Controllers
{
    public interface IClientEventDispatcher : IEventDispatcher
    {
        void Gathering(int playerId, int leftTime);

        void Loading(int[] ships, int leftTime);

        /// <summary>
        /// Takes the same three byte fields that ChoosedEvent carries.
        /// </summary>
        void ChooseShip(byte[] ships, byte estimatedShipsCount, byte leftTime);

        void Spawn(byte playerId, PlayerEntity player, int spawnIdx, Position pos);

        void Start(int leftTime, byte[] bots);

        void Finish(int playerId, bool win);

        void OnConsume(byte playerId, int startTime, ConsumeType consume);

        void Health(byte playerId, byte targetId, PartType part, int health);

        void Destroy(byte playerId, byte targetPlayerId);

        void Stats(byte playerId, int damage, int kills);

        void Leave(byte playerId);
    }
}
