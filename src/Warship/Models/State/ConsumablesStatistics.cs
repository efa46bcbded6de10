namespace Warship.Models.State
{
    /// <summary>
    /// Consumables used up in battles (player "statistics/consumables").
    /// </summary>
    public class ConsumablesStatistics
    {
        public int Plank { get; set; }
        public int Sailcloth { get; set; }
        public int SpeedBuff { get; set; }
    }
}
