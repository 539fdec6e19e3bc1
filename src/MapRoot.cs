/*
 * Runs the ball-factory scene. It finds the scene's machine parts, runs a set of timed loops on
 * the shared LogicScheduler, and applies purchases, part upgrades and buffs to the shared
 * GameDataUtils state. Start launches the loops once: ball spawning, a jam check every 0.25 s that
 * sets the flow state the spawner reads, part data loading, and one-second countdowns for each
 * buff slot. Each loop reads a slot of GameDataUtils._AllBuffsList, changes it and stores it back.
 * The random buff in slot 3 overrides machine speeds that part upgrades and the tap boost also
 * set, so ForbiddenUpdateBuffInfo and RecoverRandomSPBuff decide which value wins. initMapRoot has
 * to run before Start, because Start and the loops read the fields it fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CommonWorkFlow;
using UnityEngine;


/// <summary>
/// Children are looked up by name in Awake and initMapRoot, so the object must contain shouzhi,
/// MotionClip, GarbageCollect, ProjectOutPosList, DPlateing, WarningLines and
/// WorldBallList/BigProjectSpecific.
/// </summary>
public class MapRoot : MonoBehaviour
{
    //枚举型--工厂运营状态
    [SerializeField] private FactoryFlowState _mfactoryFlowState;

    //运动机器部件
    private MotionClip _motionClip;

    //垃圾回收点--碎石回收处
    private BallsCollector _ballsCollector;

    //- 弹球出产位置--弹球出生位置----多个
    private ProjectOutPosList _projectOutPosList;

    //弹球对象池
    private PoolManager _poolManager;

    //圆板部件
    private DPlateing _dPlateing;

    //警告弹球堵塞部件
    private WarningLines _warningLines;

    //时间调度器--循环任务调度
    private LogicScheduler _mScheduler;

    //适用于P系列专属配置
    private ProjectSpecific _projectSpecific;

    [SerializeField] private int indexWarnig0;
    [SerializeField] private int indexWarnig1;

    #region 第一次菜单上滑动画

    /// <summary>
    /// Found under the child shouzhi in Awake. UIMainGuidanceEnd moves its transform onto the
    /// guidance ball, and OnClickProBallInGuidance parks it at (-20,-20,-20) to hide it.
    /// </summary>
    [HideInInspector] public Animation guidanceFigerAnim;

    #endregion

    //滚动镜头 3段控制
    private DropCameraScroll _DropCtrl;

    #region 成就埋点次数

    /// <summary>
    /// Counters raised in this class: Boost_Num by each AddSpeedBtnClick that passes the buff
    /// check, VehicleLvUp_Num by each paid ball purchase, and UpgradesLvUp_Num by each part
    /// upgrade, video upgrades included.
    /// </summary>
    public int Boost_Num;
    public int VehicleLvUp_Num;
    public int UpgradesLvUp_Num;

    #endregion

    //垃圾回收点 上下变化
    private Transform _garbageCollect;
    /// <summary>
    /// Set by UpdatePartsData for CrusherSize as 3 * Radio / 1.25, so Radio 1.25 gives 3 and Radio
    /// 2.5 gives 6.
    /// </summary>
    public float GarbageCollectSpeed; //默认3 用不到吸碎石的单独修改

    /// <summary>
    /// Press speed saved by CheckGuidanceOpen before the press is stopped, and put back by
    /// OnClickProBallInGuidance.
    /// </summary>
    private float tempSpeed;

    /// <summary>
    /// Ball whose y the camera copies every frame while guidanceBallClick is false. It is set by
    /// UIMainGuidanceEnd.
    /// </summary>
    private ProductsBall LensFollowBall;
    private Vector3      CameraTargetPos;
    /// <summary>
    /// Set to true only by OnClickProBallInGuidance in this class.
    /// </summary>
    public  bool         guidancethreePoint;


    #region

    /// <summary>
    /// Decided on each purchase in BuyOrUpgrateItemBall. It is true only when a locked item other
    /// than index 0 is unlocked, and it makes the spawn loop restart so the new output position
    /// spawns at once.
    /// </summary>
    private bool isNeedResetOutput;
    /// <summary>
    /// Caps the random free-upgrade offers in FreetoUpgradeBall at two. It is only ever incremented
    /// here.
    /// </summary>
    private int  _freetoUpgradeCount;
    #region
    /// <summary>
    /// LocalLoopCreateBall keeps spawning only in NormalFlow. Either block state hands control to
    /// ReStartGameLoop, which retries after 3 s.
    /// </summary>
    public enum FactoryFlowState//工厂出产流程状态,Guidance引导状态
    {
        ExtrusionBlock,//流程挤压堵塞
        CrushBlock,//流程出口堵塞
        NormalFlow,//流程正常
    }

    #endregion

    
    #endregion


    //加速倒计时 
    [HideInInspector] public int  vedioTimer;
    /// <summary>
    /// Tap-boost level from 0 to _accelerate._MaxClick. AddSpeedBtnClick raises it, loopClickCount
    /// lowers it by 2 per tick, and RecoverRandomSPBuff zeroes it.
    /// </summary>
    private                  float btnCount      = 0;
    /// <summary>
    /// Marks the first moment full boost is reached. CountTimeToColdDown uses it to add the elapsed
    /// TimeHelper time to the BoostTime achievement counter.
    /// </summary>
    private                  bool  isTopSpeed    = false;
    private                  long  topSpeedTime  = 0;
    /// <summary>
    /// Countdown strings are built as Hours:Minutes:Seconds without zero padding. For example, 3725
    /// seconds gives "1:2:5".
    /// </summary>
    public                   string  timeText;
    public                   string  buffDuration;
    public                   string timeTextBuffADS;
    public                   string timeTextBuffSP;
    public                   string diamondTimeText;
    public                   string truckX4BuffDuration;
    public                   string gameGiftTime;
    /// <summary>
    /// Fraction of the day still left: 1 at midnight, about 0.5 at noon (43200 s), near 0 at
    /// 23:59:59.
    /// </summary>
    public                   float  gameGiftTimeValue;
    public                   string truckDuration;
    /// <summary>
    /// Set by LoopTruckPanel when the truck countdown ends after at least one award has been
    /// started.
    /// </summary>
    public                   bool   isGainTruck;


    #region SP随机 事件出现

    /// <summary>
    /// Number of SP event offers made so far. Each offer pushes the next threshold in
    /// LoopRandomEventSPApper later by StartTimeMult.
    /// </summary>
    private int appearTime = 0;
    /// <summary>
    /// Seconds counted outside guidance by LoopRandomEventSPApper and compared with the SP
    /// appearance threshold.
    /// </summary>
    [SerializeField]
    private float  _currentEventSPApper = 0;

    #endregion

    public MapRoot()
    {
     
    }

    //Getter Setter
    public FactoryFlowState MfactoryFlowState
    {
        get { return _mfactoryFlowState; }
        set { _mfactoryFlowState = value; }
    }

    public MotionClip MotionClip
    {
        get { return _motionClip; }
        set { _motionClip = value; }
    }

    public DPlateing DPlateing
    {
        get { return _dPlateing; }
    }

    public float GarbageCollectPoint
    {
        // World y of the GarbageCollect child. UpdatePartsData moves this point down as the
        // crusher radius grows.
        get { return _garbageCollect.position.y; }
    }

    public DropCameraScroll DropCtrl
    {
        get { return _DropCtrl; }
        set { _DropCtrl = value; }
    }
    public Vector3 GetMotionClipPos()
    {
        // Needs initMapRoot to have run, because _motionClip is null before it.
        return _motionClip.ClipPoint.position;
    }


    #region MapRoot Unity相关函数

    private void Awake()
    {
        // partIndex -1 is the "no part offered for video upgrade" sentinel, which LoopIconParts,
        // BuyOrUpgrateItemParts and ListenerParPirce all test.
        guidanceFigerAnim = transform.Find("shouzhi").GetComponent<Animation>();


        //Guidance
        cEventObj.partIndex = -1;
    }

    /// <summary>
    /// Fills every component reference used by Start, the loops and the purchase methods.
    /// _ballsCollector and _garbageCollect both come from the GarbageCollect child, one as the
    /// component and one as the transform.
    /// </summary>
    public void initMapRoot()
    {
        _poolManager       = PoolManager._ins;
        MotionClip         = transform.Find("MotionClip").GetComponent<MotionClip>();
        _ballsCollector    = transform.Find("GarbageCollect").GetComponent<BallsCollector>();
        _projectOutPosList = transform.Find("ProjectOutPosList").GetComponent<ProjectOutPosList>();
        _dPlateing         = transform.Find("DPlateing").GetComponent<DPlateing>();
        _warningLines      = transform.Find("WarningLines").GetComponent<WarningLines>();
        _projectSpecific   = transform.Find("WorldBallList/BigProjectSpecific").GetComponent<ProjectSpecific>();
        _garbageCollect    = transform.Find("GarbageCollect");
        _mScheduler        = GameController._instance.mLogicScheduler;
    }

    /// <summary>
    /// Coroutine that starts everything once. Each WaitForEndOfFrame puts the next step on a later
    /// frame. The loops started after the part load each reschedule themselves under their own key.
    /// </summary>
    private IEnumerator Start()
    {
        LocalLoopCreateBall();
        yield return new WaitForEndOfFrame();
        WaringFlowWillBeBlock();
        yield return new WaitForEndOfFrame();
        // Applies the saved part values in init mode. This must precede DispatchBuff and
        // CheckGuidanceOpen, which read or override the speeds set here.
        loadPartsDataStartGame();
        yield return new WaitForEndOfFrame();
        // Each countdown loop takes one second off its counter on its first tick, so starting them
        // here removes one second at once.
        LoopCheckBuffState();
        LoopCheckBuffState2();
        LoopCheckBuffState3();
        LoopCheckTruckBuffState();
        LoopRandomEventSPApper();
        LoopFastCashCD();
        LoopCheckAchievementState();
        LoopGameGiftTime(); //限时礼包
        LoopDiamondTimeText(); //幸运钻石
        LoopTruckPanel();
        CheckGuidanceOpen();
        // Runs after the part data load, so an active slot-3 buff overrides the speeds just
        // loaded.
        DispatchBuff();
        GameAnalyticsRecord("Appear");
    }

    /// <summary>
    /// During guidance, announces the opening step, saves the current press speed and stops the
    /// press after 3 s. OnClickProBallInGuidance restores the saved speed.
    /// </summary>
    private void CheckGuidanceOpen()
    {
        if (GameDataUtils.IsinGuidance)//Guidance state 
        {
            CommonFlowEventMonitor._ins.DispatchDBEvent("GuidanceOpenVehicle", null);
            tempSpeed = _motionClip.Speed ;
            _mScheduler.Schedule(delegate ()
            {
                _motionClip.Speed = 0;
            },3f);
        }
    }

    /// <summary>
    /// Spawns one round of balls and lets the camera follow the last one for 6 s, because
    /// guidanceBallClick is false. Then it puts the finger animation on that ball, sets the scroll
    /// to 13665 and turns scrolling back on.
    /// </summary>
    public void UIMainGuidanceEnd()//tip ：完成引导流式那棵状态
    {
        ProductsBall CameraFollowBall = CreateBallOnce();
        LensFollowBall            = CameraFollowBall;
        guidanceBallClick         = false;
        _DropCtrl.ScrollMoveSwitch(false);
        _mScheduler.Schedule(delegate ()
        {
            // Reads the ball's position when the 6 s timer fires, not when it was spawned.
            guidanceFigerAnim.transform.position = CameraFollowBall.transform.position;
            _DropCtrl.SetPos(13665);
            _DropCtrl.ScrollMoveSwitch(true);
            guidanceBallClick = true;
        }, 6F);
    }
    

    /// <summary>
    /// Keeps the camera's x, copies the ball's y and fixes z at -10. It runs only between
    /// UIMainGuidanceEnd and its 6 s callback.
    /// </summary>
    private void LensFollow()
    {
        if (!guidanceBallClick && LensFollowBall != null)
        {
            CameraTargetPos = new Vector3(Camera.main.transform.position.x, LensFollowBall.transform.position.y, -10);
            Camera.main.transform.position = CameraTargetPos;
        }
    }
   
    private void Update()
    {
        LensFollow();
       
    }

    #endregion

    /// <summary>
    /// Public flag; while it is false, Update drives the camera from LensFollowBall.
    /// </summary>
    public bool guidanceBallClick = true; //专属球是否允许点击

    //专属球--点击人口
    public void OnClickProBallInGuidance()
    {
        // Restores the press speed that CheckGuidanceOpen saved before it stopped the press, then
        // hides the finger animation.
        guidancethreePoint = true;
        _motionClip.Speed = tempSpeed;
        guidanceFigerAnim.transform.position = Vector3.one * -20;

    }


    //引导事件结束之后
    public void EndOftheGuidance()
    {
        // Must be cleared before LocalLoopCreateBall is called, because that method returns
        // without rescheduling while guidance is on.
        GameDataUtils.IsinGuidance = false;
        LocalLoopCreateBall();
        LoopRandomEventSPApper();
    }
    
    
    /// <summary>
    /// Spawns one Bingger ball at every output position whose option is unlocked. Even indices
    /// start with velocity (2,0) and odd ones with (-2,0). The index i reads OutPutPos,
    /// _ballOptionData and _currentBallDatas together, so each list needs at least OutPutPos.Length
    /// entries. The method returns the last ball spawned, or null if none is unlocked. Example:
    /// with 0 and 1 unlocked, position 0 gets a ball moving right, position 1 gets one moving left,
    /// and the second ball is returned.
    /// </summary>
    public ProductsBall CreateBallOnce()
    {
        ProductsBall guidanceBall = null;
        
        for (int i = 0; i < _projectOutPosList.OutPutPos.Length; i++)
        {
            if (GameDataUtils._ballOptionData[i].isLock==false)
            {
                PlayerRandomBuffAnimator(i);
                ProductsBall tempObj;
                if (i % 2 == 0)
                {
                    tempObj = _poolManager.DequeueProductForPool(ProductsBallType.Bingger,
                        _projectOutPosList.OutPutPos[i].position);
                    tempObj.Rig.velocity = -Vector2.left * 2f;
                }
                else
                {
                    tempObj = _poolManager.DequeueProductForPool(ProductsBallType.Bingger,
                        _projectOutPosList.OutPutPos[i].position);
                    tempObj.Rig.velocity = Vector2.left * 2f;
                }
                tempObj.SetDataAndSpriteSm(GameDataUtils._currentBallDatas[i]);
                guidanceBall = tempObj;
            }
        }
        return guidanceBall;
    }


    //每局开始时对其进行清理重生
    public void RestCreateball()
    {
        // Cancels the pending spawn timer first, so the direct call below does not leave two spawn
        // chains running.
        _mScheduler.UnSchedule("LocalLoopCreateBall");
        LocalLoopCreateBall();
    }

    //弹球创建循环--并在完成球创建后进行再次调度
    private void LocalLoopCreateBall()
    {
        // Spawn loop. During guidance it stops without rescheduling. While blocked it hands over
        // to ReStartGameLoop. Otherwise it spawns and comes back after
        // GameDataUtils.LoopCreateBallTime, which the OutputEfficiency part and the SpOutPut or
        // Firepower buffs set.
        if (GameDataUtils.IsinGuidance)
        {
            return;
        }
        if (_mfactoryFlowState==FactoryFlowState.ExtrusionBlock||_mfactoryFlowState==FactoryFlowState.CrushBlock )
        {
            ReStartGameLoop();
            return;
        }
        CreateBallOnce();
        //循环垃圾收集器反馈数据自动调度
        _mScheduler.Schedule(LocalLoopCreateBall, GameDataUtils.LoopCreateBallTime, "LocalLoopCreateBall");
    }

    /// <summary>
    /// Retry path for a blocked flow. ExtrusionBlock retries spawning in 3 s. CrushBlock does the
    /// same and also restarts the press loop after 2 s. NormalFlow schedules nothing.
    /// </summary>
    public void ReStartGameLoop()
    {
        if (_mfactoryFlowState == FactoryFlowState.ExtrusionBlock)
        {
            _mScheduler.Schedule(LocalLoopCreateBall, 3f, "LocalLoopCreateBall");
        }
        if (_mfactoryFlowState == FactoryFlowState.CrushBlock)
        {
            _mScheduler.Schedule(LocalLoopCreateBall, 3f, "LocalLoopCreateBall");
            _mScheduler.Schedule(_motionClip.LoopMotionClip, 2f, "LoopMotionClip");
        }
    }


    //警告容量数量--_mfactoryFlowState指定流程性状态--气泡警告
    private void WaringFlowWillBeBlock()
    {
        // Counts balls gathered at each warning point: list 0 within 1 unit of point 0 at y <= 10,
        // and list 1 within 0.75 of point 1 at y <= 2.85. More than one in the first group gives
        // ExtrusionBlock, otherwise NormalFlow. More than three in the second group then overrides
        // with CrushBlock. Example: 2 and 4 balls show both warnings and leave CrushBlock.
        int warningCount0 = 0;
        int warningCount1 = 0;
        for (int i = 0; i < _poolManager.CurrentBallsInWorld0.Count; i++)
        {
            var pos0 = _poolManager.CurrentBallsInWorld0[i].transform.position;
            if ((pos0.y <= +10) && Vector3.Distance(_warningLines.MWarningPoint0, pos0) < 1)
            {
                warningCount0++;
            }
        }

        for (int i = 0; i < _poolManager.CurrentBallsInWorld1.Count; i++)
        {
            var pos1 = _poolManager.CurrentBallsInWorld1[i].transform.position;
            if ((pos1.y <= +2.85f) && Vector3.Distance(_warningLines.MWarningPoint1, pos1) < 0.75f)
            {
                warningCount1++;
            }
        }

        if (warningCount0 > 1)
        {
            _warningLines.ShowWarningEffect(0);
            _mfactoryFlowState = FactoryFlowState.ExtrusionBlock; //标记为挤压堵塞
        }
        else
        {
            _mfactoryFlowState = FactoryFlowState.NormalFlow; //标记为正常流水线出产中
        }


        if (warningCount1 > 3)
        {
            _warningLines.ShowWarningEffect(1);
            _mfactoryFlowState = FactoryFlowState.CrushBlock; //标记为垃圾出口堵塞
        }

        // Reschedules itself every 0.25 s, so the flow state is refreshed four times a second.
        _mScheduler.Schedule(WaringFlowWillBeBlock, 0.25f, "WaringFlowWillBeBlock");
    }


    //检查金钱是否达到升级解锁要求
    public void UnLockProduction()
    {
        // Greys every ball item the player cannot afford at its CostBase, locked items included.
        // The exclamation shows if any item is affordable. Each option is a copy that is stored
        // back after it is changed.
        VehicleExclamationEventObj.iShow = false;//Is Show
        for (int i = 0; i < GameDataUtils._currentBallDatas.Count; i++)
        {
            var tempOption = GameDataUtils._ballOptionData[i];
            var CostBase   = GameDataUtils._currentBallDatas[i].CostBase;
            if (GameDataUtils._currentMoney >= CostBase)
            {
                tempOption.isNeedGery    = false;
                VehicleExclamationEventObj.iShow = true;
                
            }
            else
            {
                tempOption.isNeedGery = true;
            }

            GameDataUtils._ballOptionData[i] = tempOption;
        }

        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataBallScrollItem", null);
        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowVehicleExclamation",VehicleExclamationEventObj);
    }

    //Scroll列表中购买按钮复用此方法
    //在升级球回调中更新 - 同时更新第二行的数据效果
    public void BuyOrUpgrateItemBall(int indexItemID)
    {
        //Has money？
        var tempOption = GameDataUtils._ballOptionData[indexItemID];
        var tempData   = GameDataUtils._currentBallDatas[indexItemID];
        // If the player cannot afford the item, only the grey flags are refreshed. No money
        // changes and no price grows.
        if (GameDataUtils._currentMoney - tempData.CostBase < 0)
        {
            //缺钱 这是要吧UnLockProduction 中设置的红条和按下按钮给消除
            UnLockProduction();
            return;
        }

        // First purchase of a locked item: level analytics run, the guided-score UI opens for
        // indices 1, 3, 5 and 7, and the camera lerps to a fixed value for the new index. Indices
        // above 11 get no lerp.
        if (tempOption.isLock)
        {
            Umeng.GA.FinishLevel("Level-"+indexItemID);
            Umeng.GA.StartLevel("Level-"+(indexItemID+1));
            SDKSupervisorDemo._ins.FBDataLevel(indexItemID+1);
            if (indexItemID.Equals(1) || indexItemID.Equals(3) || indexItemID.Equals(5) || indexItemID.Equals(7))
            {
                GameController._instance.OpenUIGuidedScore();
            }
            if (!indexItemID.Equals(0))
            {
                switch (indexItemID)
                {
                    case 1:
                        DropCtrl.LerpPos(11950);
                        break;
                    case 2:
                        DropCtrl.LerpPos(11350);
                        SDKSupervisorDemo._ins.UnlockForADS("3");
                        break;
                    case 3:
                        DropCtrl.LerpPos(10731);
                        break;
                    case 4:
                        DropCtrl.LerpPos(10080);
                        break;
                    case 5:
                        DropCtrl.LerpPos(9366);
                        break;
                    case 6:
                        DropCtrl.LerpPos(8611);
                        break;
                    case 7:
                        DropCtrl.LerpPos(7741);
                        break;
                    case 8:
                        DropCtrl.LerpPos(6810);
                        break;
                    case 9:
                        DropCtrl.LerpPos(5689);
                        break;
                    case 10:
                        DropCtrl.LerpPos(4324);
                        break;
                    case 11:
                        DropCtrl.LerpPos(2200);
                        break;
                }
                // Index 0 is left out, so unlocking it does not restart the spawn loop.
                isNeedResetOutput = true;
            }
            Umeng.GA.SetUserLevel(indexItemID);
        }
        else
        {
            isNeedResetOutput = false;
        }

        VehicleLvUp_Num++;
        
        // Charged at the old CostBase, before the price grows below.
        GameDataUtils._currentMoney -= tempData.CostBase;
        // The unlock event for indices 1, 4 and 9 is sent only on the purchase that unlocks them.
        if (indexItemID.Equals(1) || indexItemID.Equals(4) || indexItemID.Equals(9))
        {
            if (tempOption.isLock)
                SDKSupervisorDemo._ins.FBDataUnlock(indexItemID + 1);
        }
        tempOption.IsUpgrades = true;
        tempOption.isLock     = false;
        //订购的两个数据值
        var newSellPrice = GameDataUtils.MultiplyBigInteger(tempData.WorthBase,
            new BigInteger((int) GameDataUtils._worldBallDatas[indexItemID].WorthFactor));
        // Each purchase multiplies worth by WorthFactor and cost by CostFactor. Both factors are
        // cast to int first, so only their whole part counts. Example: CostBase 100 with
        // CostFactor 2 makes the next cost 200.
        var newCostPrice = GameDataUtils.MultiplyBigInteger(tempData.CostBase,
            new BigInteger((int) GameDataUtils._worldBallDatas[indexItemID].CostFactor));
        tempData.WorthBase    = newSellPrice;
        tempData.CostBase     = newCostPrice;
        tempOption._mlebelBtntext = newCostPrice;
        tempOption._mlebelPrice   = newSellPrice;

        // The option and the data are copies, so both are stored back before the balls already in
        // the three world lists are repriced.
        GameDataUtils._ballOptionData[indexItemID]    = tempOption;
        GameDataUtils._currentBallDatas[indexItemID] = tempData;
        UpBallSellPrice(_poolManager.CurrentBallsInWorld0, indexItemID, tempData);
        UpBallSellPrice(_poolManager.CurrentBallsInWorld1, indexItemID, tempData);
        UpBallSellPrice(_poolManager.CurrentBallsInWorld2, indexItemID, tempData);
        // Recomputes the grey flags against the reduced money and the new cost.
        UnLockProduction();
        if (isNeedResetOutput)
        {
            RestCreateball();
        }
        
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney", null);
    }

    /// <summary>
    /// Capped at two offers. Each call has a 5% chance to compute the prices after ten steps (one
    /// before the loop and nine in it) and open the upgrade UI with the current worth and those
    /// prices. Example: with a WorthFactor of 2, worth grows by 2^10 = 1024 times.
    /// </summary>
    private void FreetoUpgradeBall(int indexItemID)
    {
        if (_freetoUpgradeCount >= 2)return;
        var probability = UnityEngine.Random.Range(0f, 1f);
        if (probability <= 0.05f)
        {
            _freetoUpgradeCount++;
            var tempData = GameDataUtils._currentBallDatas[indexItemID];
            BigInteger UPSellPrice =
                GameDataUtils.MultiplyBigInteger(tempData.WorthBase,
                    new BigInteger((int) GameDataUtils._worldBallDatas[indexItemID].WorthFactor));
            BigInteger UPCostPrice = GameDataUtils.MultiplyBigInteger(tempData.CostBase,
                new BigInteger((int) GameDataUtils._worldBallDatas[indexItemID].CostFactor));
            for (int i = 0; i < 9; i++)
            {
                UPSellPrice =
                    GameDataUtils.MultiplyBigInteger(UPSellPrice,
                        new BigInteger((int) GameDataUtils._worldBallDatas[indexItemID].WorthFactor));
                UPCostPrice = GameDataUtils.MultiplyBigInteger(UPCostPrice,
                    new BigInteger((int) GameDataUtils._worldBallDatas[indexItemID].CostFactor));
            }
            GameController._instance.OpenUILevelUpgrade(indexItemID,tempData.WorthBase,UPSellPrice,UPCostPrice);
        }
    }
    /// <summary>
    /// Writes the given prices straight into the option and the data without changing the promotion
    /// level. Type 1 also takes 10 diamonds and refreshes that text.
    /// </summary>
    public void FreetoUpgradeBall10Time(int indexItemID, BigInteger SellPrice, BigInteger CostPrice,int type)
    {
        if (type.Equals(1))
        {
            GameDataUtils._currentDiamond = GameDataUtils._currentDiamond - 10f;
            CommonFlowEventMonitor._ins.DispatchDBEvent("UpGentext", null);
        }
        var tempOption = GameDataUtils._ballOptionData[indexItemID];
        var tempData   = GameDataUtils._currentBallDatas[indexItemID];
        tempData.WorthBase    = SellPrice;
        tempData.CostBase     = CostPrice;
        tempOption._mlebelBtntext = CostPrice;
        tempOption._mlebelPrice   = SellPrice;
        GameDataUtils._ballOptionData[indexItemID]    = tempOption;
        GameDataUtils._currentBallDatas[indexItemID] = tempData;
        UpBallSellPrice(_poolManager.CurrentBallsInWorld0, indexItemID, tempData);
        UpBallSellPrice(_poolManager.CurrentBallsInWorld1, indexItemID, tempData);
        UpBallSellPrice(_poolManager.CurrentBallsInWorld2, indexItemID, tempData);
        UnLockProduction();
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney", null);
    }

    /// <summary>
    /// Only balls whose _mIndexID matches the item are updated.
    /// </summary>
    private void UpBallSellPrice(List<ProductsBall> ballist, int indexItemID, CurrentBallData newData)
    {
        for (int i = 0; i < ballist.Count; i++)
        {
            ProductsBall tempBall = ballist[i];
            if (tempBall._mIndexID.Equals(indexItemID))
            {
                tempBall.SetDataAndSpriteSm(newData);
            }
        }
    }

    //对球的重力大小进行同步更新
    private void upBallsGravityScale(List<ProductsBall> ballist)
    {
        // Calls SetGravityScale on every ball in the list, so balls already in play follow a
        // Gravity part change.
        for (int i = 0; i < ballist.Count; i++)
        {
            ProductsBall tempBall = ballist[i];
            tempBall.SetGravityScale();
        }
    }


    #region 零部件升级更新入口

    /// <summary>
    /// Payload objects reused for every dispatch. Each check resets iShow before it scans.
    /// </summary>
    private             CEventObj   UpgradeExclamationEventObj = new CEventObj();
    private             CEventObj   VehicleExclamationEventObj = new CEventObj();
    private             CEventObj   AchievemrntEventObj        = new CEventObj();

    /// <summary>
    /// A part is enabled only when it is affordable and below LvMax. A part at LvMax is marked
    /// isMAX and greyed even if it is affordable. Example: level 10 with LvMax 10 is greyed and
    /// shows MAX.
    /// </summary>
    public void UnLockParts()
    {
        UpgradeExclamationEventObj.iShow = false;//Is show
        for (int i = 0; i < GameDataUtils._PartsOptionData.Count; i++)
        {
            var TempOption = GameDataUtils._PartsOptionData[i];
            var tempPrice  = GameDataUtils._currentPartDatas[i];
            var tempWorld  = GameDataUtils._worldPartsDatas[i];
            if (GameDataUtils._currentMoney >= tempPrice.CostBase && TempOption._mPromotionLevel < tempWorld.LvMax)
            {
                TempOption.isNeedGery    = false;
                UpgradeExclamationEventObj.iShow = true;
            }
            else
            {
                TempOption.isNeedGery = true;
            }

            if (TempOption._mPromotionLevel >= tempWorld.LvMax)
            {
                TempOption.isMAX      = true;
                TempOption.isNeedGery = true;
            }

            GameDataUtils._PartsOptionData[i] = TempOption;
        }

        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataPatrsScrollItem", null);
        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowUpgradesExclamation",UpgradeExclamationEventObj);
    }
    
    /// <summary>
    /// Runs every second. It shows the upgrade exclamation if any part is affordable, or else if a
    /// video ad is available and a part is on offer. Unlike UnLockParts, it leaves the grey flags
    /// alone.
    /// </summary>
    private void LoopIconParts()
    {
        UpgradeExclamationEventObj.iShow = false;//Is show
        for (int i = 0; i < GameDataUtils._PartsOptionData.Count; i++)
        {
            var TempOption = GameDataUtils._PartsOptionData[i];
            var tempPrice  = GameDataUtils._currentPartDatas[i];
            var tempWorld  = GameDataUtils._worldPartsDatas[i];
            if (GameDataUtils._currentMoney >= tempPrice.CostBase && TempOption._mPromotionLevel < tempWorld.LvMax)
            {
                UpgradeExclamationEventObj.iShow = true;
            }
            
        }
        if (UpgradeExclamationEventObj.iShow == false)
        {
            if (SDKSupervisorDemo._ins.HasVideoADS && cEventObj.partIndex!=-1)
            {
                UpgradeExclamationEventObj.iShow = true;
            }
        }

        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowUpgradesExclamation",UpgradeExclamationEventObj);
        GameController._instance.mLogicScheduler.Schedule(LoopIconParts, 1f, "LoopIconParts");
    }
    
    /// <summary>
    /// partIndex holds the part offered for a video upgrade; -1 means none.
    /// </summary>
    [HideInInspector] public CEventObj cEventObj = new CEventObj();

    /// <summary>
    /// A video upgrade skips the money check and the charge. Otherwise it works like a paid
    /// upgrade: the cost is multiplied by the int of CostFactor, the label grows by TextInter, and
    /// the part value changes as below.
    /// </summary>
    public void BuyOrUpgrateItemParts(int indexItemID,bool isVedio = false)
    {
        //Has money？
        var tempOption = GameDataUtils._PartsOptionData[indexItemID];
        var tempData   = GameDataUtils._currentPartDatas[indexItemID];
        if (!isVedio && GameDataUtils._currentMoney - tempData.CostBase < 0)
        {
            //缺钱 这是要吧UnLockProduction 中设置的红条和按下按钮给消除
            UnLockParts();
            return;
        }

        UpgradesLvUp_Num++;
        if (!isVedio)
            GameDataUtils._currentMoney -= tempData.CostBase;

        #region
        //订购的两个数据值
        var newCostPrice = GameDataUtils.MultiplyBigInteger(tempData.CostBase,
            new BigInteger((int) GameDataUtils._worldPartsDatas[indexItemID].CostFactor));

        var newSellPrice = 0f;
        //刷新需求显示变化
        var newTextLevel = tempData._mlebelData + GameDataUtils._worldPartsDatas[indexItemID].TextInter;
        // OutputEfficiency moves toward DataMax by 1/3.5 of the remaining gap. Example: 2.0 with
        // DataMax 0.5 gives 2.0 - 1.5/3.5 ≈ 1.571. Every other part adds Inter.
        if (tempData._StrID.Equals("OutputEfficiency"))
        {
            newSellPrice = tempData._mPartData - (tempData._mPartData - GameDataUtils._worldPartsDatas[indexItemID].DataMax) / 3.5f;
        }
        else
        {
            newSellPrice = tempData._mPartData + GameDataUtils._worldPartsDatas[indexItemID].Inter;
        }
        tempOption._mPromotionLevel ++;
        tempOption._mlebelBtntext = newCostPrice;
        tempOption._mPartData    = newSellPrice;
        tempOption._mlebelData   = newTextLevel;
        tempData.CostBase             = newCostPrice;
        tempData._mPartData        = newSellPrice;
        tempData._mlebelData       = newTextLevel;
        GameDataUtils._PartsOptionData[indexItemID]    = tempOption;
        GameDataUtils._currentPartDatas[indexItemID] = tempData;
        //升级
        UpdatePartsData(tempData._StrID, tempData);
        // Re-greys against the reduced money after the new value has been pushed to the machine.
        UnLockParts();
        // A video upgrade withdraws the current offer and starts a 30 s cooldown.
        // CalculateVedioUpgradeTime decrements at once, so vedioTimer is 29 after this block.
        if (isVedio)
        {
            CommonFlowEventMonitor._ins.DispatchDBEvent("DeleteAppointBallData", cEventObj);
            vedioTimer = 30;
            CalculateVedioUpgradeTime();
            
            cEventObj.partIndex = -1;
            GameController._instance.mLogicScheduler.UnSchedule("ListenerParPirce");
            GameController._instance.mLogicScheduler.UnSchedule("LoopIconParts");
        }

        // A new part is offered for video upgrade only if it is not maxed, now unaffordable and no
        // cooldown is running. Any earlier offer is withdrawn first, then the new one is announced
        // and its poll and icon loops start.
        GameController._instance.mLogicScheduler.UnSchedule("WaitForOneSecond");
        if (!GameDataUtils._PartsOptionData[indexItemID].isMAX && !JudgeBallPrice(indexItemID) && vedioTimer==0)
        {
            
            
            if (cEventObj.partIndex!=-1)
            {
                GameController._instance.mLogicScheduler.UnSchedule("ListenerParPirce");
                CommonFlowEventMonitor._ins.DispatchDBEvent("DeleteAppointBallData", cEventObj);
            }
            cEventObj.partIndex = indexItemID;
            CommonFlowEventMonitor._ins.DispatchDBEvent("AddAppointBallData", cEventObj);
            SDKSupervisorDemo.GADesignEvent("MachineFreeUp_Appear");
            ListenerParPirce();
            LoopIconParts();
        }
        

        //升级设备零部件--按钮使用回调中--立即刷新机器数据--同时检查3个样本的解锁所需
        #endregion
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney", null);
    }
    
    /// <summary>
    /// True when money covers the part's current CostBase.
    /// </summary>
    public bool JudgeBallPrice(int indexItemID)
    {
        var tempOption = GameDataUtils._PartsOptionData[indexItemID];
        var tempData   = GameDataUtils._currentPartDatas[indexItemID];
        if ( GameDataUtils._currentMoney - tempData.CostBase < 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Polls each second while a part is offered. Once the player can afford that part, the offer
    /// is withdrawn and the poll, video and icon loops stop.
    /// </summary>
    private void ListenerParPirce()//参战球1秒购买完毕
    {
        if (cEventObj.partIndex!=-1)
        {
            if (JudgeBallPrice(cEventObj.partIndex))
            {
                CommonFlowEventMonitor._ins.DispatchDBEvent("DeleteAppointBallData", cEventObj);
                CommonFlowEventMonitor._ins.DispatchDBEvent("UpdataPatrsScrollItem", null);
                cEventObj.partIndex = -1;
                GameController._instance.mLogicScheduler.UnSchedule("ListenerParPirce");
                GameController._instance.mLogicScheduler.UnSchedule("VedioToUpgrade");
                GameController._instance.mLogicScheduler.UnSchedule("LoopIconParts");
                return;
            }else GameController._instance.mLogicScheduler.Schedule(ListenerParPirce,1f, "ListenerParPirce");
        }
    }


    /// <summary>
    /// Counts vedioTimer down by one each second and stops at 0. Example: 30 becomes 29 at once and
    /// reaches 0 after 29 more ticks. While it is above 0, BuyOrUpgrateItemParts offers no new
    /// video part.
    /// </summary>
    public void CalculateVedioUpgradeTime()
    {
        if (vedioTimer>0)
        {
            vedioTimer--;
        }
        else
        {
            GameController._instance.mLogicScheduler.UnSchedule("CalculateVedioUpgradeTime");
            return;
        }
        GameController._instance.mLogicScheduler.Schedule(CalculateVedioUpgradeTime,1f, "CalculateVedioUpgradeTime");
    }
    
    //零部件更新入口--升级零件--数据对比手动更新
    public void UpdatePartsData(string partname, CurrentPartData curr,bool isinit = false)
    {
        // Pushes one part value into the machine by string id. With isinit set, as in
        // loadPartsDataStartGame, derived values are restored from saved data instead of grown.
        switch (partname)
        {
            case "OutputEfficiency":
                // OutputEfficiency, PressSpeed and CrusherSpeed are not written while SpOutPut or
                // Firepower is active, so the buff's values stay. RecoverRandomSPBuff later reads
                // the stored part data.
                if (!ForbiddenUpdateBuffInfo())
                    break;
                GameDataUtils.LoopCreateBallTime = curr._mPartData;
                break;
            case "PressSpeed":
                if (!ForbiddenUpdateBuffInfo())
                    break;
                _motionClip.Speed = curr._mPartData;
                break;
            case "PressSize":
                _motionClip.Size = curr._mPartData;
                _motionClip.SetingMotionClip();
                break;

            case "CrusherSpeed":
                if (!ForbiddenUpdateBuffInfo())
                    break;
                _dPlateing.Speed = curr._mPartData;
                _dPlateing.CallSpeedChangeOnly();
                break;
            case "CrusherSize":
                _dPlateing.Radio = curr._mPartData;
                //初始化物理数据
                if (!isinit)
                {
                    // On an upgrade, the division point grows by the Inter of the second-to-last
                    // world part entry and is saved in teenthClipPosData. While SpOutPut or
                    // Firepower is active, the crusher also gets the 0.3 offset that the boost
                    // states use.
                    var newDPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData +
                                                    GameDataUtils
                                                       ._worldPartsDatas[GameDataUtils._worldPartsDatas.Count - 2]
                                                       .Inter;
                    if (!ForbiddenUpdateBuffInfo())
                        _dPlateing._DPlateingDivisionPoint = newDPlateingDivisionPoint + 0.3f;
                    else
                        _dPlateing._DPlateingDivisionPoint = newDPlateingDivisionPoint;
                    GameDataUtils.teenthClipPosData._mPartData = newDPlateingDivisionPoint;
                }
                else
                {
                    _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData;
                }

                _dPlateing.OnSetingDPlateing();

                // Collector speed and height follow the crusher radius. Radio 1.25 gives speed 3
                // and y -2.8; Radio 2.5 gives speed 6 and y -3.1.
                GarbageCollectSpeed = 3f * _dPlateing.Radio / 1.25f;
                _garbageCollect.position = -Vector3.up * (2.5f + 0.3f * (_dPlateing.Radio / 1.25f));
                break;
            case "TeethNumber":
                // The tooth count is truncated to int.
                _dPlateing.teethNum = (int) curr._mPartData;
                _dPlateing.OnSetingDPlateing();
                break;
            case "TeethSize":
                _dPlateing.teethSize = curr._mPartData;
                _dPlateing.CallSetTriangSizeOnly();
                break;
            case "Gravity": //全局同步球的物理参数
                //工厂全局唯一的重力参数
                GameDataUtils.GravityFoce = curr._mPartData;
                //初始化物理数据
                if (!isinit)
                {
                    // A Gravity upgrade also grows the shared normal ball radius by the Inter of
                    // the last world part entry. Init restores the saved radius instead.
                    GameDataUtils.normalBallRadio +=
                        GameDataUtils._worldPartsDatas[GameDataUtils._worldPartsDatas.Count - 1].Inter;
                    GameDataUtils.NormalBallColliderData._mPartData = GameDataUtils.normalBallRadio;
                }
                else
                {
                    GameDataUtils.normalBallRadio = GameDataUtils.NormalBallColliderData._mPartData;
                }

                //批量更改工厂机器的重力
                upBallsGravityScale(_poolManager.CurrentBallsInWorld0);
                upBallsGravityScale(_poolManager.CurrentBallsInWorld1);
                upBallsGravityScale(_poolManager.CurrentBallsInWorld2);
                break;
        }
    }

    //启动时更该机器当前数据
    private void loadPartsDataStartGame()
    {
        // Applies every saved part in list order and in init mode, so no derived value is grown
        // twice at startup.
        for (int i = 0; i < GameDataUtils._currentPartDatas.Count; i++)
        {
            var tempCur = GameDataUtils._currentPartDatas[i];
            UpdatePartsData(tempCur._StrID, tempCur,true);
        }
    }

    #endregion


    //倍速触发后的过度表现
    public void AddSpeedBtnClick()
    {
        // Taps are ignored while Lubricant or Firepower is active, because those buffs already
        // hold the full boost state.
        if (GameDataUtils._AllBuffsList[3].duration > 0)
        {
            if (GameDataUtils._AllBuffsList[3].StrID.Equals("Lubricant") ||
                GameDataUtils._AllBuffsList[3].StrID.Equals("Firepower"))
            {
                return;
            }
        }
        // Every tap cancels both the pending decay and the pending cooldown before deciding what
        // to schedule.
        btnCount++;
        _mScheduler.UnSchedule("loopClickCount");
        _mScheduler.UnSchedule("CountTimeToColdDown");
        Boost_Num++;
        // A tap past MaxClick clamps the count, turns the parts yellow, records the full-boost
        // start once and schedules the cooldown after MaxKeepTime. AccelerateAction is not called
        // here, so the values from the tap that reached MaxClick stay. Example with MaxClick 10:
        // tap 10 applies ratio 1, and tap 11 starts the cooldown.
        if (btnCount > GameDataUtils._accelerate._MaxClick)
        {
            btnCount = GameDataUtils._accelerate._MaxClick;
            _dPlateing.SetTeethYellow();
            _motionClip.SetColorYellow();
            if (!isTopSpeed)
            {
                topSpeedTime = TimeHelper.ConvertDateTimeInt(DateTime.Now);
                isTopSpeed = true;
            }
            _mScheduler.Schedule(CountTimeToColdDown, GameDataUtils._accelerate._MaxKeepTime, "CountTimeToColdDown");
            
        }
        else//减速
        {
            _mScheduler.Schedule(loopClickCount, GameDataUtils._accelerate._ReduceTime, "loopClickCount");
            AccelerateAction();
        }
    }

    /// <summary>
    /// Applies the boost for the current count, then lowers the count by 2. At 0 or below it resets
    /// time scale, speeds, division point and alphas. Example with MaxClick 10 and count 5: the
    /// ticks apply 0.5, 0.3 and 0.1, and then the reset runs.
    /// </summary>
    private  void loopClickCount()
    {
        AccelerateAction();
        btnCount = btnCount - 2f;
        if (btnCount <= 0)
        {
            btnCount = 0;
            Time.timeScale = 1;
            _motionClip.Speed = GameDataUtils._currentPartDatas[1]._mPartData;
            _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData;
            _dPlateing.SetTeethAlpha(0);
            _motionClip.SetColorAlpha(0);
        }
        else
            _mScheduler.Schedule(loopClickCount, 1f, "loopClickCount");
    }

    //特殊加速时间倒计时
    private  void CountTimeToColdDown()
    {
        // Adds the time spent at full boost to the BoostTime achievement counter. It counts
        // cooldowns until the guided score has been seen, then starts the decay after ReduceTime.
        isTopSpeed = false;
        GameDataUtils._achievementBuriedPoint._BoostTime = 
            GameDataUtils._achievementBuriedPoint._BoostTime + (TimeHelper.ConvertDateTimeInt(DateTime.Now) - topSpeedTime);
        if (!GameDataUtils.isHasGuidedScore)
        {
            GameDataUtils.CountTimeToColdDownTime++;
        }
        _dPlateing.SetTeethNormal();
        _motionClip.SetColorNormal();
        _mScheduler.Schedule(loopClickCount, GameDataUtils._accelerate._ReduceTime, "loopClickCount");
    }
    
    //加载在[1,2]数值之间
     private void AccelerateAction()
    {
        //[1,2]
        float ptr = btnCount / GameDataUtils._accelerate._MaxClick;

        _dPlateing.SetTeethAlpha(ptr);
        _motionClip.SetColorAlpha(ptr);
        _motionClip.Speed =
            GameDataUtils._currentPartDatas[1]._mPartData +
            GameDataUtils._currentPartDatas[1]._mPartData * GameDataUtils._accelerate._PressLimitMultiple * ptr;
        Time.timeScale = 1 + ptr; //_accelerate._MaxClick
        
        // Only full boost adds 0.3 to the division point; any lower level restores the saved
        // point.
        if (btnCount.Equals((float) GameDataUtils._accelerate._MaxClick))
        {
            _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData + ptr *0.3f;//前置减法已重置--专用
        }
        else
        {
            _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData;
        }

        // Press upgrades at level 4 or below use a fixed 6.5 at full boost, replacing the formula
        // above.
        if (GameDataUtils._PartsOptionData[1]._mPromotionLevel <= 4)//游戏出产速度<=0.5的情况下 -- 只要加速就用6.5f速度
        {
            if (btnCount.Equals((float)GameDataUtils._accelerate._MaxClick))
                _motionClip.Speed = 6.5f;
        }
        #region 解决按压球速度太快,速度未达到限制时--对其添加参数进行限制

        // Crusher upgrades at level 17 or below drop to speed 0.1 at full boost and return to the
        // part value otherwise. Higher levels are not touched here.
        if (GameDataUtils._PartsOptionData[3]._mPromotionLevel <= 17)
        {
            if (btnCount.Equals((float)GameDataUtils._accelerate._MaxClick))
            {
                _dPlateing.Speed = 0.1f;
                _dPlateing.CallSpeedChangeOnly();
            }
            else
            {
                _dPlateing.Speed = GameDataUtils._currentPartDatas[3]._mPartData;
                _dPlateing.CallSpeedChangeOnly();
            }
        }

       #endregion
    }


    /// <summary>
    /// Starts the special ball moving once, after StartTime.
    /// </summary>
    public void RandomInFirst()
    {
        _mScheduler.Schedule(() =>
        {
            _projectSpecific.movingBall();
        }, GameDataUtils._randomContent.StartTime);
    }

    /// <summary>
    /// Re-arms a single keyed FadeTime timer that calls RandomComeAgain. Cancelling first keeps
    /// only one pending.
    /// </summary>
    public void RandomOutSomeTime()
    {
        _mScheduler.UnSchedule("RandomOutSomeTime");
        _mScheduler.Schedule(() =>
        {
            RandomComeAgain();
        }, GameDataUtils._randomContent.FadeTime, "RandomOutSomeTime");
    }

    /// <summary>
    /// Cancels any pending fade, stops the special ball and restarts it after InterValTime on an
    /// unkeyed timer.
    /// </summary>
    public void RandomComeAgain()
    {
        _mScheduler.UnSchedule("RandomOutSomeTime");
        _projectSpecific.StopMovingBall();
        _mScheduler.Schedule(() =>
        {
            _projectSpecific.movingBall();
        }, GameDataUtils._randomContent.InterValTime);
    }


    //在主界面中减少每项倒计时
    public void ReduceAllBuffTime()
    {
        // Takes timeD_value seconds off the fast-cash cooldown, the battery cooldown and every
        // buff slot except slot 1. Slot 1 holds the permanent multipliers from DpachBuffState.
        // Nothing changes when timeD_value is 0 or below.
        if (GameDataUtils.timeD_value > 0)
        {
            GameDataUtils.FastCashCD = GameDataUtils.FastCashCD - GameDataUtils.timeD_value;
            for (int i = 0; i < GameDataUtils._AllBuffsList.Length; i++)
            {
                if (i!=1)
                {
                    BaseBuff newBuff = GameDataUtils._AllBuffsList[i];
                    newBuff.duration -= GameDataUtils.timeD_value;
                    GameDataUtils._AllBuffsList[i] = newBuff;
                }
            }
            
            GameDataUtils._BatteryCD = GameDataUtils._BatteryCD - GameDataUtils.timeD_value;
        }
    }

    public void LoopFastCashCD()
    {
        // Decrements first, then formats. Example: 61 becomes 60 and shows "0:1:0". At 0 or below
        // it stops. The reschedule has no key.
        GameDataUtils.FastCashCD--;
        var countDown = TimeSpan.FromSeconds(GameDataUtils.FastCashCD);
        timeText = countDown.Hours + ":" + countDown.Minutes + ":" + countDown.Seconds;
        if (GameDataUtils.FastCashCD <= 0)
        {
            return;
        }
        _mScheduler.Schedule(LoopFastCashCD, 1f);
    }

    //倒计时封装
    public void AddDefineBuff(string Type)
    {
        // Builds a buff by type and places it in a fixed slot: 0 for timed multipliers, 1 for
        // permanent stacking boosts, 2 for CashX2, 3 for SP random buffs and 5 for the truck.
        // Durations are in seconds, so 7200 is two hours.
        BaseBuff Earningbuff = new BaseBuff();
        Earningbuff.isPermanent = false;
        Earningbuff.StrID       = Type;
        //随机礼品--根据不同的Type
        if (Type.Equals("4Multi"))
        {
            Earningbuff.Multi    = 4;
            Earningbuff.duration = (int) GameDataUtils._randomContent.MultiTime_4;
            GameDataUtils._AllBuffsList[0] = Earningbuff;
        }
        else if(Type.Equals("8Multi"))
        {
            Earningbuff.Multi    = 8;
            Earningbuff.duration = (int) GameDataUtils._randomContent.MultiTime_8;
            GameDataUtils._AllBuffsList[0] = Earningbuff;
        }else if (Type.Equals("4MultiTruck"))
        {
            Earningbuff.Multi    = 4;
            Earningbuff.duration = 7200;
            GameDataUtils._AllBuffsList[5] = Earningbuff;
        }

        if (Type.Equals("CashX2"))
        {
            var tempTime = 0;
            // The CashX2 level picks a row of _dashboardData, and levels above 4 reuse row 4.
            // Example: level 2 with 100 s left takes row 2's Duration + 100 and becomes level 3.
            // Existing levels above 7 drop back to 7.
            if (GameDataUtils._AllBuffsList[2].mlevel.Equals(0))
            {
                tempTime = GameDataUtils._dashboardData[0].Duration;
                Earningbuff.Multi = (int) GameDataUtils._dashboardData[0].Multiple;
            }
            else if(GameDataUtils._AllBuffsList[2].mlevel.Equals(1))
            {
                tempTime = GameDataUtils._dashboardData[1].Duration;
                Earningbuff.Multi = (int) GameDataUtils._dashboardData[1].Multiple;
            }
            else if (GameDataUtils._AllBuffsList[2].mlevel.Equals(2))
            {
                tempTime = GameDataUtils._dashboardData[2].Duration;
                Earningbuff.Multi = (int) GameDataUtils._dashboardData[2].Multiple;
            }
            else if (GameDataUtils._AllBuffsList[2].mlevel.Equals(3))
            {
                tempTime = GameDataUtils._dashboardData[3].Duration;
                Earningbuff.Multi = (int) GameDataUtils._dashboardData[3].Multiple;
            }
            else if (GameDataUtils._AllBuffsList[2].mlevel.Equals(4))
            {
                tempTime = GameDataUtils._dashboardData[4].Duration;
                Earningbuff.Multi = (int) GameDataUtils._dashboardData[4].Multiple;
            }
            else
            {
                tempTime = GameDataUtils._dashboardData[4].Duration;
                Earningbuff.Multi = (int) GameDataUtils._dashboardData[4].Multiple;
            }

            Earningbuff.duration = tempTime+GameDataUtils._AllBuffsList[2].duration;
            if (GameDataUtils._AllBuffsList[2].mlevel > 7)
            {
                Earningbuff.mlevel = 7;
            }
            else
            {
                Earningbuff.mlevel = Earningbuff.mlevel+GameDataUtils._AllBuffsList[2].mlevel +1;
            }
            // The battery cooldown starts only when it is not already running.
            if (GameDataUtils._BatteryCD <= 0)//存在时间不加
            {
                GameDataUtils._BatteryCD = GameDataUtils.dashboardtotalTime;
            }
            LoopDiamondTimeText();
            GameDataUtils._AllBuffsList[2] = Earningbuff;
        }else if (Type.Equals("BoostX2"))
        {
            Earningbuff.Multi = 2;
            Earningbuff.isPermanent = true;
            // Permanent boosts stack onto slot 1. Example: BoostX2 followed by CashX4 leaves Multi
            // 6.
            DpachBuffState(1,Earningbuff);
        }else if (Type.Equals("BoostX3"))
        {
            Earningbuff.Multi = 3;
            Earningbuff.isPermanent = true;
            DpachBuffState(1,Earningbuff);
        }else if (Type.Equals("BoostX4"))
        {
            Earningbuff.Multi = 4;
            Earningbuff.isPermanent = true;
            DpachBuffState(1,Earningbuff);
        }else if (Type.Equals("CashX4"))
        {
            Earningbuff.Multi = 4;
            Earningbuff.isPermanent = true;
            DpachBuffState(1,Earningbuff);
        }else if (Type.Equals("CashX8"))
        {
            Earningbuff.Multi = 8;
            Earningbuff.isPermanent = true;
            DpachBuffState(1,Earningbuff);
        }else if (Type.Equals("CashX16"))
        {
            Earningbuff.Multi = 16;
            Earningbuff.isPermanent = true;
            DpachBuffState(1,Earningbuff);
        }else if (Type.Equals("CashX32"))
        {
            Earningbuff.Multi = 32;
            Earningbuff.isPermanent = true;
            DpachBuffState(1,Earningbuff);
        }
        
        
        if (Type.Equals("SpOutPut"))
        {
            // SP types take their duration from _randomContentSP; the multiplier is left at the
            // new buff's default.
            Earningbuff.duration = (long) GameDataUtils._randomContentSP.SpOutPutTime;
            GameDataUtils._AllBuffsList[3] = Earningbuff;
        }else if (Type.Equals("Lubricant"))
        {
            Earningbuff.duration = (long) GameDataUtils._randomContentSP.LubricantTime;
            GameDataUtils._AllBuffsList[3] = Earningbuff;
        }else if (Type.Equals("Firepower"))
        {
            Earningbuff.duration = (long) GameDataUtils._randomContentSP.FirepowerTime;
            GameDataUtils._AllBuffsList[3] = Earningbuff;
        }
        else if (Type.Equals("RareMetals"))
        {
            Earningbuff.duration = (long) GameDataUtils._randomContentSP.RareMetalsTime;
            GameDataUtils._AllBuffsList[3] = Earningbuff;
        }
        // Restarts every countdown loop so a newly filled slot starts ticking.
        LoopCheckBuffState();
        LoopCheckBuffState2();
        LoopCheckBuffState3();
        LoopCheckTruckBuffState();
    }
    
    //增量函数 DpachBuffState
    private void DpachBuffState(int buffindex,BaseBuff _Earningbuff)
    {
        // A Multi of 0 marks the slot as empty, so the new buff keeps its own multiplier instead
        // of adding.
        if (GameDataUtils._AllBuffsList[buffindex].Multi != 0)
        {
            _Earningbuff.Multi =
                _Earningbuff.Multi + GameDataUtils._AllBuffsList[buffindex].Multi;
        }
        GameDataUtils._AllBuffsList[buffindex] = _Earningbuff;
    }
    /// <summary>
    /// Slot 0 countdown: one second per tick. It resets the slot once the count reaches 0, and
    /// otherwise formats the remaining time and stores the copy back.
    /// </summary>
    private void LoopCheckBuffState()
    {
        BaseBuff tempBuff= GameDataUtils._AllBuffsList[0];
        tempBuff.duration--;
        if (tempBuff.duration <= 0)
        {
            GameDataUtils._AllBuffsList[0] = new BaseBuff();
            return;
        }

        var countDown = TimeSpan.FromSeconds(tempBuff.duration);
        buffDuration = countDown.Hours + ":" + countDown.Minutes + ":" + countDown.Seconds;
        GameDataUtils._AllBuffsList[0] = tempBuff;
        _mScheduler.Schedule(LoopCheckBuffState, 1f, "LoopCheckBuffState");
    }
    /// <summary>
    /// The same countdown for the truck multiplier in slot 5, shown in truckX4BuffDuration.
    /// </summary>
    private void LoopCheckTruckBuffState()
    {
        BaseBuff tempBuff= GameDataUtils._AllBuffsList[5];
        tempBuff.duration--;
        if (tempBuff.duration <= 0)
        {
            GameDataUtils._AllBuffsList[5] = new BaseBuff();
            return;
        }
        
        var countDown = TimeSpan.FromSeconds(tempBuff.duration);
        truckX4BuffDuration = countDown.Hours + ":" + countDown.Minutes + ":" + countDown.Seconds;
        GameDataUtils._AllBuffsList[5] = tempBuff;
        _mScheduler.Schedule(LoopCheckTruckBuffState, 1f, "LoopCheckTruckBuffState");
    }
    private void LoopCheckBuffState2()
    {
        BaseBuff tempBuff= GameDataUtils._AllBuffsList[2];
        tempBuff.duration--;
        // Slot 2 ends below 0 rather than at 0, so the last second shows "0:0:0" before the slot
        // is cleared. Hours include days. Example: 90000 s shows "25:0:0".
        if (tempBuff.duration < 0)
        {
            timeTextBuffADS = "00:00:00";
            GameDataUtils._AllBuffsList[2] = new BaseBuff();
            return;
        }

        var countDown = TimeSpan.FromSeconds(tempBuff.duration);
        timeTextBuffADS = (countDown.Days * 24 +countDown.Hours) + ":" + countDown.Minutes + ":" + countDown.Seconds;
        GameDataUtils._AllBuffsList[2] = tempBuff;
        _mScheduler.Schedule(LoopCheckBuffState2, 1f, "LoopCheckBuffState2");
    }

    private void LoopDiamondTimeText()
    {
        // Battery countdown. At 0 it resets the diamond position only when a diamond index is set.
        GameDataUtils._BatteryCD--;
        if (GameDataUtils._BatteryCD <= 0)
        {
            if (GameDataUtils._BatteryDiamondIndex > 0)
            {
                CEventMonitor<CEventObj>.DisPatchEvent("InitDiamondPosition", null);
            }
            return;
        }
        
        var countDown = TimeSpan.FromSeconds(GameDataUtils._BatteryCD);
        diamondTimeText = (countDown.Days * 24 +countDown.Hours) + ":" + countDown.Minutes + ":" + countDown.Seconds;
        _mScheduler.Schedule(LoopDiamondTimeText, 1f, "LoopDiamondTimeText");
    }
    
    private void LoopCheckBuffState3()
    {
        // RecoverRandomSPBuff runs before the slot is cleared, because it reads slot 3's StrID to
        // know what to undo. The display is raw seconds.
        BaseBuff tempBuff= GameDataUtils._AllBuffsList[3];
        tempBuff.duration--;
        if (tempBuff.duration <= 0)
        {
            RecoverRandomSPBuff();
            GameDataUtils._AllBuffsList[3] = new BaseBuff();
            return;
        }

        timeTextBuffSP = tempBuff.duration.ToString();
        GameDataUtils._AllBuffsList[3] = tempBuff;
        _mScheduler.Schedule(LoopCheckBuffState3, 1f, "LoopCheckBuffState3");
    }
    
 


    //调度buff进入--使用buff效果
    public void DispatchBuff()
    {
        // Re-applies the active slot-3 buff effects on top of the current machine values.
        ActualizeRandomSPBuff();
    }

    private void LoopGameGiftTime()
    {
        // Seconds since midnight. Example: noon gives 43200, so the value is about 0.5. The
        // remaining-time string counts down to 23:59:59 without padding.
        int  seconds = (DateTime.Now.Hour * 3600) + (DateTime.Now.Minute * 60) + DateTime.Now.Second;
        gameGiftTimeValue = 1f-seconds / 86399f;
        gameGiftTime = (23 - DateTime.Now.Hour) + ":" + (59 - DateTime.Now.Minute) + ":" + (59 - DateTime.Now.Second);
        // Year, month and day are joined without separators or padding, to detect a new day.
        string ID = "" + DateTime.Now.Year + "" + DateTime.Now.Month + "" + DateTime.Now.Day;

        // On a new day the gift rotates 0 → 1 → 2 → 0, starting at 0 when the stored date is
        // string.Empty. The claim flag is reset and the new gift's appearance is logged.
        if (!(GameDataUtils.giftDateTime == ID))
        {
            if (GameDataUtils.giftDateTime == string.Empty)
            {
                GameDataUtils.giftID = 0;
            }
            else
            {
                GameDataUtils.giftID++;
                GameDataUtils.giftID %= 3;
            }
            GameDataUtils.giftDateTime = ID;
            GameDataUtils.hasGoneGift = false;
            GameAnalyticsRecord("Appear");
            CEventMonitor<CEventObj>.DisPatchEvent("UpdateGiftItemInfo");
        }
        
        CEventMonitor<CEventObj>.DisPatchEvent("GameGiftState");
        _mScheduler.Schedule(LoopGameGiftTime, 1f, "LoopGameGiftTime");
    }

    /// <summary>
    /// Gives every unlocked ball rangeLevel price steps and promotion levels at no cost, then
    /// reprices its live balls. Locked items are skipped, and a rangeLevel of 0 changes no price.
    /// </summary>
    public void UpgradeCarRangeLevel(int rangeLevel)
    {
        for (int i = 0; i < GameDataUtils._ballOptionData.Count; i++)
        {
            OptionData tempOptionData = GameDataUtils._ballOptionData[i];
            var curP                  = GameDataUtils._currentBallDatas[i];
            if (!tempOptionData.isLock)
            {
                tempOptionData.IsUpgrades = true;
                tempOptionData.isLock = false;
                for (int j = 0; j < rangeLevel; j++)
                {
                    //订购的两个数据值
                    var newSellPrice = GameDataUtils.MultiplyBigInteger(curP.WorthBase,
                        new BigInteger((int) GameDataUtils._worldBallDatas[i].WorthFactor));
                    var newCostPrice = GameDataUtils.MultiplyBigInteger(curP.CostBase,
                        new BigInteger((int) GameDataUtils._worldBallDatas[i].CostFactor));
                    curP.WorthBase          = newSellPrice;
                    curP.CostBase           = newCostPrice;
                    tempOptionData._mlebelBtntext = newCostPrice;
                    tempOptionData._mlebelPrice   = newSellPrice;
                    tempOptionData._mPromotionLevel++;
                }

                GameDataUtils._ballOptionData[i]    = tempOptionData;
                GameDataUtils._currentBallDatas[i] = curP;
                UpBallSellPrice(_poolManager.CurrentBallsInWorld0, i, curP);
                UpBallSellPrice(_poolManager.CurrentBallsInWorld1, i, curP);
                UpBallSellPrice(_poolManager.CurrentBallsInWorld2, i, curP);
            }
        }

        UnLockProduction();
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateTextMoney", null);
    }

    /// <summary>
    /// Starts the 28800 s (eight-hour) truck countdown only when none is running. Each call raises
    /// mlevel by one, even during a running countdown.
    /// </summary>
    public void BeginTransportTruckAward()
    {
        if (GameDataUtils._AllBuffsList[4].duration <= 0)
        {
            GameDataUtils._AllBuffsList[4].duration = 28800;
        }
        GameDataUtils._AllBuffsList[4].mlevel = GameDataUtils._AllBuffsList[4].mlevel + 1;
        CEventMonitor<CEventObj>.DisPatchEvent("TheInfoOfTruck");
        LoopTruckPanel();
    }

    /// <summary>
    /// Unlike the other slots, the truck slot is kept when it ends, so mlevel survives and sets
    /// isGainTruck when above 0.
    /// </summary>
    private void LoopTruckPanel()
    {
        BaseBuff tempBuff= GameDataUtils._AllBuffsList[4];
        tempBuff.duration--;
        if (tempBuff.duration <= 0)
        {
            truckDuration = "00:00:00";
            GameDataUtils._AllBuffsList[4] = tempBuff;
            if (GameDataUtils._AllBuffsList[4].mlevel>0)
            {
               isGainTruck = true; 
            }
            CEventMonitor<CEventObj>.DisPatchEvent("TheInfoOfTruck");
            return;
        }
        
        var countDown = TimeSpan.FromSeconds(tempBuff.duration);
        truckDuration = countDown.Hours + ":" + countDown.Minutes + ":" + countDown.Seconds;
        GameDataUtils._AllBuffsList[4] = tempBuff;
        _mScheduler.Schedule(LoopTruckPanel, 1f, "LoopTruckPanel");
    }


    /// <summary>
    /// giftID picks the event name prefix. Values other than 0, 1 and 2 send nothing.
    /// </summary>
    public void GameAnalyticsRecord(string Str)
    {
        switch (GameDataUtils.giftID)
        {
            case 0:
                SDKSupervisorDemo.GADesignEvent("Gift600_"+Str);
                break;
            case 1:
                SDKSupervisorDemo.GADesignEvent("Gift300_"+Str);
                break;
            case 2:
                SDKSupervisorDemo.GADesignEvent("Gift1500_"+Str);
                break;
        }
    }
    
    /// <summary>
    /// Counts seconds outside guidance. Once the count reaches StartTime + StartTimeMult *
    /// appearTime and slot 3 is empty, an SP event is offered if a video ad is available. The
    /// threshold moves even when no ad is available. Example: StartTime 60 and mult 30 give
    /// thresholds 60, 90, 120.
    /// </summary>
    private void LoopRandomEventSPApper()
    {
        if (!GameDataUtils.IsinGuidance)
        {
            if (_currentEventSPApper >= GameDataUtils._randomContentSP.StartTime+GameDataUtils._randomContentSP.StartTimeMult*appearTime)
            {
                if (GameDataUtils._AllBuffsList[3].duration <= 0)
                {
                    if (SDKSupervisorDemo._ins.HasVideoADS)
                    {
                        CEventMonitor<CEventObj>.DisPatchEvent("AppearSpBUff");
                    }
                    appearTime++;
                }
            }
            _currentEventSPApper++;
        }
        _mScheduler.Schedule(LoopRandomEventSPApper, 1f, "LoopRandomEventSPApper");
    }
    
    #region 成就系统

    //检查所有成就是否完成

    public            void LoopCheckAchievementState()
    {
        // Rechecks achievements every 2 s.
        CheckAchievementState();
        _mScheduler.Schedule(LoopCheckAchievementState, 2f, "LoopCheckAchievementState");
    }

    /// <summary>
    /// Index i pairs _currentAchievementsDatas with _achievementsData, and the world entry is found
    /// by the option's StrID. isMAX is set when the level reaches the last reward index and is
    /// never cleared here. canGather is recomputed each pass, and the LifeTimeCash target is scaled
    /// by 1000.
    /// </summary>
    public void CheckAchievementState()
    {
        AchievemrntEventObj.iShow = false;
        for (int i = 0; i < GameDataUtils._currentAchievementsDatas.Count; i++)
        {
            var tempCur = GameDataUtils._currentAchievementsDatas[i];
            var option = GameDataUtils._achievementsData[i];
            WorldAchievementsData tempWorld =
                GameDataUtils._worldAchievementsDatas[option._StrID];
            if (tempCur._mLevel >= tempWorld.ReworldNum.Length-1)
            {
                option.isMAX = true;
            }

            option.canGather = false; //先全部变成没有达到标准--之后才检查数据
            switch (tempCur._StrID)
            {
                case "Curshed":
                    if (GameDataUtils._achievementBuriedPoint._CurshedNum >= tempCur._targetNum)
                    {
                        option.canGather = true;
                        AchievemrntEventObj.iShow = true;
                    }

                    break;
                case "TapAndBreak":
                    if (GameDataUtils._achievementBuriedPoint._TapAndBreak >= tempCur._targetNum)
                    {
                        option.canGather = true;
                        AchievemrntEventObj.iShow = true;
                    }

                    break;
                case "GatherIncome":
                    if (GameDataUtils._achievementBuriedPoint._GatherIncome >= tempCur._targetNum)
                    {
                        option.canGather = true;
                        AchievemrntEventObj.iShow = true;
                    }

                    break;
                case "LifeTimeCash":
                    if (GameDataUtils._achievementBuriedPoint._LifeTimeCash >= tempCur._targetNum * 1000)
                    {
                        option.canGather = true;
                        AchievemrntEventObj.iShow = true;
                    }

                    break;
                case "TimeInApp":
                    if (GameDataUtils._achievementBuriedPoint._TimeInApp >= tempCur._targetNum)
                    {
                        option.canGather = true;
                        AchievemrntEventObj.iShow = true;
                    }

                    break;
                case "BoostTime":
                    if (GameDataUtils._achievementBuriedPoint._BoostTime >= tempCur._targetNum)
                    {

                        option.canGather = true;
                        AchievemrntEventObj.iShow = true;
                    }

                    break;
            }

            GameDataUtils._achievementsData[i] = option;
        }
        CommonFlowEventMonitor._ins.DispatchDBEvent("ShowAchievementTips",AchievemrntEventObj);
    }

    #endregion
    
    //刷新用户等级 -- 回调中检查升级 --ok
    public void OnlevelUpState()
    {
        // Only one level is gained per call, even if the experience covers several. The max is
        // multiplied through MultiplyBigInteger by 1350, and the experience is zeroed rather than
        // carried over.
        if (GameDataUtils._currentExp < GameDataUtils._currentLevelMaxExp)
        {
            return;
        }
        //正常升级
        GameDataUtils._currentLevelMaxExp = GameDataUtils.MultiplyBigInteger(GameDataUtils._currentLevelMaxExp, 1350);
        GameDataUtils._currentLevel++;
        GameDataUtils._currentExp = 0;
        GameDataUtils.unitlength = GameDataUtils.getBigIntegerIndex(GameDataUtils._currentLevelMaxExp);

        
       
      GameController._instance.OpenUIGather(GameController._instance.CalculateIncomePerSecond() * 550,true);
    }
    
    #region

    //激活Buff状态入口
    private void ActualizeRandomSPBuff()
    {
        // Only acts while slot 3 has time left. SpOutPut sets only the spawn interval. Lubricant
        // holds the full-boost machine state. Firepower does both and sets the interval to 0.2
        // times the OutputEfficiency value, with 0.5 as the floor. RareMetals changes nothing
        // here.
        if (GameDataUtils._AllBuffsList[3].duration>0)
        {
            switch (GameDataUtils._AllBuffsList[3].StrID)
            {
                case "SpOutPut":
                    GameDataUtils.LoopCreateBallTime = GameDataUtils._randomContentSP.SpOutPutData;
                    break;
                case "Lubricant":
                    _mScheduler.UnSchedule("loopClickCount");
                    _mScheduler.UnSchedule("CountTimeToColdDown");
                    _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData + 0.3f;
                    // This matches AccelerateAction at ratio 1: a fixed 6.5 for press levels up to
                    // 4, and base * (1 + PressLimitMultiple) above that.
                    if (GameDataUtils._PartsOptionData[1]._mPromotionLevel <= 4)
                        _motionClip.Speed = 6.5f;
                    else
                        _motionClip.Speed = GameDataUtils._currentPartDatas[1]._mPartData +
                                            GameDataUtils._currentPartDatas[1]._mPartData  * 
                                            GameDataUtils._accelerate._PressLimitMultiple;
                    _dPlateing.Speed = 0.1f;
                    Time.timeScale = 2;
                    _dPlateing.CallSpeedChangeOnly();
                    _dPlateing.SetTeethAlpha(1f);
                    _motionClip.SetColorAlpha(1f);
                    _dPlateing.SetTeethYellow();
                    _motionClip.SetColorYellow();
                    break;
                case "Firepower":
                    _mScheduler.UnSchedule("loopClickCount");
                    _mScheduler.UnSchedule("CountTimeToColdDown");
                    GameDataUtils.LoopCreateBallTime = GameDataUtils._currentPartDatas[0]._mPartData * 0.2f;
                    // Example: a part value of 2.0 gives 0.4, which the floor raises to 0.5.
                    if (GameDataUtils.LoopCreateBallTime < 0.5f)
                    {
                        GameDataUtils.LoopCreateBallTime = 0.5f;
                    }

                    _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData + 0.3f;
                    if (GameDataUtils._PartsOptionData[1]._mPromotionLevel <= 4)
                        _motionClip.Speed = 6.5f;
                    else
                        _motionClip.Speed = GameDataUtils._currentPartDatas[1]._mPartData +
                                            GameDataUtils._currentPartDatas[1]._mPartData  * 
                                            GameDataUtils._accelerate._PressLimitMultiple;
                    _dPlateing.Speed = 0.1f;
                    Time.timeScale = 2;
                    _dPlateing.CallSpeedChangeOnly();
                    _dPlateing.SetTeethAlpha(1f);
                    _motionClip.SetColorAlpha(1f);
                    _dPlateing.SetTeethYellow();
                    _motionClip.SetColorYellow();
                    break;
            }
        }
        
      
    }

    /// <summary>
    /// Restores from the stored part data whatever the ending buff overrode. Lubricant leaves the
    /// spawn interval alone because it never changed it.
    /// </summary>
    private void RecoverRandomSPBuff()
    {
        switch (GameDataUtils._AllBuffsList[3].StrID)
        {
            case "SpOutPut":
                GameDataUtils.LoopCreateBallTime = GameDataUtils._currentPartDatas[0]._mPartData;
                break;
            case "Lubricant":
                _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData;
                _motionClip.Speed = GameDataUtils._currentPartDatas[1]._mPartData;
                _dPlateing.Speed = GameDataUtils._currentPartDatas[3]._mPartData;
                _dPlateing.CallSpeedChangeOnly();
                _dPlateing.SetTeethNormal();
                _motionClip.SetColorNormal();
                _dPlateing.SetTeethAlpha(0f);
                _motionClip.SetColorAlpha(0f);
                btnCount = 0f;
                Time.timeScale = 1;

                break;
            case "Firepower":
                GameDataUtils.LoopCreateBallTime = GameDataUtils._currentPartDatas[0]._mPartData;
                _dPlateing._DPlateingDivisionPoint = GameDataUtils.teenthClipPosData._mPartData;
                _motionClip.Speed = GameDataUtils._currentPartDatas[1]._mPartData;
                _dPlateing.Speed = GameDataUtils._currentPartDatas[3]._mPartData;
                _dPlateing.CallSpeedChangeOnly();
                _dPlateing.SetTeethNormal();
                _motionClip.SetColorNormal();
                _dPlateing.SetTeethAlpha(0f);
                _motionClip.SetColorAlpha(0f);
                btnCount = 0f;
                Time.timeScale = 1;

                break;
        }
    }

    /// <summary>
    /// Returns false while SpOutPut or Firepower has time left, and true otherwise. Callers skip
    /// the part write on false.
    /// </summary>
    public bool ForbiddenUpdateBuffInfo()
    {
        if (GameDataUtils._AllBuffsList[3].duration > 0)
        {
            if (GameDataUtils._AllBuffsList[3].StrID.Equals("SpOutPut")||GameDataUtils._AllBuffsList[3].StrID.Equals("Firepower"))
            {
                return false;
            }
        }
        return true;
    }
    #endregion

    #region 区域外随机buff

    /// <summary>
    /// Plays the alternate spawn animation while slot 3's StrID is SpOutPut or Firepower. The null
    /// check guards the Equals call for a cleared slot, and outPutIndex must be within
    /// outSpriteAnimator.
    /// </summary>
    private void PlayerRandomBuffAnimator(int outPutIndex)
    {
        if (_projectOutPosList.outSpriteAnimator.Length > 0)
        {
            if (GameDataUtils._AllBuffsList[3].StrID != null)
            {
                if (GameDataUtils._AllBuffsList[3].StrID.Equals("SpOutPut")||GameDataUtils._AllBuffsList[3].StrID.Equals("Firepower"))
                {
                    _projectOutPosList.outSpriteAnimator[outPutIndex].Play("outSprite001_1",0,0);
                }
                else
                {
                    _projectOutPosList.outSpriteAnimator[outPutIndex].Play("outSprite001",0,0);
                }
            }
            else
            {
                _projectOutPosList.outSpriteAnimator[outPutIndex].Play("outSprite001",0,0);
            }
        }
    }

    #endregion
}
