/*
 * Loads a ship's icon sprite from Resources, using its numeric id under ships/icons.
 */
using UnityEngine;

namespace SailShips
{
    public class ViewData
    {
        public Sprite ShipIcon(int shipId)
        {
            return Resources.Load<Sprite>("ships/icons/" + shipId);
        }
    }
}
