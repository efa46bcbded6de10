/*
 * Fills in and shows the shipyard level-up panel. The panel shows the new level number and one
 * item for each ship whose spare parts belong to that level. If the wait-queue size grew, it adds
 * one more item for the extra slots. Init displays the panel and OnClickOk hides it.
 */
using System.Collections.Generic;
using System.Linq;
using SailShips;
using UnityEngine;
using UnityEngine.UI;

public class NewShipyardLvlUp : MonoBehaviour
{
    [SerializeField]
    private Transform itemsBox;

    [SerializeField]
    private Text lvlNumber;

    private List<UIRewardItem> items = new List<UIRewardItem>();

    private bool isFirstInited;

    public void Init(NewUIShipYard yard, int newLvl)
    {
        if (!isFirstInited)
        {
            // The child items are collected once, on the first Init, and reused by later calls.
            itemsBox.GetComponentsInChildren(items);
            isFirstInited = true;
        }

        var spareParts = yard.sparePartsFromStatic.Where(x => x.Level == newLvl);

        // Both newLvl and newLvl - 1 must appear exactly once in the first static response's
        // levels; otherwise Single throws.
        var thisLvl = yard.staticResponse.First().Levels.Single(x => x.Level == newLvl).WaitQueueSize;
        var prevLvl = yard.staticResponse.First().Levels.Single(x => x.Level == newLvl - 1).WaitQueueSize;
        // For example, a queue size of 5 at this level and 3 before gives 2 new slots.
        var slotLvl = thisLvl - prevLvl;

        var shipIds = spareParts.Select(x => x.ShipId).ToArray();

        lvlNumber.text = newLvl.ToString();

        foreach (var i in items)
        {
            // Every item is disabled first, so entries left over from an earlier level do not stay
            // visible.
            i.Disable();
        }

        int maxId = 0;
        maxId += shipIds.Length;
        // With 2 ships and a slot change, items 0 and 1 show ships and item 2 shows slots.
        // itemsBox must hold at least that many items, or the indexing fails.
        if (slotLvl != 0)
        {
            maxId++;
        }

        for (int i = 0; i < maxId; i++)
        {
            if (shipIds.Length > i)
            {
                items[i].SetShip(shipIds[i]);
            }
            else if (slotLvl != 0)
            {
                items[i].SetSlots(slotLvl);
            }
        }

        gameObject.SetActive(true);
    }

    public void OnClickOk()
    {
        gameObject.SetActive(false);
    }
}
