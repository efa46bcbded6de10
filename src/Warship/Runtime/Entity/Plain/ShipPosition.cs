/*
 * Accepts a new position only if the distance per elapsed time unit stays within the allowed
 * speed.
 */
using System;

namespace Warship.Runtime.Entity.Plain
{
    public class ShipPosition
    {
        private Position _position;
        private ushort _lastUpdateTime;

        public ShipPosition(short x, short y) : this(new Position(x, y)) { }

        public ShipPosition(Position startPos)
        {
            _position = startPos;
            _lastUpdateTime = 0;
        }

        public Position GetPosition()
        {
            return _position;
        }

        public bool Move(Position newPosition, ushort currentTime, ushort maxSpeed)
        {
            var diffTime = currentTime - _lastUpdateTime;
            // The time is stored before the check, so the next move is measured from this call
            // even when this one is rejected.
            _lastUpdateTime = currentTime;
            var hyp = Math.Sqrt(Math.Pow(newPosition.X - _position.X, 2) + Math.Pow(newPosition.Y - _position.Y, 2));
            // From (0,0) to (30,40) in 10 time units is 50 / 10 = 5 per unit, which is rejected
            // for a maxSpeed of 4.
            if (hyp / diffTime > maxSpeed)
                return false;
            _position = newPosition;
            return true;
        }
    }
}
