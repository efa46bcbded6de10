/*
 * Combines effects: Apply passes the same target to each listed effect in list order, and an empty
 * list changes nothing.
 */
using System.Collections.Generic;

namespace Warship.Models.Data.Effects
{
    public class AndEffect : Effect
    {
        public List<Effect> Effects { get; set; }

        public AndEffect()
        {
            Effects = new List<Effect>();
        }

        public override void Apply(object target)
        {
            foreach (var effect in Effects) {
                effect.Apply(target);
            }
        }
    }
}
