using CommonWorkFlow;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//The object the scene starts with: sets the game going, drives the scheduler, opens the panels.
public class GameController : MonoBehaviour
{
    public static GameController _instance;
    public MapRoot _mapRoot;
    public LogicScheduler mLogicScheduler;

    private bool _hasSave;
    private float _secondTimer;

    private void Awake()
    {
        // Set here because MapRoot.initMapRoot, called from Start, reads
        // _instance.mLogicScheduler.
        _instance = this;
        mLogicScheduler = new LogicScheduler();
        //a new start in the same process: no listeners or panels of the old objects
        CEventMonitor<CEventObj>.Clear();
        PanelManager.instance = new PanelManager();
        gameObject.AddComponent<SDKSupervisorDemo>();
        //a new game when there is no save
        _hasSave = GameDataUtils.LoadGame();
    }

    private void Start()
    {
        // Must come before initMapRoot, which reads PoolManager._ins.
        new GameObject("PoolManager").AddComponent<PoolManager>().InitPool();
        initMapRoot();
        PanelManager.instance.OpenPanel<UIMainFactory>();
        if (_hasSave)
        {
            // Offline seconds come off the countdowns before MapRoot's Start begins ticking them.
            _mapRoot.ReduceAllBuffTime();
            BigInteger income = CalculateIncomePerSecond();
            //any time away, as ReduceAllBuffTime counts it
            if (GameDataUtils.timeD_value > 0 && income > 0 && !GameDataUtils.IsinGuidance)
                OpenUIGather(income * GameDataUtils.timeD_value, false);
        }
    }

    private void initMapRoot()
    {
        GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/MapRoot"));
        go.name = "MapRoot";
        _mapRoot = go.GetComponent<MapRoot>();
        _mapRoot.initMapRoot();
    }

    private void Update()
    {
        // Scaled time: every scheduled loop, the one-second countdowns included, runs faster while
        // Time.timeScale is raised.
        mLogicScheduler.Update(Time.deltaTime);
        // Unscaled time, so _TimeInApp counts real seconds even while boosts raise Time.timeScale.
        // The while loop and the carried remainder keep it whole after long frames.
        _secondTimer += Time.unscaledDeltaTime;
        while (_secondTimer >= 1f)
        {
            _secondTimer -= 1f;
            GameDataUtils._achievementBuriedPoint._TimeInApp++;
        }
    }

    private void OnApplicationQuit()
    {
        GameDataUtils.SaveGame();
    }

    //a pause for a purchase (isShowStop) is no time away
    private void OnApplicationPause(bool pause)
    {
        if (pause && !GameDataUtils.isShowStop)
            GameDataUtils.SaveGame();
    }

    #region events and data

    public EventTrigger.Entry AddEventTrigger(Transform target, EventTriggerType type, Callback<BaseEventData> callback)
    {
        // Reuses the target's EventTrigger, so entries pile up across calls.
        EventTrigger trigger = target.GetComponent<EventTrigger>();
        if (trigger == null)
            trigger = target.gameObject.AddComponent<EventTrigger>();
        return AddEventTrigger(trigger, type, callback);
    }

    public EventTrigger.Entry AddEventTrigger(EventTrigger trigger, EventTriggerType type, Callback<BaseEventData> callback)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = type;
        entry.callback.AddListener(data => callback(data));
        trigger.triggers.Add(entry);
        return entry;
    }

    public void RemoveEventTrigger(EventTrigger trigger)
    {
        // Clears every entry on the trigger, not only those added here.
        if (trigger != null)
            trigger.triggers.Clear();
    }

    public void AddCurrentExpUnit(BigInteger exp)
    {
        GameDataUtils._currentExp += exp;
    }

    //the factory's income per second: 9 pieces of each unlocked vehicle per output interval
    public BigInteger CalculateIncomePerSecond()
    {
        BigInteger worth = 0;
        for (int i = 0; i < GameDataUtils._ballOptionData.Count; i++)
        {
            if (!GameDataUtils._ballOptionData[i].isLock)
                worth += GameDataUtils._currentBallDatas[i].WorthBase;
        }
        //the interval in milliseconds keeps to whole numbers
        return worth * 9 * 1000 / (long)(GameDataUtils.LoopCreateBallTime * 1000);
    }

    #endregion

    #region panels

    public void OpenUIGather(BigInteger money, bool isCollect)
    {
        PanelManager.instance.OpenPanel<UIGather>().OnShow(money, isCollect);
    }

    //cash of the gift and the starter pack
    public void OpenUIGather(BigInteger money)
    {
        PanelManager.instance.OpenPanel<UIGather>().OnShowFastCash(money);
    }

    public void OpenUISetting()
    {
        PanelManager.instance.OpenPanel<UI_SettingPlane>().Onshow();
    }

    public void OpenUIAchievements()
    {
        PanelManager.instance.OpenPanel<UIAchievements>().OnShow();
    }

    public void OpenUIBattery()
    {
        PanelManager.instance.OpenPanel<UIBattery>().OnShow();
    }

    //the HUD's Dashboard button does nothing; only this opens it
    public void OpenUIDashboard()
    {
        PanelManager.instance.OpenPanel<UIDashboard>().InitNeedleState();
    }

    public void OpenUIGameGift(GiftsItemsData info)
    {
        PanelManager.instance.OpenPanel<UIGameGift>().InitGameGiftInfo(info);
    }

    public void OpenUITruckPanel()
    {
        PanelManager.instance.OpenPanel<UITruckPanel>().OnShow();
    }

    public void OpenUIRandomEventSP(RandomContentText text, Sprite sprite)
    {
        PanelManager.instance.OpenPanel<UIRandomEventSP>().OnShow(text, sprite);
    }

    //one guidance panel: opened again, it takes the new target and comes to the top
    public GuidanceUICtrl OpenGuidanceUICtrl(Image target)
    {
        GuidanceUICtrl guidance = PanelManager.instance.OpenPanel<GuidanceUICtrl>();
        guidance.OnShow(target);
        return guidance;
    }

    public void OpenUIGuidedScore()
    {
        PanelManager.instance.OpenPanel<UIGuidedScore>().OnShow();
    }

    public void OpenUILevelUpgrade(int index, BigInteger worth, BigInteger sell, BigInteger cost)
    {
        PanelManager.instance.OpenPanel<UILevelUpgrade>().OnShow(index, worth, sell, cost);
    }

    //the privacy policy
    public void OpenEUAgreement()
    {
        Application.OpenURL(GameDataUtils._PrivacyUrl);
    }

    #endregion
}
