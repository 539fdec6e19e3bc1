/*
 * Builds one award slot per configured truck award and then, every frame, matches the panel to the
 * truck's state: load count, remaining time or arrival text, and which buttons work. The load
 * count is GameDataUtils._AllBuffsList[4].mlevel, which this panel shares with MapRoot. A load
 * only counts in the video callback; claiming applies the loaded awards by type, then resets buff
 * slot 4 and isGainTruck and fires two events. Awake must run before OnShow, because OnShow uses
 * the texts and slots Awake finds and creates.
 */
using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.UI;

//The truck: each load (a rewarded video) unmasks the next award (as many loads as awards) and starts or continues the 8-hour trip;
//once it has arrived (isGainTruck), claim grants the unmasked awards and empties the truck.
public class UITruckPanel : BaseView
{
    /// <summary>
    /// Slot i stands for truckItems[i]; the array length is also the maximum load count shown as
    /// "level/length".
    /// </summary>
    private TruckAwardItem[] _awards;
    private Text _title, _timeText, _loadText, _claimText;
    private Button _loadBtn, _claimBtn;
    private MapRoot _mapRoot;

    private void Awake()
    {
        // Read once here, so GameController._instance and its _mapRoot must already exist when
        // this panel wakes.
        _mapRoot = GameController._instance._mapRoot;
        _title = transform.Find("Panel/Title").GetComponent<Text>();
        _timeText = transform.Find("Panel/TimeText").GetComponent<Text>();
        _loadBtn = transform.Find("Panel/Button_Load").GetComponent<Button>();
        _claimBtn = transform.Find("Panel/Button_Claim").GetComponent<Button>();
        _loadText = _loadBtn.transform.Find("Text").GetComponent<Text>();
        _claimText = _claimBtn.transform.Find("Text").GetComponent<Text>();
        _loadBtn.onClick.AddListener(OnLoadBtn);
        _claimBtn.onClick.AddListener(OnClaimBtn);
        transform.Find("Panel/Button_Close").GetComponent<Button>().onClick.AddListener(() => PanelManager.instance.CloseCurrentPanel());

        Transform grid = transform.Find("Panel/Grid");
        // Sized from the award data at Awake; awards added to the data later get no slot.
        _awards = new TruckAwardItem[GameDataUtils._truckAwardData.truckItems.Count];
        for (int i = 0; i < _awards.Length; i++)
        {
            GameObject item = new GameObject("TruckAwardItem" + i);
            // worldPositionStays false puts the new slot straight into the grid's local space; the
            // slot stays empty until UpdateAwards fills it.
            item.transform.SetParent(grid, false);
            _awards[i] = item.AddComponent<TruckAwardItem>();
        }
    }

    public void OnShow()
    {
        // Set on each show rather than in Awake, so every opening reads the strings afresh.
        _title.text = GameDataUtils.GetUnitLanguageStr("TRUCK");
        _claimText.text = GameDataUtils.GetUnitLanguageStr("Gather");
        UpdateAwards();
    }

    private void Update()
    {
        // Loads done so far; 0 means no trip has started, so no time is shown.
        int level = GameDataUtils._AllBuffsList[4].mlevel;
        if (_mapRoot.isGainTruck)
            _timeText.text = GameDataUtils.GetUnitLanguageStr("ARRIVE");
        else
            _timeText.text = level > 0 ? _mapRoot.truckDuration : string.Empty;
        _loadText.text = level + "/" + _awards.Length;
        // Load needs no arrival pending, a free slot and a ready video. Example: with 3 awards and
        // level 3 the button stays off while the trip runs.
        _loadBtn.interactable = !_mapRoot.isGainTruck && level < _awards.Length && SDKSupervisorDemo._ins.HasVideoADS;
        _claimBtn.gameObject.SetActive(_mapRoot.isGainTruck);
    }

    //Awards up to the truck's level are unmasked.
    private void UpdateAwards()
    {
        for (int i = 0; i < _awards.Length; i++)
        {
            // Every slot is first set to its award, then unmasked or masked. Example: level 2 of 4
            // restores slots 0 and 1 and masks 2 and 3.
            _awards[i].InitAwardItemInfo(i);
            if (i < GameDataUtils._AllBuffsList[4].mlevel)
                _awards[i].RestoreAwardItemInfo(i);
            else
                _awards[i].ChangeMaskActive(true);
        }
    }

    private void OnLoadBtn()
    {
        SDKSupervisorDemo.GADesignEvent("Truck_Load_Click");
        // The click itself changes nothing; the load is counted only when ShowADS calls this
        // callback.
        SDKSupervisorDemo._ins.ShowADS(ADType.Video, 15, () =>
        {
            SDKSupervisorDemo.GADesignEvent("Truck_Load_Ads", "2");
            _mapRoot.BeginTransportTruckAward();
            // Redraws after MapRoot has changed the truck, reading the level again.
            UpdateAwards();
        });
    }

    private void OnClaimBtn()
    {
        // The load button turns off once the level reaches the award count, which keeps i inside
        // truckItems.
        for (int i = 0; i < GameDataUtils._AllBuffsList[4].mlevel; i++)
        {
            TruckItemData award = GameDataUtils._truckAwardData.truckItems[i];
            // A type other than these three grants nothing.
            switch (award.type)
            {
                case "Gem":
                    GameDataUtils._currentDiamond += award.count;
                    break;
                case "CarLevel":
                    _mapRoot.UpgradeCarRangeLevel(award.count);
                    break;
                case "4MultiTruck":
                    _mapRoot.AddDefineBuff("4MultiTruck");
                    break;
            }
        }
        // A new BaseBuff in slot 4 replaces the counted loads, so the next Update and the
        // UpdateAwards below read the fresh buff's level.
        GameDataUtils._AllBuffsList[4] = new BaseBuff();
        // From the next Update on, the claim button hides and loading can start again.
        _mapRoot.isGainTruck = false;
        SDKSupervisorDemo.GADesignEvent("Truck_Claim");
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext");
        CommonFlowEventMonitor._ins.DispatchDBEvent("TheInfoOfTruck");
        UpdateAwards();
    }
}
