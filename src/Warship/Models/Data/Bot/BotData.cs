/*
 * Bot templates for fleet generation. Each part range's Min and Max go to Random.Next, so Max
 * itself is never drawn. Ship is the static ship id. Category and Accuracy are copied into each
 * generated fleet item.
 */
using Warship.Runtime.Data;
using Warship.Runtime.Data.Ship;

namespace Warship.Models.Data.Bot
{
    public class BotData
    {
        public string Name { get; set; }
        public int Power { get; set; }
        public ShipCategory Category { get; set; }
        public double Accuracy { get; set; }

        public BotShipData Ship { get; set; }
    }

    public class BotPartData
    {
        public int Min { get; set; }
        public int Max { get; set; }
    }

    public class BotShipData
    {
        public int Ship { get; set; }

        public BotPartData Handweel { get; set; }
        public BotPartData Hull { get; set; }
        public BotPartData Sail { get; set; }
        public BotPartData Main { get; set; }
        public BotPartData Support { get; set; }
    }
}
