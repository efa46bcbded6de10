/*
 * Records each player's team during a battle so it can tell whether two players are enemies.
 */
using System.Collections.Generic;
using Warship.Runtime.Entity.Plain;

namespace SailShips
{
    public class PlayersHolder
    {
        private readonly Dictionary<int, Team> _teams = new Dictionary<int, Team>();

        public void SetTeam(int playerId, Team team)
        {
            _teams[playerId] = team;
        }

        public void Clear()
        {
            _teams.Clear();
        }

        public bool AreEnemies(int playerId, int otherId)
        {
            Team team, otherTeam;
            // The same player, or a player with no recorded team, counts as not an enemy.
            if (playerId == otherId || !_teams.TryGetValue(playerId, out team) || !_teams.TryGetValue(otherId, out otherTeam))
                return false;
            return team != otherTeam;
        }
    }
}
