/*
 * Groups experience and silver multipliers for casual, commercial and premium play, plus a list of
 * morale steps.
 */
using System.Collections.Generic;
using Common.Models.Price;
using Common.Models.Reward;

namespace Warship.Models.Data.Awards {
    public class AwardParams {
        public MultiplierAward Casual { get; set; }
        public MultiplierAward Commercial { get; set; }
        public MultiplierAward Premium { get; set; }
        public List<StepAward> Morale { get; set; }
    }
}
