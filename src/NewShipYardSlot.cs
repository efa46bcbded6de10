/*
 * Drives one slot of a shipyard screen: it shows a ship, a wood item when the id is -1, or an
 * empty placeholder, and passes its button presses to the owning NewUIShipYard. The yard calls
 * Init, which picks a State. An empty slot takes the placeholder path, a non-zero set price forces
 * InSet, and otherwise the queue operation state picks Take, InProgress or InQueue. ChangeState
 * then switches which children and buttons are visible. For InProgress with a known estimate it
 * starts a per-second countdown, which asks the yard to Sync once time runs out.
 */
using SailShips;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Warship.Rest.Contracts.Responses.Queue;
using UnityEngine;
using UnityEngine.UI;
using Warship.Rest.Contracts.Responses.Shipyards;
using Coroutine = UnityEngine.Coroutine;


public class NewShipYardSlot : MonoBehaviour
{
    public enum State
    {
        /// <summary>
        /// isEmpty shows the corners placeholder; every other value shows the activeShip group with
        /// the one button that matches the state.
        /// </summary>
        InProgress, InSet, InTake, InQueue, isEmpty,        
    }

    public int shipId { get; private set; } 

    [SerializeField]
    private GameObject corners;

    [SerializeField]
    private GameObject patternImage;

    [SerializeField]
    private GameObject selectedFrame;

    [SerializeField]
    private GameObject activeShip;

    [SerializeField]
    private Text sparePartsCount;

    [SerializeField]
    private Text shipName;

    [SerializeField]
    private Text setPrice;

    [SerializeField]
    private Text progressTime;

    [SerializeField]
    private Text goldForSkipProgressTime;

    [SerializeField]
    public Button take;

    [SerializeField]
    private Button progress;

    [SerializeField]
    private Button inQueue;

    [SerializeField]
    public Button set;

    [SerializeField]
    private Button videoAd;

    [SerializeField]
    private Button info;

    [SerializeField]
    private Button background;

    [SerializeField]
    private Image shipImage;
    [SerializeField]
    private Sprite woodImage;
    
    [SerializeField]
    private Text lvlCap;

    private State state;

    private NewUIShipYard yard;

    private bool isActive = false;

    /// <summary>
    /// Set true only by SetSet, and cleared again on every Init.
    /// </summary>
    public bool isTryingFrame { get; private set; }

    private bool _isSelected;
    /// <summary>
    /// The setter also toggles selectedFrame; ChangeState drives the same frame directly, showing
    /// it only in InSet, without touching the backing field.
    /// </summary>
    public bool isSelected
    {
        get
        {
            return _isSelected;
        }
        set
        {
            _isSelected = value;
            selectedFrame.gameObject.SetActive(_isSelected);
        }
    }

    private Coroutine crt;

    /// <summary>
    /// yard must be non-null; st is read only when the slot is not empty and priceToSet is 0, so
    /// e.g. priceToSet 50 yields InSet whatever st holds.
    /// </summary>
    public void Init(int shipId, OperationState st, NewUIShipYard yard, int priceToSet = 0, int priceToSkip = 0, bool isEmpty = false, bool isActive = false, int neededLvl = 0)
    {        
        this.yard = yard;

        this.shipId = shipId;

        isTryingFrame = false;

        // Any earlier countdown is stopped first so that re-initialising the slot never leaves
        // an old coroutine writing to the same texts or resyncing the yard.
        if (crt != null) { StopCoroutine(crt); crt = null; }

        // The cap label is shown whenever the required level exceeds the yard's level, but its
        // text is filled only on the empty-slot path below.
        lvlCap.gameObject.SetActive(neededLvl > yard.GetCurrentShipyardLevel());

        if (isEmpty)
        {            
            this.isActive = isActive;
            state = State.isEmpty;

            if (neededLvl > yard.GetCurrentShipyardLevel())
            {
                var textCap = Boot.Localization.Get("shipyard_level_needed");
                lvlCap.text = textCap.Replace("{0}", neededLvl.ToString());
            }            

            ChangeState();            

            return;
        }

        var shipInfo = new UIShipInfo();

        
        if (shipId == -1)
        {
            shipImage.sprite = woodImage;
            shipName.text = "Wood";
        }
        else
        {
            shipInfo.SetShipForUI(shipId);
            shipName.text = shipInfo.nameOfShip;
            shipImage.sprite = App.ViewData.ShipIcon(shipId);
            //шмоток
            sparePartsCount.text = "x" + yard.GetMySparePartReward(shipId);
        }
        
        // A non-zero set price takes precedence over the operation state.
        if (priceToSet != 0) { SetSet(priceToSet); return; }

        switch (st.State)
        {
            case QueueOperationState.Ready: SetTake(); break;
            case QueueOperationState.InProgress: SetProgress(st.Estimated); break;
            case QueueOperationState.InQueue: SetQueue(); break;
            // Any other operation state leaves state unchanged and skips ChangeState, so the
            // visuals from the previous state remain.
            default: break;                
        }
    }
    
    private void Start()
    {
        take.onClick.AddListener(TakeButtonIsPressed);
        progress.onClick.AddListener(SkipByGoldButtonIsPressed);
        inQueue.onClick.AddListener(InQueueButtonIsPressed);
        set.onClick.AddListener(SetButtonIsPressed);
        videoAd.onClick.AddListener(VideoAdButtonIsPressed);
        info.onClick.AddListener(InfoButtonIsPressed);
        background.onClick.AddListener(OnClick);
    }

    /// <summary>
    /// Clearing all slots first, then selecting this one, keeps the deselect from clearing this
    /// slot's own frame.
    /// </summary>
    private void OnClick()
    {
        yard.DeselectedAll();

        isSelected = true;
    }

    private void SetProgress(TimeSpan? estimatedTime)
    {
        state = State.InProgress;

        // Shows the full skip price until the countdown's first tick replaces it with a prorated
        // one.
        goldForSkipProgressTime.text = yard.GetMyPriceForSkip().ToString();

        ChangeState(estimatedTime);
    }

    private void SetQueue()
    {
        state = State.InQueue;
        ChangeState();
    }

    private void SetTake()
    {
        state = State.InTake;
        ChangeState();
    }

    private void SetSet(int price)
    {
        state = State.InSet;
        setPrice.text = price.ToString();
        isTryingFrame = true;
        ChangeState();
    }

    

    private void ChangeState(TimeSpan? eTime = null)
    {        
        corners.gameObject.SetActive(state == State.isEmpty);
        patternImage.gameObject.SetActive(state == State.isEmpty && isActive);
        activeShip.gameObject.SetActive(state != State.isEmpty);

        take.gameObject.SetActive(state == State.InTake);
        inQueue.gameObject.SetActive(state == State.InQueue);
        set.gameObject.SetActive(state == State.InSet);
        progress.gameObject.SetActive(state == State.InProgress);        
        // The ad skip is offered only while the yard reports views left.
        videoAd.gameObject.SetActive(state == State.InProgress && yard.currentViews > 0);
        selectedFrame.gameObject.SetActive(state == State.InSet);

        if (state == State.InProgress)
        {
            // Without an estimate no countdown starts, so the time text keeps whatever it showed
            // before.
            if (eTime == null) { return; }
                        
            // Single throws unless exactly one entry matches shipId, and the cast throws if that
            // entry is not a WoodResponse.
            var overAllTime = ((WoodResponse)yard.sparePartsFromStatic.Single(x => x.ShipId == shipId)).DelayTime;
                        
            crt = StartCoroutine(TimeLeft(overAllTime, eTime));            
        }        
    }

    /// <summary>
    /// Each pass subtracts one second before writing, so an estimate of 00:00:05 shows 00:00:04 at
    /// once. Once the remaining time is no longer positive, it waits one more second, calls Sync on
    /// the yard and ends.
    /// </summary>
    private IEnumerator TimeLeft(TimeSpan overallTime, TimeSpan? eTime = null)
    {
        
        while (true)
        {
            if (eTime != null && eTime.Value.TotalSeconds > 0)
            {
                eTime = eTime.Value.Subtract(TimeSpan.FromSeconds(1));                    
                // Hours is only the hour component, so whole days are not shown.
                progressTime.text = string.Format(CultureInfo.InvariantCulture, "{0:D2}:{1:D2}:{2:D2}", eTime.Value.Hours, eTime.Value.Minutes, eTime.Value.Seconds);

                // Long integer division truncates to a whole percent remaining before scaling. For
                // example, 30 minutes left of 60 at price 40 gives 50 × 0.01 × 40 = 20. A zero
                // overall time throws a division error.
                goldForSkipProgressTime.text = Convert.ToInt32(eTime.Value.Ticks * 100 / overallTime.Ticks * 0.01 * yard.GetMyPriceForSkip()).ToString();
            }
            else
            {
                yield return new WaitForSeconds(1);
                yard.Sync(null);
                yield break;
            }
            yield return new WaitForSeconds(1);
        }
    }

    private void InfoButtonIsPressed()
    {
        // Refreshes the stats panel for this ship before previewing it.
        App.UI.ShipYardStats.UpDateShipYardStatsFunc(shipId);

        App.UI.ShipYardStats.PreviewShip(shipId);
    }

    private void VideoAdButtonIsPressed()
    {
        // Every action handler returns without effect while the yard blocks its UI.
        if (yard.blockAllUI) { return; }
        yard.SkipForAds(shipId);
    }

    private void SetButtonIsPressed()
    {
        if (yard.blockAllUI) { return; }
        yard.Enqueue(shipId);
    }

    private void InQueueButtonIsPressed()
    {
    }

    private void SkipByGoldButtonIsPressed()
    {
        if (yard.blockAllUI) { return; }
        yard.SkipForGold(shipId);
    }

    private void TakeButtonIsPressed()
    {
        if (yard.blockAllUI) { return; }
        yard.Dequeue(shipId);
    }
}
