namespace Warship.Models.Data.Effects
{
    /// <summary>
    /// A bonus from a flag, skin or premium; each kind changes only the targets it knows.
    /// </summary>
    public abstract class Effect
    {
        public string Type { get; set; }

        public abstract void Apply(object target);
    }
}
