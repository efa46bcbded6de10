/*
 * Keeps the last accepted position of each player by id and leaves the speed check of a move to
 * ShipPosition.
 */
using System.Collections.Generic;
using Warship.Runtime.Entity.Plain;

namespace Warship.Runtime.Entity
{
    public class MapEntity
    {
        private readonly Dictionary<int, ShipPosition> _playersPosition;

        public MapEntity()
        {
            _playersPosition = new Dictionary<int, ShipPosition>();
        }

        public int PlayerCount { get { return _playersPosition.Count; } }

        public void AddPlayer(int playerId, Position pos)
        {
            // Adding an existing id replaces its ShipPosition, which also resets its last update
            // time to 0.
            if (_playersPosition.ContainsKey(playerId))
            {
                _playersPosition[playerId] = new ShipPosition(pos.X, pos.Y);
            }
            else
            {
                _playersPosition.Add(playerId, new ShipPosition(pos.X, pos.Y));
            }
        }

        public Position GetPlayer(int playerId)
        {
            // Returns the stored Position object itself, not a copy, and null for an unknown id.
            if (_playersPosition.ContainsKey(playerId))
                return _playersPosition[playerId].GetPosition();

            return null;
        }

        public void RemovePlayer(int playerId)
        {
            // Removing an unknown id does nothing.
            if (_playersPosition.ContainsKey(playerId))
                _playersPosition.Remove(playerId);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown id. Returns false for a move rejected for
        /// speed; maxSpeed is per unit of the given time.
        /// </summary>
        public bool MovePlayer(int playerId, ushort maxSpeed, Position pos, ushort time)
        {
            // An accepted move stores the Position object passed in.
            return _playersPosition[playerId].Move(pos, time, maxSpeed);
        }
    }
}
