using UnityEngine;

namespace SailShips
{
    /// <summary>
    /// A ship's scene component; PlayerId reads Player, which must be set first.
    /// </summary>
    public class Ship : MonoBehaviour
    {
        public float islandTorqueFactor;
        public float islandTorqueSpeed;

        public ShipPlayer Player { get; set; }

        public int PlayerId => Player.Id;
    }
}
