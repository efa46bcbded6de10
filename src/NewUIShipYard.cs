/*
 * On enable, fetches the shipyard static data once and then asks the server for the queue state.
 * Every queue action posts to the server and passes the response through Apply, which stores
 * level, views, skip price and queue, copies changed player values and redraws every slot.
 * blockAllUI is raised while a request or rewarded ad is pending and lowered when it answers.
 * Level and slot lookups need staticResponse, so LoadStatic must have succeeded first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Client.Serializers;
using SailShips;
using UnityEngine;
using UnityEngine.Advertisements;
using Warship.Rest.Contracts.Responses.Queue;
using Warship.Rest.Contracts.Responses.Shipyards;

/// <summary>
/// The shipyard screen: loads the yard's static data, keeps the player's build queue in step with
/// the server and carries out what its slots ask for.
/// </summary>
public class NewUIShipYard : MonoBehaviour
{
    [SerializeField]
    private List<NewShipYardSlot> queueSlots = new List<NewShipYardSlot>();

    [SerializeField]
    private List<NewShipYardSlot> setSlots = new List<NewShipYardSlot>();

    [SerializeField]
    private NewShipyardLvlUp lvlUp;

    public bool blockAllUI;

    public int currentViews;

    public IEnumerable<ShipyardStaticResponse> staticResponse { get; private set; }

    public IEnumerable<SparePartResponse> sparePartsFromStatic { get; private set; }

    /// <summary>
    /// Stays 0 until the first response; Apply reads 0 as "no earlier level".
    /// </summary>
    private int level;

    private int skipPrice;

    private List<OperationState> queue = new List<OperationState>();

    private void OnEnable()
    {
        // If the static load fails, staticResponse stays null, so the next enable tries the
        // download again.
        if (staticResponse == null)
        {
            LoadStatic(() => Sync(null));
        }
        else
        {
            Sync(null);
        }
    }

    public int GetCurrentShipyardLevel()
    {
        return level;
    }

    public int GetMySparePartReward(int shipId)
    {
        // Single throws unless exactly one entry has this shipId. The current level's bonus is
        // added: 3 parts plus a bonus of 2 gives 5.
        return sparePartsFromStatic.Single(x => x.ShipId == shipId).Count + CurrentLevel().BonusSpareParts;
    }

    public int GetMyPriceForSkip()
    {
        return skipPrice;
    }

    public void DeselectedAll()
    {
        foreach (var slot in queueSlots.Concat(setSlots))
        {
            slot.isSelected = false;
        }
    }

    public void Sync(Action callback)
    {
        Post("api/shipyard/queue", null, callback);
    }

    public void Enqueue(int shipId)
    {
        Post("api/shipyard/enqueue", shipId, null);
    }

    public void Dequeue(int shipId)
    {
        Post("api/shipyard/dequeue", shipId, null);
    }

    public void SkipForGold(int shipId)
    {
        Post("api/shipyard/skip_gold", shipId, null);
    }

    public void SkipForAds(int shipId)
    {
        blockAllUI = true;
        App.Ads.ShowRewarded(result =>
        {
            // A skipped or failed ad only lowers the flag; a finished one keeps it raised until
            // the skip_ad post answers.
            if (result == ShowResult.Finished)
            {
                Post("api/shipyard/skip_ad", shipId, null);
            }
            else
            {
                blockAllUI = false;
            }
        });
    }

    private void LoadStatic(Action onLoaded)
    {
        blockAllUI = true;
        App.Backend._api.SendGet(App.BackendServer + "api/shipyard/static", json =>
        {
            var yards = Json.Deserialize<List<ShipyardStaticResponse>>(json);
            staticResponse = yards;
            sparePartsFromStatic = yards.SelectMany(x => x.SpareParts).ToList();
            blockAllUI = false;
            onLoaded();
        }, error =>
        {
            blockAllUI = false;
            Debug.LogError("Shipyard static data: " + error);
        });
    }

    private void Post(string path, int? shipId, Action callback)
    {
        blockAllUI = true;
        // Sync posts an empty body; the other actions send an object with shipId.
        var body = shipId == null ? "" : Json.Serialize(new { shipId = shipId.Value });
        App.Backend._api.SendPost(App.BackendServer + path, body, json =>
        {
            blockAllUI = false;
            // Apply runs before the callback, so the callback sees the new level and queue.
            Apply(Json.Deserialize<ShipyardResponse>(json));
            if (callback != null)
            {
                callback();
            }
        }, error =>
        {
            // On error nothing is stored and the slots keep their previous state.
            blockAllUI = false;
            Debug.LogError("Shipyard " + path + ": " + error);
        });
    }

    private void Apply(ShipyardResponse response)
    {
        var oldLevel = level;
        level = response.Level;
        currentViews = response.Views;
        skipPrice = response.SkipPrice;
        // The queue is replaced wholesale by the server's list.
        queue = response.Queue;

        if (response.Result != null)
        {
            foreach (var changed in response.Result)
            {
                // Each changed key is a player-data path written with its new value.
                App.Backend.PlayerData.Update(changed.Key, changed.Value);
            }
        }

        InitSlots();

        // The oldLevel > 0 test keeps the first sync from counting as a level-up: 2→3 shows it,
        // 0→3 does not.
        if (oldLevel > 0 && level > oldLevel)
        {
            lvlUp.Init(this, level);
        }
    }

    private ShipyardLevelResponse CurrentLevel()
    {
        // Levels come only from the first yard, and level must match exactly one of them or Single
        // throws.
        return staticResponse.First().Levels.Single(x => x.Level == level);
    }

    private void InitSlots()
    {
        // Sorted ascending so the FirstOrDefault below finds the lowest level that opens a place.
        var levels = staticResponse.First().Levels.OrderBy(x => x.Level).ToList();
        var queueSize = CurrentLevel().WaitQueueSize;

        for (int i = 0; i < queueSlots.Count; i++)
        {
            var slot = queueSlots[i];
            // With one queued ship, a current WaitQueueSize of 2, and sizes 2, 3, 4 at levels 1,
            // 2, 3: slot 0 shows the ship, slot 1 is empty and usable, slot 2 needs level 2, slot
            // 3 needs level 3, and later slots are hidden.
            if (i < queue.Count)
            {
                slot.Init(queue[i].ShipId, queue[i], this);
                continue;
            }
            if (i < queueSize)
            {
                slot.Init(0, null, this, isEmpty: true, isActive: true);
                continue;
            }
            // A queue place that no level opens is not shown at all.
            var opening = levels.FirstOrDefault(x => x.WaitQueueSize > i);
            slot.gameObject.SetActive(opening != null);
            if (opening != null)
            {
                slot.Init(0, null, this, isEmpty: true, neededLvl: opening.Level);
            }
        }

        // Each spare part must be a WoodResponse at runtime or Cast throws InvalidCastException.
        // The build slots follow the parts' order across all yards.
        var builds = sparePartsFromStatic.Cast<WoodResponse>().ToList();
        for (int i = 0; i < setSlots.Count; i++)
        {
            var slot = setSlots[i];
            // Slots beyond the list of builds are hidden.
            slot.gameObject.SetActive(i < builds.Count);
            if (i >= builds.Count)
            {
                continue;
            }
            // At level 2, a build that needs level 3 is shown empty and marked with 3.
            if (builds[i].Level <= level)
            {
                slot.Init(builds[i].ShipId, null, this, priceToSet: builds[i].Price);
            }
            else
            {
                slot.Init(builds[i].ShipId, null, this, isEmpty: true, neededLvl: builds[i].Level);
            }
        }
    }
}
