/*
 * Drives the main factory HUD: it shows money, diamonds, active buffs, the truck, the gift and a
 * random special-buff offer, and it slides five side panels open and shut. Awake finds every
 * widget by its child path and wires the click handlers. Start subscribes to named events from
 * CommonFlowEventMonitor and starts three self-rescheduling loops on the shared LogicScheduler: a
 * banner-ad retry, a half-second collect-money refresh and a two-second ad check. Update polls
 * GameDataUtils._AllBuffsList every frame to show or hide the buff badges and to drive the battery
 * and truck gauges. Nearly all state is read from and written to the static GameDataUtils and the
 * MapRoot taken from GameController.
 */
using CommonWorkFlow;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using CommonWorkFlow.UIBase;
/// <summary>
/// Main-screen view; all widget references are found in Awake by child path, so renaming a child in
/// the prefab breaks that lookup.
/// </summary>
public class UIMainFactory : BaseView {
    private float _maxRectRightOut = 1110f;
    /// <summary>
    /// Tween components that slide the Settings, Shop, Boost, Upgrades and Vehicle panels in with
    /// PlayForward and out with PlayReverse.
    /// </summary>
    private HCTweenRectTranPosition _rectSetting, _rectShop, _rectBoost, _rectUpgrades, _rectVehicle;
    /// <summary>
    /// Each panel's mask image also records whether its panel is open: MovingRectCheck sets
    /// raycastTarget to false on open and RectPlayReverse sets it back to true on close.
    /// </summary>
    private Image _rectSettingMask, _rectShopMask, _rectBoostMask, _rectUpgradesMask, _rectVehicleMask;
    private CustonScrollCtrl vehicleScrollCtrl;
    private PatrsCustonScrollCtrl patrsCustonScrollCtrl;
    private SettingsCustonScrollCtrl settingsCustonScrollCtrl;
    private BoostCustonScrollCtrl boostCustonScrollCtrl;
    private ShopCustonScrollCtrl shopCustonScrollCtrl;
    private Text _currentMoney, _collectMoney, _currentDiamond, _collectTopTips;
    private Button _collectBtn;
    private Text _currentMoney2, _collectLevel, _currentDiamond2;
    private Button _LevelUpBtn;
    private Image _FillImage;
    private Animation _collectBtnAnim;
    private Animation _AddSpeedBtnAnim;
    private Animation _LevelUpBtnAnim;
    private Button _AddSpeedBtn, _buttonLevelMode;
    private LogicScheduler _mScheduler;
    private Image upTipPart, upTipsBall;
    /// <summary>
    /// Badge slots in hierarchy order under MultipleList. Update fills slot 0 from buff entry 0,
    /// slot 1 from entry 1, slot 2 from entry 3 and slot 3 from entry 5, so the prefab needs at
    /// least four children.
    /// </summary>
    private UI_BuffView[] uI_BuffViews;
    /// <summary>
    /// Tint for the alarm icon whenever the map root's flow state is anything but NormalFlow;
    /// otherwise Update makes it fully transparent.
    /// </summary>
    private Color alarmColor = HexColor.HexToColor("F33D3DFF");
    protected PPTextureManage pPTextureManage;
    protected string texStrPath;
    private Image uiAchievementNormal, uiAchievementHas;
    private Animation uiAchievementAnim, uiDashboardAnim, uiBatteryAnim, uiGameGiftAnim;
    private Image UpgradesExclamation, VehicleExclamation;
    private MapRoot _mapRoot;
    private Image AlarmTips;
    private DropCameraScroll DropCtrl;
    /// <summary>
    /// GetComponentsInChildren also returns the button's own Animation, so this array holds the
    /// root animation as well as the child ones.
    /// </summary>
    private Animation[] btnClickAnim;
    private RectTransform tranTop;
    /// <summary>
    /// When true, the money and diamond handlers write to the UILevelUp texts instead of the
    /// TopPanle texts, and collected money is banked automatically.
    /// </summary>
    public bool isLevelMode = false;
    #region Game Config
    /// <summary>
    /// Pushes the top bar down by the notch height plus the banner height. For example, a notch of
    /// 44 and a banner of 50 give anchoredPosition (0, -94). It also sets the targets that
    /// ShowCoinAnimation flies coins and diamonds to.
    /// </summary>
    public override void OnEnter() {
        base.OnEnter();
        tranTop = transform.Find("UITop").GetComponent<RectTransform>();
        tranTop.anchoredPosition = Vector2.down * (SDKSupervisorDemo._ins.GetNotchHeight() + SDKSupervisorDemo._ins.GetBannerHeight());
        endDiamondPos = new Vector2(-2.9f, 6.27f);
        endCoinPos = new Vector2(-1.13f, 4.9f);
    }

    /// <summary>
    /// Caches every widget and registers every click handler. A wrong path makes Find return null,
    /// so the GetComponent call on the same line throws.
    /// </summary>
    private void Awake() {
        _mapRoot = GameController._instance._mapRoot;
        #region Text
        _quckText = transform.Find("QuckClickBtn/ClickBtn/Text").GetComponent<Text>();
        _topGathertex = transform.Find("UITop/TopPanle/Button_Collect/Text_Collet").GetComponent<Text>();
        _dashboradTex = transform.Find("Dashboard/Window1/Text").GetComponent<Text>();
        batteryText1 = transform.Find("Battery/Window1/Text").GetComponent<Text>();
        _shopTex = transform.Find("UIRL/CommodityPanelGroup/Shop/Button_Settings/Text_Title").GetComponent<Text>();
        _boostTex = transform.Find("UIRL/CommodityPanelGroup/Boost/Button_Settings/Text_Title").GetComponent<Text>();
        _upgradesTex = transform.Find("UIRL/CommodityPanelGroup/Upgrades/Button_Settings/Text_Title").GetComponent<Text>();
        _vehicleTex = transform.Find("UIRL/CommodityPanelGroup/Vehicle/Button_Settings/Text_Title").GetComponent<Text>();
        #endregion

        #region Animation
        needleTransform = transform.Find("Dashboard/BG/NeedleParent");
        needleAnim = needleTransform.Find("Needle").GetComponent<Animation>();
        batteryFillAmount = transform.Find("Battery/BG/FillAmountImage").GetComponent<Image>();
        #endregion

        dashWindow1 = transform.Find("Dashboard/Window1").gameObject;
        dashWindow2 = transform.Find("Dashboard/Window2").gameObject;
        batteryWindow1 = transform.Find("Battery/Window1").gameObject;
        batteryWindow2 = transform.Find("Battery/Window2").gameObject;
        mutipleDashText = dashWindow2.transform.Find("Text").GetComponent<Text>();
        multipleBatteryText = batteryWindow2.transform.Find("Text").GetComponent<Text>();
        timeDashText = dashWindow2.transform.Find("status0/Text").GetComponent<Text>();
        timeBatteryText = batteryWindow2.transform.Find("status0/Text").GetComponent<Text>();

        GameGift = transform.Find("GameGift").gameObject;
        giftStatus0 = GameGift.transform.Find("Window/status0").gameObject;
        giftStatus1 = GameGift.transform.Find("Window/status1").gameObject;
        GameGift.SetActive(false);
        giftFillAmountImage = giftStatus1.transform.Find("Image").GetComponent<Image>();
        diamondCollectEffects = transform.Find("UITop/TopPanle/GemCount/Panel_Count/ICON_Gem").GetComponentsInChildren<SingleParticleSysCtrl>();
        coinCollectEffects = transform.Find("UITop/TopPanle/Text_CurrentMoney").GetComponentsInChildren<SingleParticleSysCtrl>();
        _coinAnimation = transform.Find("CoinAnimation").GetComponent<GatherAnimationController>();

        randomEventSPtrans = transform.Find("RandomEventSP").GetComponent<RectTransform>();
        randomEventSPFill = randomEventSPtrans.Find("ImageFor").GetComponent<Image>();
        randomEventSPBuffImage = randomEventSPtrans.Find("itemImage").GetComponent<Image>();

        DropCtrl = transform.Find("DropImage").GetComponent<DropCameraScroll>();
        // The map root receives the same scroll controller, and GuidanceOpenVehicle later moves it
        // with LerpPos.
        _mapRoot.DropCtrl = DropCtrl;
        uiAchievementAnim = transform.Find("Achievements").GetComponent<Animation>();
        uiDashboardAnim = transform.Find("Dashboard").GetComponent<Animation>();
        uiBatteryAnim = transform.Find("Battery").GetComponent<Animation>();

        uiAchievementNormal = transform.Find("Achievements/Window/status0").GetComponent<Image>();
        uiAchievementHas = transform.Find("Achievements/Window/status1").GetComponent<Image>();
        AlarmTips = transform.Find("UITop/TopPanle/ICON_Alarm/Image").GetComponent<Image>();
        _buttonLevelMode = transform.Find("UITop/ButtonLevelMode").GetComponent<Button>();

        _rectSetting = transform.Find("UIRL/CommodityPanelGroup/Settings").GetComponent<HCTweenRectTranPosition>();
        _rectShop = transform.Find("UIRL/CommodityPanelGroup/Shop").GetComponent<HCTweenRectTranPosition>();
        _rectBoost = transform.Find("UIRL/CommodityPanelGroup/Boost").GetComponent<HCTweenRectTranPosition>();
        _rectUpgrades = transform.Find("UIRL/CommodityPanelGroup/Upgrades").GetComponent<HCTweenRectTranPosition>();
        _rectVehicle = transform.Find("UIRL/CommodityPanelGroup/Vehicle").GetComponent<HCTweenRectTranPosition>();

        uI_BuffViews = transform.Find("MultipleList").GetComponentsInChildren<UI_BuffView>();
        _rectSettingMask = _rectSetting.transform.Find("Mask").GetComponent<Image>();
        _rectShopMask = _rectShop.transform.Find("Mask").GetComponent<Image>();
        _rectBoostMask = _rectBoost.transform.Find("Mask").GetComponent<Image>();
        _rectUpgradesMask = _rectUpgrades.transform.Find("Mask").GetComponent<Image>();
        _rectVehicleMask = _rectVehicle.transform.Find("Mask").GetComponent<Image>();


        _currentMoney = transform.Find("UITop/TopPanle/Text_CurrentMoney").GetComponent<Text>();
        _collectMoney = transform.Find("UITop/TopPanle/Button_Collect/Text_Money").GetComponent<Text>();

        _collectBtn = transform.Find("UITop/TopPanle/Button_Collect").GetComponent<Button>();
        _currentDiamond = transform.Find("UITop/TopPanle/GemCount/Panel_Count/Text_Count").GetComponent<Text>();
        _collectTopTips = transform.Find("UITop/TopPanle/CollectTipsText").GetComponent<Text>();
        _collectBtnAnim = _collectBtn.GetComponent<Animation>();

        _currentMoney2 = transform.Find("UITop/UILevelUp/Text_CurrentMoney").GetComponent<Text>();
        _collectLevel = transform.Find("UITop/UILevelUp/Text_CurrentLevel").GetComponent<Text>();
        _LevelUpBtn = transform.Find("UITop/UILevelUp/LevelUpbtn").GetComponent<Button>();
        _currentDiamond2 = transform.Find("UITop/UILevelUp/GemCount/Panel_Count/Text_Count").GetComponent<Text>();
        _FillImage = transform.Find("UITop/UILevelUp/Slider/Forward").GetComponent<Image>();
        // The level bar starts empty; LoopShowCollectStr fills it only while isLevelMode is true.
        _FillImage.fillAmount = 0f;
        _LevelUpBtnAnim = _LevelUpBtn.GetComponent<Animation>();

        _mScheduler = GameController._instance.mLogicScheduler;

        vehicleScrollCtrl = _rectVehicle.transform.Find("Panel_Settings").GetComponent<CustonScrollCtrl>();
        patrsCustonScrollCtrl = _rectUpgrades.transform.Find("Panel_Settings").GetComponent<PatrsCustonScrollCtrl>();
        settingsCustonScrollCtrl = _rectSetting.transform.Find("Panel_Settings").GetComponent<SettingsCustonScrollCtrl>();
        shopCustonScrollCtrl = _rectShop.transform.Find("Panel_Settings").GetComponent<ShopCustonScrollCtrl>();
        boostCustonScrollCtrl = _rectBoost.transform.Find("Panel_Settings").GetComponent<BoostCustonScrollCtrl>();

        UpgradesExclamation = _rectUpgrades.transform.Find("ICON_Exclamation").GetComponent<Image>();
        VehicleExclamation = _rectVehicle.transform.Find("ICON_Exclamation").GetComponent<Image>();

        _AddSpeedBtn = transform.Find("QuckClickBtn/ClickBtn").GetComponent<Button>();

        truckText = transform.Find("TruckButton/Window/Text").GetComponent<Text>();

        truckImage = transform.Find("TruckButton/Window/status0").GetComponent<Image>();

        truckFillImage = transform.Find("TruckButton/Window/statusBG").GetComponent<Image>();

        truckOriginImage = transform.Find("TruckButton/Window/statusOriginBG").GetComponent<Image>();

        // Five truck sprites, GreenCar_1 to GreenCar_5. TheInfoOfTruck picks index mlevel-1 while
        // the truck is upgrading and always uses index 4 once the truck has been gained.
        truckSpirte = new Sprite[5];
        pPTextureManage = PPTextureManage.getInstance();
        texStrPath = EnumUtils.GetTexturePackPath(TexturePackPath.UIMain);
        for (int i = 0; i < truckSpirte.Length; i++) {
            truckSpirte[i] = pPTextureManage.LoadAtlasSprite(texStrPath, "GreenCar_" + (i + 1));

        }

        _AddSpeedBtnAnim = _AddSpeedBtn.GetComponent<Animation>();
        // Used by CheckAnimaPlayingAble to start a spare click effect on each tap.
        btnClickAnim = _AddSpeedBtn.GetComponentsInChildren<Animation>();
        _AddSpeedBtn.onClick.AddListener(AddSpeedBtnClick);
        initAllEventTrigger();

        // These objects are not Buttons, so clicks reach them through EventTrigger entries added
        // by GameController.
        GameController._instance.AddEventTrigger(transform.Find("Achievements"), EventTriggerType.PointerClick, OnAchievementBtn);
        GameController._instance.AddEventTrigger(transform.Find("Dashboard"), EventTriggerType.PointerClick, OnDashboardBtn);
        GameController._instance.AddEventTrigger(transform.Find("Battery"), EventTriggerType.PointerClick, OnBatteryBtn);
        GameController._instance.AddEventTrigger(transform.Find("GameGift"), EventTriggerType.PointerClick, OnGameGiftBtn);
        GameController._instance.AddEventTrigger(transform.Find("TruckButton"), EventTriggerType.PointerClick, OnTruckBtn);
        GameController._instance.AddEventTrigger(randomEventSPtrans, EventTriggerType.PointerClick, OnAppearSpBUffBtn);
        GameController._instance.AddEventTrigger(transform.Find("UITop/TopPanle/Button_Setting"), EventTriggerType.PointerClick, OnSettingBtn);
        _collectBtn.onClick.AddListener(OnCollectBtn);
        _LevelUpBtn.onClick.AddListener(OnlevelUpBtn);

        _collectLevel.text = "LEVEL " + GameDataUtils._currentLevel;
        // Both handlers ignore their arguments, so calling them directly with an empty string and
        // null is enough to fill the labels on start.
        LanguageSetting(string.Empty, null);
        TheInfoOfTruck(string.Empty, null);
    }

    /// <summary>
    /// Event handler for UIMainLanguageSetting. It rewrites every fixed label through
    /// GetUnitLanguageStr, re-runs TheInfoOfTruck for the truck caption and dispatches the refresh
    /// events of the four panel lists.
    /// </summary>
    private void LanguageSetting(string str, CEventObj cobj) {
        _quckText.text = GameDataUtils.GetUnitLanguageStr("SpeedUp");
        _topGathertex.text = GameDataUtils.GetUnitLanguageStr("Gather");
        _dashboradTex.text = GameDataUtils.GetUnitLanguageStr("PRICE");
        batteryText1.text = GameDataUtils.GetUnitLanguageStr("Profit");
        _shopTex.text = GameDataUtils.GetUnitLanguageStr("Shop");
        _boostTex.text = GameDataUtils.GetUnitLanguageStr("Boost");
        _upgradesTex.text = GameDataUtils.GetUnitLanguageStr("Upgrades");
        _vehicleTex.text = GameDataUtils.GetUnitLanguageStr("Vehicle");
        TheInfoOfTruck(string.Empty, null);
        CEventMonitor<CEventObj>.DisPatchEvent("ShopCustonScrollCtrl");
        CEventMonitor<CEventObj>.DisPatchEvent("UpdataBootScrollItem");
        CEventMonitor<CEventObj>.DisPatchEvent("UpdataPatrsScrollItem");
        CEventMonitor<CEventObj>.DisPatchEvent("UpdataBallScrollItem");
    }

    /// <summary>
    /// Switches the top bar to level-up mode, but not during guidance. Nothing here switches it
    /// back or resets isLevelMode.
    /// </summary>
    private void OnLevelMode() {
        if (GameDataUtils.IsinGuidance)
            return;
        isLevelMode = true;
        transform.Find("UITop/TopPanle").gameObject.SetActive(false);
        transform.Find("UITop/UILevelUp").gameObject.SetActive(true);
    }
    #endregion
    /// <summary>
    /// The handlers below expect Awake to have cached their widgets, and Awake runs before Start.
    /// </summary>
    void Start() {
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdateTextMoney", UpdateTextMoney);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpGentext", UpGentext);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("GatherMoney", GatherMoney);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UpdateOnlyCollectMoney", UpdateOnlyCollectMoney);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("ShowUpgradesExclamation", ShowUpgradesExclamation);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("ShowVehicleExclamation", ShowVehicleExclamation);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("ShowAchievementTips", ShowAchievementTips);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("GuidanceOpenVehicle", GuidanceOpenVehicle);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("OpenShopPlane", OpenShopPlane);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("AppearSpBUff", AppearSpBUff);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("ShowCoinAnimation", ShowCoinAnimation);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("UIMainLanguageSetting", LanguageSetting);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("GameGiftState", GameGiftState);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("TheInfoOfTruck", TheInfoOfTruck);
        // Lets the map root recheck what can be unlocked with the starting money before anything
        // else updates.
        UpBuyState();
        _currentMoney.text = GameDataUtils.getUnitOnePointString(GameDataUtils._currentMoney, 1);
        _collectMoney.text = GameDataUtils.getUnitOnePointString(GameDataUtils._collectMoney, 2);
        _currentDiamond.text = GameDataUtils._currentDiamond.ToString();
        // Each of these loops reschedules itself on _mScheduler, so one call here keeps it
        // running.
        LoopADSBanner();
        LoopShowCollectStr();
        LoopCheckShopAndBoostADS();
        GameGiftState(string.Empty, null);

        #region Show Buff SP
        // Restores the special-buff icon when a saved buff in entry 3 is still running. The ids
        // map to sprites Buff01 to Buff04 in the order SpOutPut, Lubricant, Firepower, RareMetals;
        // an unknown id leaves the sprite unchanged.
        if (GameDataUtils._AllBuffsList[3].duration > 0f) {
            switch (GameDataUtils._AllBuffsList[3].StrID) {
                case "SpOutPut":
                    uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(1);
                    break;
                case "Lubricant":
                    uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(2);
                    break;
                case "Firepower":
                    uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(3);
                    break;
                case "RareMetals":
                    uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(4);
                    break;
                default:
                    break;
            }

        }
        #endregion
    }

    /// <summary>
    /// Shows the banner once it is ready and then stops; until then it checks again every second
    /// under the key LoopADSBanner.
    /// </summary>
    private void LoopADSBanner() {
        if (SDKSupervisorDemo._ins.HasBanner) {
            SDKSupervisorDemo._ins.ShowADS(0,1);

            return;
        }
        GameController._instance.mLogicScheduler.Schedule(LoopADSBanner, 1f, "LoopADSBanner");
    }

    /// <summary>
    /// Polls buff state every frame; each badge is enabled or disabled only when its activeSelf
    /// differs from the wanted state.
    /// </summary>
    void Update() {
        // Timed multiplier in entry 0. For example, Multi 2 shows X2, and the remaining time comes
        // from the map root's buffDuration string.
        if (GameDataUtils._AllBuffsList[0].duration > 0 && GameDataUtils._AllBuffsList[0].StrID != null) {
            if (!uI_BuffViews[0]._buffItem.gameObject.activeSelf) uI_BuffViews[0]._buffItem.gameObject.SetActive(true);
            uI_BuffViews[0]._buffItemMainText.text = "X" + GameDataUtils._AllBuffsList[0].Multi;
            uI_BuffViews[0]._buffItemTimeText.text = _mapRoot.buffDuration;
        } else {
            if (uI_BuffViews[0]._buffItem.gameObject.activeSelf) uI_BuffViews[0]._buffItem.gameObject.SetActive(false);
        }
        #region Divide by Buff SP
        // Special buff in entry 3. The switch runs only on the frame the badge turns on, so
        // buffallAmount keeps that buff's full duration from _randomContentSP for the whole
        // activation.
        if (GameDataUtils._AllBuffsList[3].duration > 0f && GameDataUtils._AllBuffsList[3].StrID != null) {
            if (!uI_BuffViews[2]._buffItem.gameObject.activeSelf) {
                uI_BuffViews[2]._buffItem.gameObject.SetActive(true);
                switch (GameDataUtils._AllBuffsList[3].StrID) {
                    case "SpOutPut":
                        uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(1);
                        buffallAmount = GameDataUtils._randomContentSP.SpOutPutTime;
                        break;
                    case "Lubricant":
                        uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(2);
                        buffallAmount = GameDataUtils._randomContentSP.LubricantTime;
                        break;
                    case "Firepower":
                        uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(3);
                        buffallAmount = GameDataUtils._randomContentSP.FirepowerTime;
                        break;
                    case "RareMetals":
                        uI_BuffViews[2]._itemImage.sprite = LoadTexturePackageImage(4);
                        buffallAmount = GameDataUtils._randomContentSP.RareMetalsTime;
                        break;
                    default:
                        break;
                }

            }
            uI_BuffViews[2]._itemImage.gameObject.SetActive(true);
            uI_BuffViews[2]._buffItemMainText.gameObject.SetActive(false);
            // timeTextBuffSP must hold a plain number here, or float.Parse throws. For example,
            // "30" with a buffallAmount of 60 gives a fill of 0.5.
            if (!_mapRoot.timeTextBuffSP.Equals(string.Empty)) {
                uI_BuffViews[2]._buffItemTimeText.text = _mapRoot.timeTextBuffSP;
                uI_BuffViews[2]._itemImagefill.fillAmount = float.Parse(_mapRoot.timeTextBuffSP) / buffallAmount;
            }
        } else {
            if (uI_BuffViews[2]._buffItem.gameObject.activeSelf) uI_BuffViews[2]._buffItem.gameObject.SetActive(false);
        }
        #endregion
        #region x4 & Truck
        // Entry 1 has no countdown: any Multi above zero shows a permanent multiplier labelled
        // Infinite.
        if (GameDataUtils._AllBuffsList[1].Multi > 0 && GameDataUtils._AllBuffsList[1].StrID != null) {
            if (!uI_BuffViews[1]._buffItem.gameObject.activeSelf) uI_BuffViews[1]._buffItem.gameObject.SetActive(true);
            uI_BuffViews[1]._buffItemMainText.text = "X" + GameDataUtils._AllBuffsList[1].Multi;
            uI_BuffViews[1]._buffItemTimeText.text = "Infinite";
        } else {
            if (uI_BuffViews[1]._buffItem.gameObject.activeSelf) uI_BuffViews[1]._buffItem.gameObject.SetActive(false);
        }
        // Entry 5 uses Multi rather than duration to decide visibility, and takes its time text
        // from truckX4BuffDuration.
        if (GameDataUtils._AllBuffsList[5].Multi > 0 && GameDataUtils._AllBuffsList[5].StrID != null) {
            if (!uI_BuffViews[3]._buffItem.gameObject.activeSelf) uI_BuffViews[3]._buffItem.gameObject.SetActive(true);
            uI_BuffViews[3]._buffItemMainText.text = "X" + GameDataUtils._AllBuffsList[5].Multi;
            uI_BuffViews[3]._buffItemTimeText.text = _mapRoot.truckX4BuffDuration;
        } else {
            if (uI_BuffViews[3]._buffItem.gameObject.activeSelf) uI_BuffViews[3]._buffItem.gameObject.SetActive(false);
        }

        #endregion

        if (_mapRoot.MfactoryFlowState!=MapRoot.FactoryFlowState.NormalFlow) {
            AlarmTips.color = alarmColor;
        }
        else {
            AlarmTips.color = Color.clear;
        }

        // Battery profit buff in entry 2. Fill is the remaining duration over dashboardtotalTime;
        // for example, 900 of 1800 gives 0.5. The idle animation stops while the buff runs and
        // plays again when it ends.
        if (GameDataUtils._AllBuffsList[2].duration > 0) {
            if (!batteryWindow2.activeSelf) {
                batteryWindow2.SetActive(true);
                batteryWindow1.SetActive(false);
            }
            uiBatteryAnim.Stop("BatteryIdle");
            batteryFillAmount.fillAmount = (float)GameDataUtils._AllBuffsList[2].duration / GameDataUtils.dashboardtotalTime;
            multipleBatteryText.text = GameDataUtils.GetUnitLanguageStr("Profit") + "X2";
            timeBatteryText.text = _mapRoot.timeTextBuffADS;
        } else {
            if (!batteryWindow1.activeSelf) {
                batteryWindow1.SetActive(true);
                batteryWindow2.SetActive(false);
            }
            uiBatteryAnim.Play("BatteryIdle");
        }
        // Truck countdown in entry 4. Fill is 1 - duration/28800; for example, a duration of 7200
        // gives 0.75. When the duration is zero or less, Update leaves the text and fill as
        // TheInfoOfTruck last set them.
        if(GameDataUtils._AllBuffsList[4].duration > 0) {
            truckText.text = "<color=#06F338>" + _mapRoot.truckDuration + "</color>";
            truckFillImage.fillAmount = 1 - GameDataUtils._AllBuffsList[4].duration / 28800f;
        }
    }

    /// <summary>
    /// cobj must not be null, since iShow is read from it. The two status images are swapped only
    /// when the wanted one is hidden, so repeated events with the same value change nothing.
    /// </summary>
    private void ShowAchievementTips(string str, CEventObj cobj) {
        if (cobj.iShow) {
            if (!uiAchievementHas.gameObject.activeSelf) {
                uiAchievementHas.gameObject.SetActive(true);
                uiAchievementNormal.gameObject.SetActive(false);
            }
        } else {
            if (!uiAchievementNormal.gameObject.activeSelf) {
                uiAchievementHas.gameObject.SetActive(false);
                uiAchievementNormal.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Shows or hides the Upgrades panel's exclamation icon from cobj.iShow; cobj must not be null.
    /// </summary>
    private void ShowUpgradesExclamation(string str, CEventObj cobj) {
        if (cobj.iShow) {
            if (!UpgradesExclamation.gameObject.activeSelf) {
                UpgradesExclamation.gameObject.SetActive(true);
            }
        } else {
            if (UpgradesExclamation.gameObject.activeSelf) {
                UpgradesExclamation.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Same as the Upgrades handler, for the Vehicle panel's icon.
    /// </summary>
    private void ShowVehicleExclamation(string str, CEventObj cobj) {
        if (cobj.iShow) {
            if (!VehicleExclamation.gameObject.activeSelf) {
                VehicleExclamation.gameObject.SetActive(true);
            }
        }
        else {
            if (VehicleExclamation.gameObject.activeSelf) {
                VehicleExclamation.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Like most buttons here, it does nothing while GameDataUtils.IsinGuidance is true.
    /// </summary>
    private void OnAchievementBtn(BaseEventData data) {
        if (GameDataUtils.IsinGuidance)
            return;
        uiAchievementAnim.Play();
        GameController._instance.OpenUIAchievements();
    }

    private void OnDashboardBtn(BaseEventData data) {
        if (GameDataUtils.IsinGuidance)
            return;
    }

    /// <summary>
    /// Plays the click effect, sends an analytics design event and opens the battery window.
    /// </summary>
    private void OnBatteryBtn(BaseEventData data) {

        if (GameDataUtils.IsinGuidance)
            return;
        uiBatteryAnim.Play("CustomMeunBtEffect");
        SDKSupervisorDemo.GADesignEvent("IncomePower_iconClick");
        GameController._instance.OpenUIBattery();
    }

    /// <summary>
    /// Opens the gift window with the item that GameDataUtils.giftID selects from the gift list.
    /// </summary>
    private void OnGameGiftBtn(BaseEventData data) {
        if (GameDataUtils.IsinGuidance)
            return;
        SDKSupervisorDemo.GADesignEvent("Gift_IconClick");

        GameController._instance.OpenUIGameGift(GameDataUtils.mineGiftData.items[GameDataUtils.giftID]);
    }
    private void OnTruckBtn(BaseEventData data) {
        if (GameDataUtils.IsinGuidance)
            return;
        GameController._instance.OpenUITruckPanel();
    }
    #region RectTran Initialize
    /// <summary>
    /// Gives each panel an open handler on Button_Settings and a close handler on Button_TurnBack.
    /// Every open goes through MovingRectCheck, so the previously open panel closes first. Unlike
    /// the other four, the Vehicle open handler has no guidance check, so it still responds while
    /// IsinGuidance is true; GuidanceOpenVehicle points the player at this same button.
    /// </summary>
    private void initAllEventTrigger() {
        initEventByTranName(_rectSetting, (BaseEventData data) => {
            if (GameDataUtils.IsinGuidance)
                return;
            MovingRectCheck(0, _rectSetting, _rectSettingMask);
        },
        (BaseEventData data) => {
            RectPlayReverse(settingsCustonScrollCtrl, _rectSetting, _rectSettingMask);
        });
        // Opening the Shop, Boost, Upgrades or Vehicle panel also dispatches that list's refresh
        // event after the slide starts.
        initEventByTranName(_rectShop, (BaseEventData data) => {
            if (GameDataUtils.IsinGuidance)
                return;
            MovingRectCheck(1, _rectShop, _rectShopMask);
            CEventMonitor<CEventObj>.DisPatchEvent("ShopCustonScrollCtrl");
        }, (BaseEventData data) => {
            RectPlayReverse(shopCustonScrollCtrl, _rectShop, _rectShopMask);
        });
        initEventByTranName(_rectBoost, (BaseEventData data) => {
            if (GameDataUtils.IsinGuidance)
                return;
            MovingRectCheck(2, _rectBoost, _rectBoostMask);
            CEventMonitor<CEventObj>.DisPatchEvent("UpdataBootScrollItem");
        }, (BaseEventData data) => {
            RectPlayReverse(boostCustonScrollCtrl, _rectBoost, _rectBoostMask);
        });
        initEventByTranName(_rectUpgrades, (BaseEventData data) => {
            if (GameDataUtils.IsinGuidance)
                return;
            MovingRectCheck(3, _rectUpgrades, _rectUpgradesMask);
            CEventMonitor<CEventObj>.DisPatchEvent("UpdataPatrsScrollItem");
        }, (BaseEventData data) => {
            RectPlayReverse(patrsCustonScrollCtrl, _rectUpgrades, _rectUpgradesMask);
        });
        initEventByTranName(_rectVehicle, (BaseEventData data) => {
            MovingRectCheck(4, _rectVehicle, _rectVehicleMask);
            CEventMonitor<CEventObj>.DisPatchEvent("UpdataBallScrollItem");
        }, (BaseEventData data) => {
            RectPlayReverse(vehicleScrollCtrl, _rectVehicle, _rectVehicleMask);
        });
    }
    /// <summary>
    /// Opens the Shop panel on request from another component. It skips the guidance check and the
    /// Shop list refresh that the button path performs.
    /// </summary>
    private void OpenShopPlane(string str, CEventObj cobj) {
        MovingRectCheck(1, _rectShop, _rectShopMask);
    }

    /// <summary>
    /// Closes one panel: resets its scroll content, plays the slide-out tween and sets the mask's
    /// raycastTarget back to true, which marks the panel as closed for MovingRectCheck.
    /// </summary>
    private void RectPlayReverse(BaseController<OptionData> scrollCtrl, HCTweenRectTranPosition hCTweenRectTran, Image Mask) {
        scrollCtrl.ReductionContentRectTransform();
        hCTweenRectTran.PlayReverse();
        Mask.raycastTarget = true;
    }

    /// <summary>
    /// A mask with raycastTarget false marks the open panel. The first such panel, checked in the
    /// order Settings, Shop, Boost, Upgrades, Vehicle, is closed before the target opens. For
    /// example, with Shop open, tapping Boost reverses Shop and then plays Boost forward. indexRect
    /// is not read.
    /// </summary>
    private void MovingRectCheck(int indexRect, HCTweenRectTranPosition hCTweenRectTran, Image Mask) {
        if (!_rectSettingMask.raycastTarget) {
            RectPlayReverse(settingsCustonScrollCtrl, _rectSetting, _rectSettingMask);
        }
        else if (!_rectShopMask.raycastTarget) {
            RectPlayReverse(shopCustonScrollCtrl, _rectShop, _rectShopMask);
        }
        else if (!_rectBoostMask.raycastTarget) {
            RectPlayReverse(boostCustonScrollCtrl, _rectBoost, _rectBoostMask);
        }
        else if (!_rectUpgradesMask.raycastTarget) {
            RectPlayReverse(patrsCustonScrollCtrl, _rectUpgrades, _rectUpgradesMask);
        }
        else if (!_rectVehicleMask.raycastTarget) {
            RectPlayReverse(vehicleScrollCtrl, _rectVehicle, _rectVehicleMask);
        }
        // Opening the panel that is already open closes it through the chain above and then plays
        // it forward again.
        hCTweenRectTran.PlayForward();
        Mask.raycastTarget = false;
    }

        /// <summary>
        /// This overload only plays the tweens and never touches the masks or scroll controls, so
        /// MovingRectCheck cannot see a panel opened through it.
        /// </summary>
        private void initEventByTranName(HCTweenRectTranPosition hCTweenRect) {
        GameController._instance.AddEventTrigger(hCTweenRect.transform.Find("Button_Settings"), EventTriggerType.PointerClick, (BaseEventData data) => {
            hCTweenRect.PlayForward();
        });
        GameController._instance.AddEventTrigger(hCTweenRect.transform.Find("Button_TurnBack"), EventTriggerType.PointerClick, (BaseEventData data) => {
            hCTweenRect.PlayReverse();
        });
    }

    /// <summary>
    /// Binds the given callbacks to the panel's Button_Settings and Button_TurnBack children, which
    /// must exist under the panel.
    /// </summary>
    private void initEventByTranName(HCTweenRectTranPosition hCTweenRect, Callback<BaseEventData> Eject, Callback<BaseEventData> retract) {
        GameController._instance.AddEventTrigger(hCTweenRect.transform.Find("Button_Settings"), EventTriggerType.PointerClick, Eject);
        GameController._instance.AddEventTrigger(hCTweenRect.transform.Find("Button_TurnBack"), EventTriggerType.PointerClick, retract);
    }
    #endregion

    #region Refresh Data

    /// <summary>
    /// LoopShowCollectStr calls this every half second. In level mode it adds _collectMoney to
    /// _currentMoney and then calls GatherMoney, which zeroes _collectMoney, so income is banked
    /// automatically; otherwise it only refreshes the collect label.
    /// </summary>
    public  void UpdateOnlyCollectMoney(string str, CEventObj cobj) {
        if (isLevelMode) {
            GameDataUtils._currentMoney += GameDataUtils._collectMoney;
            GatherMoney(string.Empty, null);
        }
        else {
            _collectMoney.text = GameDataUtils.getUnitOnePointString(GameDataUtils._collectMoney, 2);
        }
    }
    /// <summary>
    /// Level mode shows "$" plus a five-unit spaced amount; normal mode shows one-point strings for
    /// both the current and the collected amount. A null cobj skips the "+$" tip.
    /// </summary>
    public  void UpdateTextMoney(string str, CEventObj cobj) {
        if (isLevelMode)
            _currentMoney2.text = "$" + GameDataUtils.getUnitSpaceString(GameDataUtils._currentMoney, 5);
        else {
            _currentMoney.text = GameDataUtils.getUnitOnePointString(GameDataUtils._currentMoney, 1);
            _collectMoney.text = GameDataUtils.getUnitOnePointString(GameDataUtils._collectMoney, 2);
        }
        if(cobj !=null)
            ShowGatherTips(cobj._Money);
        UpBuyState();
    }

    /// <summary>
    /// Every two seconds, refreshes the Shop and Boost lists while a video ad is available; it
    /// reschedules itself whether or not an ad is ready.
    /// </summary>
    private void LoopCheckShopAndBoostADS() {
        if(SDKSupervisorDemo._ins.HasVideoADS) {
            CEventMonitor<CEventObj>.DisPatchEvent("ShopCustonScrollCtrl");
            CEventMonitor<CEventObj>.DisPatchEvent("UpdataBootScrollItem");
        }
        GameController._instance.mLogicScheduler.Schedule(LoopCheckShopAndBoostADS, 2f, "LoopCheckShopAndBoostADS");
    }
    /// <summary>
    /// Shows "+$" plus the amount above the top bar and clears it one second later through the
    /// scheduler key _collectTopTips.
    /// </summary>
    public void ShowGatherTips(BigInteger Money) {
        _collectTopTips.text = "+$" + GameDataUtils.getUnitOnePointString(Money,1);

        _mScheduler.Schedule(()=> {
            _collectTopTips.text = string.Empty;
        }, 1f, "_collectTopTips");
    }
    /// <summary>
    /// Does not check the experience bar itself; LoopShowCollectStr makes the button interactable
    /// only when the fill reaches 1.
    /// </summary>
    private void OnlevelUpBtn() {
        _LevelUpBtnAnim.Play();
        _mapRoot.OnlevelUpState();
        _collectLevel.text = "LEVEL " + GameDataUtils._currentLevel;
    }
    /// <summary>
    /// Does nothing when there is nothing to collect or when the gather window is already open.
    /// isOpenUIGather stays true until a GatherMoney event clears it, which blocks double taps.
    /// </summary>
    private void OnCollectBtn() {
        if (GameDataUtils._collectMoney <= 0)
            return;
        if (isOpenUIGather)
            return;
        isOpenUIGather = true;
        _collectBtnAnim.Play();
        GameController._instance.OpenUIGather(GameDataUtils._collectMoney, true);
        GameDataUtils._achievementBuriedPoint._GatherIncome++;
    }
    /// <summary>
    /// Adds the pending amount to lifetime cash before zeroing it; swapping these two steps would
    /// record nothing. This method never adds to _currentMoney itself. In level mode
    /// UpdateOnlyCollectMoney does that just before calling here.
    /// </summary>
    private void GatherMoney(string str, CEventObj cobj) {
        isOpenUIGather = false;
        if (cobj != null)
            ShowGatherTips(cobj._Money);
        GameDataUtils._achievementBuriedPoint._LifeTimeCash += GameDataUtils._collectMoney;
        GameDataUtils._collectMoney = 0;
        if (isLevelMode)
            _currentMoney2.text = "$" + GameDataUtils.getUnitSpaceString(GameDataUtils._currentMoney, 5);
        else {
            _currentMoney.text =GameDataUtils.getUnitOnePointString( GameDataUtils._currentMoney,1);
            _collectMoney.text = GameDataUtils.getUnitOnePointString( GameDataUtils._collectMoney, 2);
        }
        UpBuyState();
    }

    /// <summary>
    /// Called after each money change so the map root can recheck production and part unlocks.
    /// </summary>
    private void UpBuyState() {
        _mapRoot.UnLockProduction();
        _mapRoot.UnLockParts();
    }
    /// <summary>
    /// Writes the diamond count to whichever top bar isLevelMode selects.
    /// </summary>
    private void UpGentext(string str, CEventObj cobj) {
        if (isLevelMode)
            _currentDiamond2.text = GameDataUtils._currentDiamond.ToString();
        else
            _currentDiamond.text = GameDataUtils._currentDiamond.ToString();
    }
    /// <summary>
    /// Multiplies current money by one million; for example, 250 becomes 250,000,000.
    /// </summary>
    public void AddGlodBtn() {
        GameDataUtils._currentMoney = GameDataUtils.MultiplyBigInteger(GameDataUtils._currentMoney, new BigInteger(1000000L));
    }
    /// <summary>
    /// Runs every half second. It refreshes the collect amount, greys out and disables the collect
    /// button while nothing is pending, and in level mode updates the experience bar and the
    /// level-up button.
    /// </summary>
    private void LoopShowCollectStr() {
        UpdateOnlyCollectMoney(string.Empty, null);
        if (isLevelMode) {
        }
        else {
            if (GameDataUtils._collectMoney <= 0) {
                ImageGrey.OnImageGrey(_collectBtn.image);
                _collectBtn.interactable = false;
            }
            else {
                _collectBtn.image.material = null;
                _collectBtn.interactable = true;
                // The collect-button guidance opens once: inshowguidance is set on the first pass
                // with money pending, guidancethreePoint set and guidance active, and nothing here
                // clears it.
                if(_mapRoot.guidancethreePoint&&GameDataUtils.IsinGuidance && !inshowguidance) {
                    GameController._instance.OpenGuidanceUICtrl(_collectBtn.image).hasClick = () =>
                    {
                        SDKSupervisorDemo.GADesignEvent("Guide_Gather1");
                        
                    };
                    inshowguidance = true;
                }
                    
            }
        }

        if (isLevelMode) {
            // Experience values are reduced by getIntByUnit to longs before dividing. For example,
            // 30 over a maximum of 120 gives a fill of 0.25, and the button unlocks only at 1 or
            // above.
            tempCurrentExp = GameDataUtils.getIntByUnit(GameDataUtils._currentExp, GameDataUtils.unitlength);
            tempCurrentMaxExp = GameDataUtils.getIntByUnit(GameDataUtils._currentLevelMaxExp, GameDataUtils.unitlength);
            tempfill = (float)tempCurrentExp / tempCurrentMaxExp;
            Debug.LogError("GameDataUtils._currentExp "+ GameDataUtils._currentExp+ "  tempCurrentExp  "+ tempCurrentExp + " tempCurrentMaxExp "+ tempCurrentMaxExp +"    GameDataUtils.unitlength "+ GameDataUtils.unitlength);
            _FillImage.fillAmount = tempfill;
           
            if (_FillImage.fillAmount >= 1) {
                _LevelUpBtn.image.material = null;
                _LevelUpBtn.interactable = true;
            }
            else {
                _LevelUpBtn.interactable = false;
                ImageGrey.OnImageGrey(_LevelUpBtn.image);
            }
        }

        // Scheduled without a key, unlike the other loops.
        _mScheduler.Schedule(LoopShowCollectStr, 0.5f);
    }

    /// <summary>
    /// Ignored during guidance. Otherwise it plays the button animation, starts one spare click
    /// effect and passes the speed-up to the map root.
    /// </summary>
    private void AddSpeedBtnClick() {
        if (GameDataUtils.IsinGuidance)
            return;
        _AddSpeedBtnAnim.Play();
        CheckAnimaPlayingAble();
        _mapRoot.AddSpeedBtnClick();
    }

    /// <summary>
    /// Full duration of the current special buff, captured by Update when its badge turns on and
    /// used as the divisor for its fill.
    /// </summary>
    private float buffallAmount;
    private long tempCurrentExp;
    private long tempCurrentMaxExp;
    private float tempfill;
    /// <summary>
    /// Guard against opening the gather window twice; OnCollectBtn sets it and GatherMoney clears
    /// it.
    /// </summary>
    private bool isOpenUIGather = false;
    /// <summary>
    /// One-shot flag for the collect-button guidance in LoopShowCollectStr.
    /// </summary>
    private bool inshowguidance;
    /// <summary>
    /// Chains two guidance steps. Clicking the highlighted Vehicle button starts a 0.5 second
    /// delay, after which the unlock item in the vehicle list is highlighted. Clicking that logs an
    /// event, moves the drop camera with LerpPos(12290), closes the current panel, slides the
    /// Vehicle panel back and tells the map root that guidance is over.
    /// </summary>
    public void GuidanceOpenVehicle(string str, CEventObj cobj) {
        var vehicleGuidance = GameController._instance.OpenGuidanceUICtrl(_rectVehicle.transform.Find("Button_Settings").GetComponent<Image>());

        vehicleGuidance.hasClick = ()=>
        {
            SDKSupervisorDemo.GADesignEvent("Guide_Vehicle");
            GameController._instance.mLogicScheduler.Schedule(() => {
                var unlockGuidance = GameController._instance.OpenGuidanceUICtrl(vehicleScrollCtrl.GetGuidanceImage());
                unlockGuidance.hasClick = () =>
                {
               
                    SDKSupervisorDemo.GADesignEvent("Guide_Unlock");
                    DropCtrl.LerpPos(12290);
                    PanelManager.instance.CloseCurrentPanel();
                    RectPlayReverse(vehicleScrollCtrl, _rectVehicle, _rectVehicleMask);
                    _mapRoot.UIMainGuidanceEnd();
                };
            } ,0.5f);
        };
    }

    /// <summary>
    /// Plays the first click animation that is not already playing and stops, so fast taps spread
    /// across the children. When all are busy, nothing plays. The array also holds the button's own
    /// Animation, which AddSpeedBtnClick has just played.
    /// </summary>
    private void CheckAnimaPlayingAble() {
        for (int i = 0; i < btnClickAnim.Length; i++) {
            if (!btnClickAnim[i].isPlaying) {
                btnClickAnim[i].Play();
                break;
            }
        }
    }
    /// <summary>
    /// Shows the offer, picks its buff by weight and restarts the countdown. The old schedule is
    /// cancelled first so only one loop runs, but the counter is not reset here.
    /// </summary>
    private void AppearSpBUff(string str, CEventObj cobj) {
        randomEventSPtrans.gameObject.SetActive(true);
        randomEventSPText = RandomSpBUff();
        _mScheduler.UnSchedule("LoopAppearSpBUffCoolDown");
        LoopAppearSpBUffCoolDown();
    }
    /// <summary>
    /// Steps every 0.01 seconds, adding 0.01 each time. Fill is 1 - count/InterValTime; for
    /// example, InterValTime 10 and count 2.5 give 0.75. The offer hides and the counter resets
    /// once the count reaches InterValTime, or at once when no video ad is available.
    /// </summary>
    private void LoopAppearSpBUffCoolDown() {
        if (countRandomEventSPFill >= GameDataUtils._randomContentSP.InterValTime) {
            randomEventSPtrans.gameObject.SetActive(false);
            countRandomEventSPFill = 0;
            return;
        }
        if (!SDKSupervisorDemo._ins.HasVideoADS) {
            randomEventSPtrans.gameObject.SetActive(false);
            _mScheduler.UnSchedule("LoopAppearSpBUffCoolDown");
            countRandomEventSPFill = 0;
            return;
        }
        randomEventSPFill.fillAmount = 1 - countRandomEventSPFill / GameDataUtils._randomContentSP.InterValTime;
        countRandomEventSPFill += 0.01f;
        _mScheduler.Schedule(LoopAppearSpBUffCoolDown, 0.01f, "LoopAppearSpBUffCoolDown");
    }

    /// <summary>
    /// Opens the settings window unless guidance is active.
    /// </summary>
    private void OnSettingBtn(BaseEventData data) {
        if (GameDataUtils.IsinGuidance)
            return;
        GameController._instance.OpenUISetting();
    }

    /// <summary>
    /// Hides the offer and stops its countdown. While randomFreetime is below 2 the buff opens for
    /// free and the counter goes up; from 2 on, an ad is shown first and the window opens in its
    /// callback. For example, 0 and 1 are free, and 2 needs an ad.
    /// </summary>
    private void OnAppearSpBUffBtn(BaseEventData data) {
        countRandomEventSPFill = 0;
        randomEventSPtrans.gameObject.SetActive(false);
        _mScheduler.UnSchedule("LoopAppearSpBUffCoolDown");
        SDKSupervisorDemo.GADesignEvent("RandomBuff"+(randomIndex+1)+"_Click");
        if (GameDataUtils.randomFreetime >= 2) {
            SDKSupervisorDemo.GADesignEvent("RandomBuff" + (randomIndex + 1) + "_notNewPlayer_Click");
            SDKSupervisorDemo._ins.ShowADS(2, 12, () => {
                GameController._instance.OpenUIRandomEventSP(randomEventSPText, _buffSprite);
                SDKSupervisorDemo.GADesignEvent("RandomBuff" + (randomIndex + 1) + "_Ads",new string[] {"2"});
            });
            return;
        }
        GameController._instance.OpenUIRandomEventSP(randomEventSPText, _buffSprite);
        GameDataUtils.randomFreetime++;
    }

    /// <summary>
    /// Scratch list of weight keys, cleared and rebuilt on each pick so it keeps the dictionary's
    /// enumeration order.
    /// </summary>
    private List<string> allWeightStr = new List<string>();
    /// <summary>
    /// Weighted pick: the weights are summed, a float from 0 to the total is drawn, and the first
    /// key whose running sum reaches it wins. For example, weights A=1 and B=3 with a draw of 2.2
    /// skip A (1) and pick B (4), setting randomIndex 1 and sprite Buff02. An empty weight table
    /// returns the default value.
    /// </summary>
    private RandomContentText RandomSpBUff() {
        allWeightStr.Clear();
        RandomContentText returnText;
        float countAll = 0f;
        float randomValue = 0f;
        float indexValue = 0f;
        foreach (var item in GameDataUtils._randomContentSP.AllWeight) {
            allWeightStr.Add(item.Key);
        }
        foreach (var item in GameDataUtils._randomContentSP.AllWeight) {
            countAll += item.Value;
        }
        randomValue = UnityEngine.Random.Range(0, countAll);
        for (int i = 0; i < allWeightStr.Count; i++) {
            indexValue += GameDataUtils._randomContentSP.AllWeight[allWeightStr[i]];

            if (randomValue <= indexValue) {
                indexValue = i + 12;
                randomIndex = i;
                returnText = GetRandomtex(allWeightStr[i]);
                SDKSupervisorDemo.GADesignEvent("RandomBuff"+(i+1)+"_Appear");
                if (GameDataUtils.randomFreetime >= 2) {
                    SDKSupervisorDemo.GADesignEvent("RandomBuff" + (i + 1) + "_NotNewPlayer_Appear");
                }
                // Also stores the sprite in _buffSprite, which OnAppearSpBUffBtn passes on. Any
                // later LoadTexturePackageImage call, including the one in Update, replaces it.
                randomEventSPBuffImage.sprite = LoadTexturePackageImage(i + 1);
                return returnText;
            }

        }

        return default(RandomContentText);
    }

    /// <summary>
    /// Linear search of the text table by StrID; returns the default value when no entry matches.
    /// </summary>
    private RandomContentText GetRandomtex(string str) {
        for (int i = 0; i < GameDataUtils._randomContentTextSP.Count; i++) {
            if (str.Equals(GameDataUtils._randomContentTextSP[i].StrID)) {
                return GameDataUtils._randomContentTextSP[i];
            }
        }
        return default(RandomContentText);
    }

    /// <summary>
    /// Serialized countdown progress, from 0 up to InterValTime in steps of 0.01.
    /// </summary>
    [SerializeField]
    private float countRandomEventSPFill;
    private RandomContentText randomEventSPText;
    private int randomIndex;
    private RectTransform randomEventSPtrans;
    private Image randomEventSPFill;
    private Image randomEventSPBuffImage;
    private PPTextureManage pPTexture;
    private Sprite _buffSprite;

    /// <summary>
    /// Loads sprite "Buff0" plus the index from the UIMain atlas, for example 3 gives Buff03, and
    /// also keeps it in _buffSprite. Callers here pass only 1 to 4.
    /// </summary>
    private Sprite LoadTexturePackageImage(int BuffIndex) {
        if (pPTexture == null)
            pPTexture = PPTextureManage.getInstance();

        string ItemTexturePackPath = EnumUtils.GetTexturePackPath(TexturePackPath.UIMain);
        _buffSprite= pPTexture.LoadAtlasSprite(ItemTexturePackPath, "Buff0" + BuffIndex);
        return _buffSprite;
    }
    #endregion
    #region Coin Collect Animation
    /// <summary>
    /// Set in OnEnter and used as the flight targets of the coin and diamond animations.
    /// </summary>
    Vector2 endDiamondPos, endCoinPos;
    SingleParticleSysCtrl[] diamondCollectEffects, coinCollectEffects;
    public GatherAnimationController _coinAnimation;
    /// <summary>
    /// GatherTypeAnim 0 flies coins to the money counter; any other value flies diamonds to the gem
    /// icon. A null cobj plays nothing.
    /// </summary>
    private void ShowCoinAnimation(string str, CEventObj cobj) {
        if (cobj != null) {
            if(cobj.GatherTypeAnim == 0) {
                _coinAnimation.PlayCoinAnimation(endCoinPos, coinCollectEffects, cobj.GatherTypeAnim);
            } else {
                _coinAnimation.PlayCoinAnimation(endDiamondPos, diamondCollectEffects, cobj.GatherTypeAnim);
            }
           
        }
    }
    #endregion
    #region GameGift
    Animation needleAnim;
    Transform needleTransform;
    float[] needleAngleArrays = { 78f, 42.5f, 0f, -42.5f, -78f };
    Text mutipleDashText, multipleBatteryText, timeDashText, timeBatteryText;
    private GameObject dashWindow1, dashWindow2, batteryWindow1, batteryWindow2, GameGift;
    private GameObject giftStatus0, giftStatus1;
    Image giftFillAmountImage, batteryFillAmount;

    private Text _quckText, _topGathertex, _dashboradTex, _dashboradTex2, batteryText1,batteryText2, _shopTex, _boostTex, _upgradesTex, _vehicleTex;
    private Text truckText;
    private Image truckImage , truckFillImage,truckOriginImage;
    private Sprite[] truckSpirte;

    /// <summary>
    /// Hides the gift icon while CaculateUnluck() returns less than 2, and never shows it here.
    /// Awake starts it hidden. The status images switch on hasGoneGift, and the pending state shows
    /// gameGiftTimeValue as its fill.
    /// </summary>
    private void GameGiftState(string str, CEventObj cobj) {
        if (SDKSupervisorDemo._ins.CaculateUnluck() < 2) {

            if (GameGift.activeSelf) {
                GameGift.SetActive(false);
            }
        } else {
        }
        if (GameDataUtils.hasGoneGift) {
            giftStatus0.SetActive(true);
            giftStatus1.SetActive(false);
        } else {
            giftStatus0.SetActive(false);
            giftStatus1.SetActive(true);
            giftFillAmountImage.fillAmount = _mapRoot.gameGiftTimeValue;
        }
    }

    /// <summary>
    /// Three truck states. Once the truck is gained, the last sprite and ARRIVE show with the
    /// countdown fill. At level 0 or below, the plain button shows TRUCK with no fill. Otherwise
    /// the sprite follows the level, for example level 3 uses truckSpirte[2], GreenCar_3, so mlevel
    /// must stay between 1 and 5 here.
    /// </summary>
    private void TheInfoOfTruck(string str, CEventObj obj) {
        if (_mapRoot.isGainTruck) {
            truckFillImage.gameObject.SetActive(true);
            truckImage.gameObject.SetActive(true);
            truckOriginImage.gameObject.SetActive(false);
            truckImage.sprite = truckSpirte[4];
            truckText.text = "<color=#06F338>" + GameDataUtils.GetUnitLanguageStr("ARRIVE") + "</color>";
            truckFillImage.fillAmount = 1 - GameDataUtils._AllBuffsList[4].duration / 28800f;
        } else {
            if (GameDataUtils._AllBuffsList[4].mlevel <= 0) {
                truckFillImage.gameObject.SetActive(false);
                truckImage.gameObject.SetActive(false);
                truckOriginImage.gameObject.SetActive(true);
                truckText.text = "<color=#FEB102>"+ GameDataUtils.GetUnitLanguageStr("TRUCK")+"</color>";
                truckFillImage.fillAmount = 0;
            }
            else {
                truckFillImage.gameObject.SetActive(true);
                truckImage.gameObject.SetActive(true);
                truckOriginImage.gameObject.SetActive(false);
                truckImage.sprite = truckSpirte[GameDataUtils._AllBuffsList[4].mlevel - 1];
            }
        }
    }
    #endregion

}
