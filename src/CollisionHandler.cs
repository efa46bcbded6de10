/*
 * While a collider stays inside this trigger, sets the ship's island torque factor to its island
 * torque speed if that collider is on layer 9. On clients other than the master, a bot's ship also
 * disables this object's collider.
 */
using UnityEngine;

public class CollisionHandler : MonoBehaviour
{
    [SerializeField]
    private SailShips.Ship ship;
    private void OnTriggerStay(Collider col)
    {
        if (ship != null && ship.Player != null && ship.Player.IsBot && !PhotonNetwork.isMasterClient)
        {
            GetComponent<Collider>().enabled = false;
        }

        if (col.gameObject.layer == 9)
        {
            ship.islandTorqueFactor = ship.islandTorqueSpeed;
        }
    }
}
