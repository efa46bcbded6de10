using SailShips;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shipyard's stats panel and preview of the ship picked with a slot's info button.
/// </summary>
public class ShipYardStats : MonoBehaviour
{
    [SerializeField]
    private Text shipName;

    [SerializeField]
    private Text info;

    [SerializeField]
    private Text rank;

    [SerializeField]
    private Text health;

    [SerializeField]
    private Text speed;

    [SerializeField]
    private Image preview;

    [SerializeField]
    private Sprite woodImage;

    public void UpDateShipYardStatsFunc(int shipId)
    {
        // Wood (-1) is no ship: it has only a name and no stats.
        if (shipId == -1)
        {
            shipName.text = "Wood";
            info.text = rank.text = health.text = speed.text = "";
            return;
        }
        var ship = new UIShipInfo();
        ship.SetShipForUI(shipId);
        shipName.text = ship.nameOfShip;
        info.text = Boot.Localization.Get(ship.info);
        rank.text = Utils.GetRankText(ship.rank);
        health.text = ship.health.ToString();
        speed.text = ship.speed.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture);
    }

    public void PreviewShip(int shipId)
    {
        preview.sprite = shipId == -1 ? woodImage : App.ViewData.ShipIcon(shipId);
        gameObject.SetActive(true);
    }
}
