using System.Collections.Generic;
using Common.Models.Reward;

namespace Common.Client.Data
{
    public static class RewardHelper
    {
        private static void FindReward<T>(string type, Reward reward, List<T> rewards) where T : Reward
        {
            switch (reward.Type)
            {
                case "and":
                    FindReward(type, reward, rewards);
                    break;
                case "battle_damage":
                    FindReward(type, reward, rewards);
                    break;
                default:
                    return;
            }
        }

        private static List<T> FindReward<T>(string type, Reward reward) where T : Reward
        {
            // A new list per call keeps results from separate calls apart.
            var rewards = new List<T>();
            FindReward(type, reward, rewards);
            return rewards;
        }
    }
}
