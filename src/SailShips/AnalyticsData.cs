/*
 * Builds named analytics events as key-value dictionaries and hands them to App.Analytics. Every
 * helper ends in Event, which silently drops the event while App.Analytics is still null, such as
 * before Bootstrapper.Awake assigns it.
 */
using System.Collections.Generic;
using Common.Models.Price;
using UnityEngine.Advertisements;

namespace SailShips
{
    public static class AnalyticsData
    {
        public static void Event(string name, Dictionary<string, object> data)
        {
            if (App.Analytics != null)
                App.Analytics.Event(name, data);
        }

        public static void FinishedTutorialStep(TutorialEnums step, string stepEndName, Dictionary<string, object> additionalData)
        {
            var data = new Dictionary<string, object>
            {
                {"step", (int) step},
                {"step_end", stepEndName}
            };
            // Entries of additionalData are copied over the base fields, so a key named step or
            // step_end replaces them. additionalData must not be null, because it is enumerated.
            foreach (var pair in additionalData)
                data[pair.Key] = pair.Value;
            Event("tutorial_step_finished", data);
        }

        public static void PremiumAdd(int hours)
        {
            Event("premium_add", new Dictionary<string, object> {{"hours", hours}});
        }

        public static void ChangeMoney(string place, string category, MoneyPrice price, string objName)
        {
            Event("change_money", new Dictionary<string, object>
            {
                {"place", place},
                {"category", category},
                {"kind", price.Kind},
                {"value", price.Value},
                {"object", objName}
            });
        }

        /// <summary>
        /// The show result is stored as its enum name, such as Finished, rather than as a number.
        /// </summary>
        public static void VideoAdsWatchResult(ShowResult result, string place, string rewardType, int amount)
        {
            Event("video_ads_watch", new Dictionary<string, object>
            {
                {"result", result.ToString()},
                {"place", place},
                {"reward_type", rewardType},
                {"amount", amount}
            });
        }
    }
}
