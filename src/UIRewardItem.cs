/*
 * Fills in one reward entry and shows it. A ship is shown by its id, and wood (-1) uses a fixed
 * sprite and title. Queue slots use a localized text whose {0} is replaced by the count. Disable
 * hides the entry.
 */
using SailShips;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One reward of the shipyard level-up popup: a ship (or wood) unlocked for building, or extra
/// queue slots.
/// </summary>
public class UIRewardItem : MonoBehaviour
{
    [SerializeField]
    private Image icon;

    [SerializeField]
    private Text title;

    [SerializeField]
    private Sprite woodImage;

    [SerializeField]
    private Sprite slotImage;

    public void Disable()
    {
        gameObject.SetActive(false);
    }

    public void SetShip(int shipId)
    {
        if (shipId == -1)
        {
            icon.sprite = woodImage;
            title.text = "Wood";
        }
        else
        {
            var ship = new UIShipInfo();
            // Only the ship's name is used here; the icon comes from ViewData.
            ship.SetShipForUI(shipId);
            icon.sprite = App.ViewData.ShipIcon(shipId);
            title.text = ship.nameOfShip;
        }
        gameObject.SetActive(true);
    }

    public void SetSlots(int count)
    {
        icon.sprite = slotImage;
        title.text = Boot.Localization.Get("shipyard_queue_slots").Replace("{0}", count.ToString());
        gameObject.SetActive(true);
    }
}
