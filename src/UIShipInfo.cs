using SailShips;
using Warship.Models.Data.Ship;

/// <summary>
/// Display data of one ship, read from the static ship handbook.
/// </summary>
public class UIShipInfo
{
    public string nameOfShip;
    public string info;
    public int rank;
    public int health;
    public double speed;

    public void SetShipForUI(int shipId)
    {
        var data = App.Backend.StaticData.Read<WarshipData>("ships/" + shipId);
        nameOfShip = data.Name;
        info = data.Info;
        rank = data.Rank;
        health = data.Hull[0].Health;
        speed = data.Sail[0].MaxSpeed;
    }
}
