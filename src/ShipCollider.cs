/*
 * A component holding a Ship reference, so the ship can be reached from this GameObject.
 */
using UnityEngine;

public class ShipCollider : MonoBehaviour
{
    public SailShips.Ship Ship;
}
