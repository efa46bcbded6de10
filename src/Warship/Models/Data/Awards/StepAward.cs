/*
 * One morale step: once morale reaches Value, Award is added to the multiplier sum.
 */
using System;

namespace Warship.Models.Data.Awards
{
    public class StepAward
    {
        public Int32 Value { get; set; }
        public Double Award { get; set; }
    }
}
