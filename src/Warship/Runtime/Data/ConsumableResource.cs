/*
 * Settings for one consumable; ActorEntity reads Duration and Reload as seconds.
 */
namespace Warship.Runtime.Data
{
    public class ConsumableResource
    {
        public string Name { get; set; }
        public int Duration { get; set; }
        public int Reload { get; set; }
        public int Amount { get; set; }
    }
}
