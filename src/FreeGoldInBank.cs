/*
 * Shows a free-gold offer in the bank. The offer plays a rewarded ad, asks the backend to grant
 * the gold and reports the outcome to analytics. Check posts to a player endpoint and hides this
 * object once the returned count is zero or less. Check runs on enable while the bank is open, and
 * again two seconds after each ad request. Each ad result sends one watch-result event: the money
 * amount when a money reward is granted, otherwise "no_reward" with zero.
 */
using Common.Client.Serializers;
using SailShips;
using UnityEngine;
using UnityEngine.UI;
using Warship.Models.Data.Awards;
using Common.Models.Price;
using Common.Models.Reward;
using Common.Models.Results;

public class FreeGoldInBank : MonoBehaviour
{
    [SerializeField] private Text goldCount;
    [SerializeField] private Text availableGoldAttempt;
    private void OnEnable()
    {
        if (App.UI != null && App.UI.Bank != null && App.UI.Bank.gameObject.activeInHierarchy)
        {
            // Check needs the backend API client. Without it the check is skipped and the offer
            // keeps its current state.
            if (App.Backend._api == null) return;
                Check();
        }
    }

    public void GetFreeGold()
    {
        App.Ads.ShowRewarded(result =>
        {
            // Only a finished view asks the backend for the reward. Skipped or failed views are
            // reported with no reward.
            if (result == UnityEngine.Advertisements.ShowResult.Finished)
            {
                App.Backend.RewardFreeGold(resultReward =>
                {
                    if (resultReward.Success)
                    {
                        Reward reward = App.Backend.Awards.FreeGold.Reward;
                        if (reward.Type == "money")
                        {
                            // The cast depends on the Type "money" marking a MoneyReward.
                            MoneyReward moneyReward = (MoneyReward)reward;
                            MoneyPrice price = new MoneyPrice
                                { Kind = moneyReward.Kind, Value = -moneyReward.Value, Type = moneyReward.Type };
                            AnalyticsData.ChangeMoney("commercial_view/freeGold",
                                "commercial_view", price, name);
                            AnalyticsData.VideoAdsWatchResult(result, name + " BankFreeGold", reward.Type,
                                reward.GetMoney());
                            return;
                        }
                    }
                    AnalyticsData.VideoAdsWatchResult(result, name + " BankFreeGold", "no_reward",0);
                    return;
                });
                return;
            }
            AnalyticsData.VideoAdsWatchResult(result, name + " BankFreeGold", "no_reward",0);
            return;
        });
        // The wait starts as soon as the ad is requested and does not depend on when the ad or
        // reward callbacks arrive.
        Boot.WaitTime(2f, Check);
    }

    private void Check()
    {
        App.Backend._api.SendPost(App.BackendServer + @"api/player/adv", "", (x) =>
            {
                UIAdditionalReward.AdvDailyResponse response = Json.Deserialize<UIAdditionalReward.AdvDailyResponse>(x);
                // A count of zero or less hides the offer. A failed request only logs, so the
                // offer stays visible.
                if (response.Foo <= 0)
                {
                    gameObject.SetActive(false);
                }

            },
            (f) =>
            {
                Debug.LogError("fail " + f);
              
            });
    }
}
