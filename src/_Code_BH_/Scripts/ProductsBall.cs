/*
 * Drives one pooled part: its physics, splitting and payout. initRig activates the part at a
 * position and sets _isRecycled after 0.1 s; that flag gates all per-frame logic, and ReinitRig
 * parks the part far away with physics off. While a part is active, FixedUpdate splits big parts
 * below the clip point into three Normal parts, and Normal parts into three Smaller ones, through
 * PoolManager. It also returns parts that fall below y −5 to the pool and pays out Smaller parts
 * that pass x 2.5. Update wraps parts horizontally and pushes Normal parts away from the edges,
 * and OnMouseUp lets a tap split a big part.
 */
using System;
using UnityEngine;
using CommonWorkFlow;
using UnityEngine.EventSystems;


/// <summary>
/// 零件信息
/// </summary>
public class ProductsBall : MonoBehaviour
{
    /// <summary>
    /// 零件类型
    /// </summary>
    public ProductsBallType _productsBallType;

    //是否被回收
    [SerializeField]
    bool _isRecycled;

    /// <summary>
    /// A Normal part splits at the plate's division point only while this is true; initRig clears
    /// it.
    /// </summary>
    public bool isHasTrigger;

    Rigidbody2D _rig;

    Collider2D _collider2D;

    SpriteRenderer _msprite;

    //位置缓存
    Vector3 TempVec;

    //地图全局Root
    MapRoot _mapRoot;

    Transform clipTrans;

    //零件当前数据
    CurrentBallData _mCurrentBallData;

    //BUFF特效
    Transform Effects;

    /// <summary>
    /// Set by the random buff, or passed down to Smaller parts; it triples the payout multiplier
    /// once and is then cleared.
    /// </summary>
    [SerializeField]
    bool isRareMetals = false;    //稀金属特效



    //零件标识ID
    [HideInInspector]
    public int _mIndexID;

    #region 公共参数


    /// <summary>
    /// Latch that limits the edge push in Update to once per 5 s per part.
    /// </summary>
    bool AddFoce;
    #endregion

    /// <summary>
    /// Overlap radius for the layer 14 check on big parts.
    /// </summary>
    public float radio = 0.28f;

    /// <summary>
    /// Only a default; initRig overwrites it with the clip point's position.
    /// </summary>
    Vector3 ClipPos = Vector3.up * 4.17f;

    
    public bool IsRecycled
    {
        get
        {
            return _isRecycled;
        }
        set
        {
            _isRecycled = value;
        }
    }

    public Rigidbody2D Rig
    {
        get
        {
            return _rig;
        }

        set
        {
            _rig = value;
        }
    }

    public CurrentBallData MCurrentBallData
    {
        get
        {
            return _mCurrentBallData;
        }

    }

    private void Awake()
    {
        Rig = GetComponent<Rigidbody2D>();

        _collider2D = transform.Find("Collider").GetComponent<Collider2D>();

        _msprite = transform.Find("Sprite").GetComponent<SpriteRenderer>();

        // Only Normal and Smaller parts look up Buff04; for big parts Effects stays null, and
        // ReinitRig checks for that.
        if (_productsBallType==ProductsBallType.Normal || _productsBallType == ProductsBallType.Smaller)
        {
            Effects = transform.Find("Buff04");
        }
    }

    /// <summary>
    /// 固定更新
    /// </summary>
    private void FixedUpdate()
    {
        if (_isRecycled)
        {
            // The first active part outside guidance, while the flag is still false, sets the flag
            // and calls RandomInFirst.
            if (!GameDataUtils.isMonryCome && !GameDataUtils.IsinGuidance)
            {
                GameDataUtils.isMonryCome = true;
                _mapRoot.RandomInFirst();
            }

            // Above y 10 all further checks in this step are skipped; below y −5 the part goes
            // back to the pool.
            if (transform.position.y >= 10f) return;

            if (transform.position.y <= -5f)
            {
                isBallFallOut();
                return;
            }

            if (_productsBallType == ProductsBallType.Bingger)
            {
                //圆锯触发Trigger 碰撞向下为负值  距离机体触发点 小于0 的值
                if (transform.position.y <= _mapRoot.GetMotionClipPos().y)
                {
                    // The mask 1<<14 checks only layer 14. IslegalCollider ignores this part's own
                    // collider, so any other hit splits the part.
                    Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, radio, (1 << 14));

                    if (IslegalCollider(colliders))
                    {
                        OnDivision();

                        //销毁零件
                        ReinitRig();

                        //零件被切碎数量
                        GameDataUtils._achievementBuriedPoint._CurshedNum++;
                    }

                    //粉碎区块保护线，临时解决卡顿问题
                    if (transform.position.y <= 2.8f)
                    {
                        // Any big part below y 2.8 splits, whatever the overlap result. If the
                        // overlap check already split it, ReinitRig has moved it to y 1000, so the
                        // same part cannot split twice in one step.
                        OnDivision();

                        //销毁零件
                        ReinitRig();

                        //零件被切碎数量
                        GameDataUtils._achievementBuriedPoint._CurshedNum++;
                    }
                }
            }

            if (_productsBallType == ProductsBallType.Normal)
            {
                // The split height comes from the plate object and applies only to parts flagged
                // by isHasTrigger; the −1.1 check below splits any Normal part.
                if (transform.position.y <= GameController._instance._mapRoot.DPlateing._DPlateingDivisionPoint && isHasTrigger)
                {
                    //破壳分裂效果放大
                    OnDivision();

                    ReinitRig();
                }

                //底盘破壳分裂
                if (transform.position.y <= -1.1f)
                {
                    OnDivision();

                    ReinitRig();
                }
            }

            //零件移动或回收
            if (MoveOrRecycleBalls())
            {
                // True only for Smaller parts past x 2.5; they are pooled and paid out.
                OnSmallBallCollect();
            }
        }
    }

    /// <summary>
    /// 每帧更新
    /// </summary>
    private void Update()
    {
        //运送带循环
        if (_isRecycled)
        {
            //超出区域落点左边位置平移
            if (transform.position.x <= -3f)
            {
                // When x leaves [−3, 3] it moves one unit back per frame, e.g. x −3.2 becomes
                // −2.2.
                transform.position += Vector3.right;
            }
            //超出区域右边位置平移
            else if (transform.position.x >= 3f)
            {
                transform.position += -Vector3.right;
            }

            //半成品边界缺陷处理
            if (_productsBallType == ProductsBallType.Normal)
            {
                // Normal parts above the clip point with |x| ≥ 2.6 get a 1000-unit push toward the
                // centre. The latch is set even when no push is needed and is cleared after 5 s.
                if (transform.position.y > _mapRoot.GetMotionClipPos().y)
                {
                    if (AddFoce)
                        return;

                    AddFoce = true;

                    float addFocePow = 1000;

                    //落点在左边 施加向右的力
                    if (transform.position.x <= -2.6f)
                    {
                        _rig.AddForce(Vector3.right * addFocePow);
                    }
                    //落点在右边 施加向左的力
                    else if (transform.position.x >= 2.6f)
                    {
                        _rig.AddForce(-Vector3.right * addFocePow);
                    }

                    GameController._instance.mLogicScheduler.Schedule(() =>
                    {
                        AddFoce = false;
                    }, 5f);
                }
            }
        }
    }

    /// <summary>
    /// 获得零件Bufftype
    /// </summary>
    public void SetDataAndSpriteSm(CurrentBallData _data, bool isMetals = false)
    {
        // Used for Smaller pieces split from a Normal part; Normal parts keep their sprite here.
        // With isMetals the sprite is hidden and Buff04 is shown, which carries the triple payout
        // down to the piece.
        _mCurrentBallData = _data;
        _mIndexID = _data._indexID;

        if (_productsBallType == ProductsBallType.Bingger)
        {
            _msprite.sprite = _data._mspriteBig;
        }
        else if (_productsBallType == ProductsBallType.Normal)
        {

        }
        else if (_productsBallType == ProductsBallType.Smaller)
        {
            _msprite.sprite = _data._mspriteSmall;

            if (isMetals)
            {
                isRareMetals = isMetals;

                _msprite.sprite = null;

                Effects.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 获得零件贴图
    /// </summary>
    /// <param name="_data">当前零件数据</param>
    /// <param name="detalIndex">零件拆分三个时候的图片序号</param>
    public void SetDataAndSprite(CurrentBallData _data,int detalIndex=0)
    {
        _mCurrentBallData = _data;
        _mIndexID = _data._indexID;
        if (_productsBallType==ProductsBallType.Bingger)
        {
            _msprite.sprite = _data._mspriteBig;
        }
        else if (_productsBallType == ProductsBallType.Normal)
        {
            // detalIndex 0–2 picks one of the three pieces; any other value leaves the previous
            // sprite in place.
            if (detalIndex.Equals(0))
            {
                _msprite.sprite = _data._msprite0;
            }
            else if (detalIndex.Equals(1))
            {
                _msprite.sprite = _data._msprite1;
            }
            else if (detalIndex.Equals(2))
            {
                _msprite.sprite = _data._msprite2;
            }

            ActualizeRandomSPBuff();
        }
        else if (_productsBallType == ProductsBallType.Smaller)
        {
            _msprite.sprite = _data._mspriteSmall;
        }
    }


    /// <summary>
    /// 概率生成稀金属
    /// </summary>
    void ActualizeRandomSPBuff()
    {
        // Applies only while buff slot 3 is RareMetals with time left; a roll of 0.4 or less gives
        // about a 40% chance.
        if (GameDataUtils._AllBuffsList[3].duration>0 && GameDataUtils._AllBuffsList[3].StrID.Equals("RareMetals"))
        {
            float pow = UnityEngine.Random.Range(0.0f, 1.0f);

            if (pow<=0.4f)
            {
                _msprite.sprite = null;

                Effects.gameObject.SetActive(true);

                isRareMetals = true;
            }
        }
    }

    public void SetGravityScale()
    {
        Rig.gravityScale = GameDataUtils.GravityFoce;

        if (_productsBallType == ProductsBallType.Normal)
        {
            CircleCollider2D c2d = _collider2D as CircleCollider2D;

            c2d.radius = GameDataUtils.normalBallRadio;
        }
    }

    public void initRig(Vector3 pos)
    {

        // MapRoot is cached on the part's first activation.
        if (_mapRoot == null)
        {
            _mapRoot = GameController._instance._mapRoot;
        }

        // ClipPos follows the current clip point each time the part is reused.
        clipTrans = _mapRoot.MotionClip.ClipPoint;

        ClipPos = clipTrans.position;

        Rig.gravityScale = GameDataUtils.GravityFoce;


        if (_productsBallType == ProductsBallType.Normal)
        {
            CircleCollider2D c2d = _collider2D as CircleCollider2D;

            c2d.radius = GameDataUtils.normalBallRadio;
        }

        isHasTrigger = false;

        isRareMetals = false;

        transform.position = pos;

        Rig.isKinematic = false;

        _collider2D.enabled = true;

        // None of the FixedUpdate or Update checks apply during the first 0.1 s after placement.
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            _isRecycled = true;
        }, 0.1f);
    }

    public void ReinitRig()
    {

        if (Effects != null && Effects.gameObject.activeSelf)
        {
            Effects.gameObject.SetActive(false);
        }

        _collider2D.enabled = false;

        Rig.isKinematic = true;

        _isRecycled = false;

        _rig.velocity = Vector3.zero;

        _rig.angularVelocity = 0;

        transform.localRotation = Quaternion.identity;

        // Parks the part at (1000, 1000, 1000), above the y 10 cutoff, with its collider off and
        // physics kinematic.
        transform.position = Vector3.one * 1000;
    }



    //非法碰撞判断
    bool IslegalCollider(Collider2D[] colliders)
    {
        // Returns true at the first collider that is not this part's own; an empty array returns
        // false.
        for (int i = 0; i < colliders.Length; i++)
        {
            if (!colliders[i].Equals(_collider2D))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 上菜清理小零件逻辑
    /// </summary>
    void OnSmallBallCollect()
    {
        //零件丢进对象池
        PoolManager._ins.EnQueueProductToPool(_productsBallType, this);

        // Payout is WorthBase × the sum of all buff Multi values; a sum of 0 counts as 1, and rare
        // metal triples it. Example: base 10 with multis 2 and 1 and rare metal gives 10×9 = 90.
        BigInteger ballWorth = _mCurrentBallData.WorthBase;

        int Multi = 0;

        for (int i = 0; i < GameDataUtils._AllBuffsList.Length; i++)
        {
            Multi += GameDataUtils._AllBuffsList[i].Multi;
        }

        //临时处理Debug测试异常问题
        if (Multi.Equals(0))
        {
            Multi = 1;
        }

        if (isRareMetals)
        {
            Multi = Multi*3;

            isRareMetals = false;
        }

        ballWorth = ballWorth * Multi;

        GameController._instance.AddCurrentExpUnit(ballWorth);

        GameDataUtils._collectMoney += ballWorth;
    }


    /// <summary>
    /// Runs when the part falls below y −5: it is returned to its pool and parked.
    /// </summary>
    void isBallFallOut()
    {
        _isRecycled = false;

        //零件丢进对象池
        PoolManager._ins.EnQueueProductToPool(_productsBallType, this);

        ReinitRig();
    }


    /// <summary>
    /// 分裂出新的零件
    /// </summary>
    void OnDivision()
    {
        // Cleared first so that no more per-frame logic runs for this part while its pieces are
        // taken from the pool.
        _isRecycled = false;

        TempVec = transform.position;

        // A big part yields three Normal pieces with sprite indices 0, 1 and 2; a Normal part
        // yields three Smaller pieces that inherit isRareMetals. Each piece gets its own random
        // offset from DequeueProductForPool.
        if (_productsBallType == ProductsBallType.Bingger)
        {
            //分裂出小零件
            ProductsBall subBall1 = PoolManager._ins.DequeueProductForPool(ProductsBallType.Normal, TempVec);

            subBall1.SetDataAndSprite(_mCurrentBallData, 0);

            //分裂出小零件
            ProductsBall subBall2 = PoolManager._ins.DequeueProductForPool(ProductsBallType.Normal, TempVec);

            subBall2.SetDataAndSprite(_mCurrentBallData, 1);

            //分裂出小零件
            ProductsBall subBall3 = PoolManager._ins.DequeueProductForPool(ProductsBallType.Normal, TempVec);

            subBall3.SetDataAndSprite(_mCurrentBallData, 2);

        }
        else if (_productsBallType == ProductsBallType.Normal)
        {
            //分裂出小零件
            ProductsBall subBall1 = PoolManager._ins.DequeueProductForPool(ProductsBallType.Smaller, TempVec);

            subBall1.SetDataAndSpriteSm(_mCurrentBallData, isRareMetals);

            //分裂出小零件
            ProductsBall subBall2 = PoolManager._ins.DequeueProductForPool(ProductsBallType.Smaller, TempVec);

            subBall2.SetDataAndSpriteSm(_mCurrentBallData, isRareMetals);

            //分裂出小零件
            ProductsBall subBall3 = PoolManager._ins.DequeueProductForPool(ProductsBallType.Smaller, TempVec);

            subBall3.SetDataAndSpriteSm(_mCurrentBallData, isRareMetals);
        }

        //零件丢进对象池
        PoolManager._ins.EnQueueProductToPool(_productsBallType, this);
    }

    /// <summary>
    /// 新手引导 零件点击
    /// </summary>
    private void OnMouseUp()
    {
        // Taps only act on big parts. During guidance they work only once guidanceBallClick allows
        // it; otherwise a touch must be active and the selected UI object must be named
        // DropContent.
        if (_productsBallType == ProductsBallType.Bingger)
        {
            if (GameDataUtils.IsinGuidance)
            {
                if (_mapRoot.guidanceBallClick == false)
                {
                    return;
                }

                _mapRoot.OnClickProBallInGuidance();

                SDKSupervisorDemo.GADesignEvent("Guide_HitTheCar");

                //破壳分裂效果放大
                OnDivision();

                //销毁沉积零件
                ReinitRig();

                #region 特效表现

                Camera.main.GetComponent<ShakeCamera>().shake(1);

                #endregion


                //基础数据统计 -工具成功破解次数
                GameDataUtils._achievementBuriedPoint._TapAndBreak++;
            }
            else if (Input.touchCount > 0 && EventSystem.current.currentSelectedGameObject != null 
                && EventSystem.current.currentSelectedGameObject.name.Equals("DropContent"))
            {

                //破壳分裂效果放大
                OnDivision();

                //销毁沉积零件
                ReinitRig();

                #region 特效表现

                Camera.main.GetComponent<ShakeCamera>().shake(1);

                #endregion

                //基础数据统计 -工具成功破解次数
                GameDataUtils._achievementBuriedPoint._TapAndBreak++;
            }
        }
    }

    /// <summary>
    /// 运送带移动小零件
    /// </summary>
    bool MoveOrRecycleBalls()
    {
        //两侧临界回收点到达下限数值 直接回收
        //到达玩家点击山 直接丢进对象池
        if (_productsBallType == ProductsBallType.Smaller)
        {
            // Smaller parts below GarbageCollectPoint and at x 2.5 or less are carried right at
            // GarbageCollectSpeed with their spin cleared. Once x passes 2.5 the method returns
            // true so the part is paid out.
            if (transform.position.y <= _mapRoot.GarbageCollectPoint)
            {
                if (transform.position.x <= 2.5f)
                {
                    _rig.velocity = Vector2.right * _mapRoot.GarbageCollectSpeed;
                    _rig.angularVelocity = 0;
                    return false;
                }
            }

            if (transform.position.x > 2.5f)
            {
                return true;
            }
        }
        return false;
    }
}
