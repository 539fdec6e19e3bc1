/*
 * Keeps reusable pools of parts in three sizes and two kinds of break effect. Each pool is a
 * DispatchQueue: idle instances wait in a queue, handed-out ones are tracked in an in-world list,
 * and returned ones are queued again and marked for removal. Awake sets the static instance and
 * creates the containers. InitPool must run after Awake to load the prefabs and prefill every
 * pool. Dequeue calls take an instance from the queue, or instantiate one when the queue is empty,
 * then place it with initRig. Enqueue calls reset the object, and LateUpdate removes returned
 * items from the in-world lists.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace CommonWorkFlow
{
    /// <summary>
    /// All three containers stay null until InitDispatchQueue runs.
    /// </summary>
    public class DispatchQueue<T>
    {
        //队列
        public Queue<T> _tempOverallEntitys;

        //世界中的实体
        public List<T> _currentEntitysInWorld;

        //临时移除容器
        public List<T> _tempRemoveAble;


        //初始化队列
        public void InitDispatchQueue()
        {
            // Must be called before any pool access; PoolManager does this for all five pools in
            // Awake.
            _tempOverallEntitys = new Queue<T>();

            _currentEntitysInWorld = new List<T>();

            _tempRemoveAble = new List<T>();
        }
    }

    public class PoolManager : MonoBehaviour
    {
        //对象池
        public static PoolManager _ins;




        /// <summary>
        /// 零件分发队列
        /// </summary>
        //===========================================================================
        DispatchQueue<ProductsBall> _mProductBallQueue0 = new DispatchQueue<ProductsBall>();

        /// <summary>
        /// Exposes the in-world list of big parts. The setter replaces the list object itself, so
        /// later Dequeue and LateUpdate calls use the new list.
        /// </summary>
        public List<ProductsBall> CurrentBallsInWorld0
        {
            get
            {
                return _mProductBallQueue0._currentEntitysInWorld;
            }
            set
            {
                _mProductBallQueue0._currentEntitysInWorld = value;
            }
        }


        //===========================================================================
        DispatchQueue<ProductsBall> _mProductBallQueue1 = new DispatchQueue<ProductsBall>();

        /// <summary>
        /// Same as above, for Normal parts.
        /// </summary>
        public List<ProductsBall> CurrentBallsInWorld1
        {
            get
            {
                return _mProductBallQueue1._currentEntitysInWorld;
            }
            set
            {
                _mProductBallQueue1._currentEntitysInWorld = value;
            }
        }

        
        //===========================================================================
        DispatchQueue<ProductsBall> _mProductBallQueue2 = new DispatchQueue<ProductsBall>();

        /// <summary>
        /// Same as above, for Smaller parts.
        /// </summary>
        public List<ProductsBall> CurrentBallsInWorld2
        {
            get
            {
                return _mProductBallQueue2._currentEntitysInWorld;
            }
            set
            {
                _mProductBallQueue2._currentEntitysInWorld = value;
            }
        }

        //===========================================================================
        DispatchQueue<DivisionEffect> _mDivisionEffect0 = new DispatchQueue<DivisionEffect>();
        /// <summary>
        /// Effect pools are chosen by type index: 0 uses the powder prefab and 1 the spark prefab,
        /// as loaded in CreateEffectsInPool.
        /// </summary>
        DispatchQueue<DivisionEffect> _mDivisionEffect1 = new DispatchQueue<DivisionEffect>();


        //容器
        Transform _worldBallList;


        //gameobject
        GameObject goBig;
        /// <summary>
        /// The prefabs are kept after prefilling so more instances can be made when a queue runs
        /// dry.
        /// </summary>
        GameObject goNor;
        GameObject goSmall;

        GameObject goEffect0;
        GameObject goEffect1;

        /// <summary>
        /// Scratch random offsets reused by DequeueProductForPool.
        /// </summary>
        float posX;

        float posy;

        private void Awake()
        {
            // The most recently awakened instance wins; ProductsBall reaches the pool only through
            // this static.
            _ins = this;

            // The containers must exist before InitPool fills them.
            _mProductBallQueue0.InitDispatchQueue();
            _mProductBallQueue1.InitDispatchQueue();
            _mProductBallQueue2.InitDispatchQueue();

            _mDivisionEffect0.InitDispatchQueue();
            _mDivisionEffect1.InitDispatchQueue();
        }


        public void InitPool()
        {
            // Parts are created first: CreateBallinPool sets _worldBallList, which effect
            // instances also use as their parent, so swapping these calls would parent the effects
            // to null.
            CreateBallinPool();
            CreateEffectsInPool();
        }

        /// <summary>
        /// 创建对象池中 破壳动效
        /// </summary>
        void CreateEffectsInPool()
        {
            goEffect0 = Resources.Load<GameObject>("Prefabs/DynamicEffects/effects_powder");
            goEffect1 = Resources.Load<GameObject>("Prefabs/DynamicEffects/effects_spark");

            // Prefills 100 powder effects and 200 spark effects.
            CreateEffectsForPool(100, goEffect0, _mDivisionEffect0._tempOverallEntitys);

            CreateEffectsForPool(200, goEffect1, _mDivisionEffect1._tempOverallEntitys);
        }

        void CreateEffectsForPool(int Num, GameObject obj, Queue<DivisionEffect> queue)
        {
            for (int i = 0; i < Num; i++)
            {
                DivisionEffect project = InstanceEffect(obj);

                queue.Enqueue(project);
            }
        }

        //实例化 破壳动效 
        DivisionEffect InstanceEffect(GameObject obj)
        {
            // New instances are parented under this object and reset with ReinitRig right away, so
            // they start idle.
            GameObject go = Instantiate(obj);

            go.transform.SetParent(_worldBallList);

            DivisionEffect effectObj = go.GetComponent<DivisionEffect>();

            effectObj.ReinitRig();

            return effectObj;
        }

        /// <summary>
        /// 从对象池获得一个动效粒子
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public DivisionEffect DequeueEffectForPool(int type, Vector3 pos)
        {
            // Type 0 or 1 selects the pool. An empty queue instantiates a new instance, so the
            // pool grows instead of running out. The instance is listed as in-world before initRig
            // places it at pos.
            DivisionEffect project = null;

            if (type.Equals(0))
            {
                if (_mDivisionEffect0._tempOverallEntitys.Count > 0)
                {
                    project = _mDivisionEffect0._tempOverallEntitys.Dequeue();
                }
                else
                {
                    project = InstanceEffect(goEffect0);
                }

                _mDivisionEffect0._currentEntitysInWorld.Add(project);
            }
            else if (type.Equals(1))
            {
                if (_mDivisionEffect1._tempOverallEntitys.Count > 0)
                {
                    project = _mDivisionEffect1._tempOverallEntitys.Dequeue();
                }
                else
                {
                    project = InstanceEffect(goEffect1);
                }

                _mDivisionEffect1._currentEntitysInWorld.Add(project);
            }

            project.initRig(pos);

            return project;
        }


        /// <summary>
        /// 销毁动效实例
        /// </summary>
        /// <param name="type"></param>
        /// <param name="effect"></param>
        public void EnqueueEffectInPool(int type, DivisionEffect effect)
        {
            // The effect is reset, queued for reuse and marked for removal. The in-world list
            // keeps it until LateUpdate, so lists read in the same frame still include it.
            effect.ReinitRig();

            if (type.Equals(0))
            {
                _mDivisionEffect0._tempOverallEntitys.Enqueue(effect);
                _mDivisionEffect0._tempRemoveAble.Add(effect);
            }
            else if (type.Equals(1))
            {
                _mDivisionEffect1._tempOverallEntitys.Enqueue(effect);
                _mDivisionEffect1._tempRemoveAble.Add(effect);
            }
        }



        /// <summary>
        /// 创建对象池中 零件
        /// </summary>
        void CreateBallinPool()
        {
            goBig = Resources.Load<GameObject>("Prefabs/SawPlate/BigProject");
            goNor = Resources.Load<GameObject>("Prefabs/SawPlate/NormalProject");
            goSmall = Resources.Load<GameObject>("Prefabs/SawPlate/SmallProject");
            
            // The pool container is this transform; it is set before the prefills and reused when
            // effects are created.
            _worldBallList = transform;

            //创建大零件对象池
            CreateBallForPool(100, goBig, _mProductBallQueue0._tempOverallEntitys);

            //创建普通零件对象池
            CreateBallForPool(100, goNor, _mProductBallQueue1._tempOverallEntitys);

            //创建小零件对象池
            CreateBallForPool(100, goSmall, _mProductBallQueue2._tempOverallEntitys);
        }


        //创建 零件
        void CreateBallForPool(int Num, GameObject obj, Queue<ProductsBall> queue)
        {
            for (int i = 0; i < Num; i++)
            {
                ProductsBall project = InstanceBallInType(obj);

                queue.Enqueue(project);
            }
        }


        //实例化零件
        ProductsBall InstanceBallInType(GameObject obj)
        {
            GameObject go = Instantiate(obj);

            go.transform.SetParent(_worldBallList);

            ProductsBall productsBall = go.GetComponent<ProductsBall>();

            productsBall.ReinitRig();

            return productsBall;
        }



        /// <summary>
        /// 获得零件
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public ProductsBall DequeueProductForPool(ProductsBallType type, Vector3 pos, bool isRandom = true)
        {
            // DequeueInProducts chooses the pool; this method adds jitter of ±0.2 on x and y for
            // Smaller parts and ±0.4 otherwise. For example, pos (1, 3) could become (1.3, 2.9)
            // for a Normal part. With isRandom false, pos is used exactly.
            ProductsBall project = DequeueInProducts(type);

            if (isRandom)
            {
                if (type == ProductsBallType.Smaller)
                {
                    posX = UnityEngine.Random.Range(-0.2f, 0.2f);

                    posy = UnityEngine.Random.Range(-0.2f, 0.2f);
                }
                else
                {
                    posX = UnityEngine.Random.Range(-0.4f, 0.4f);

                    posy = UnityEngine.Random.Range(-0.4f, 0.4f);
                }

                pos.x += posX;
                pos.y += posy;
            }

            // initRig places the part and makes it active (_isRecycled) after 0.1 s.
            project.initRig(pos);

            return project;
        }

        /// <summary>
        /// 丢进对象池
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ball"></param>
        public void EnQueueProductToPool(ProductsBallType type, ProductsBall ball)
        {
            // The type picks the queue: Bingger uses pool 0, Normal pool 1 and Smaller pool 2. The
            // part is also added to the removal list, so LateUpdate takes it out of the in-world
            // list.
            ball.ReinitRig();
            switch (type)
            {
                case ProductsBallType.Bingger:
                    {
                        _mProductBallQueue0._tempOverallEntitys.Enqueue(ball);
                        _mProductBallQueue0._tempRemoveAble.Add(ball);
                        break;
                    }
                case ProductsBallType.Normal:
                    {
                        _mProductBallQueue1._tempOverallEntitys.Enqueue(ball);
                        _mProductBallQueue1._tempRemoveAble.Add(ball);
                        break;
                    }

                case ProductsBallType.Smaller:
                    {
                        _mProductBallQueue2._tempOverallEntitys.Enqueue(ball);
                        _mProductBallQueue2._tempRemoveAble.Add(ball);
                        break;
                    }
            }
        }


        /// <summary>
        /// 容器中获得零件
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        ProductsBall DequeueInProducts(ProductsBallType type)
        {
            // Each case takes a part from its queue, or instantiates one from the matching prefab,
            // then records it as in-world. The returned part still sits at its reset position
            // until initRig moves it.
            ProductsBall project = null;
            switch (type)
            {
                case ProductsBallType.Bingger:
                    {
                        if (_mProductBallQueue0._tempOverallEntitys.Count > 0)
                        {
                            project = _mProductBallQueue0._tempOverallEntitys.Dequeue();
                        }
                        else
                        {
                            project = InstanceBallInType(goBig);
                        }

                        _mProductBallQueue0._currentEntitysInWorld.Add(project);
                        break;
                    }

                case ProductsBallType.Normal:
                    {
                        if (_mProductBallQueue1._tempOverallEntitys.Count > 0)
                        {
                            project = _mProductBallQueue1._tempOverallEntitys.Dequeue();
                        }
                        else
                        {
                            project = InstanceBallInType(goNor);
                        }

                        _mProductBallQueue1._currentEntitysInWorld.Add(project);
                        break;
                    }

                case ProductsBallType.Smaller:
                    {
                        if (_mProductBallQueue2._tempOverallEntitys.Count > 0)
                        {
                            project = _mProductBallQueue2._tempOverallEntitys.Dequeue();
                        }
                        else
                        {
                            project = InstanceBallInType(goSmall);
                        }

                        _mProductBallQueue2._currentEntitysInWorld.Add(project);

                        break;
                    }
            }

            return project;
        }


        /// <summary>
        /// 每帧 清理废弃资产容器
        /// </summary>
        void LateUpdate()
        {
            // LateUpdate runs after FixedUpdate and Update, so parts returned during those calls
            // leave the in-world lists by the end of the frame.
            CleanQueue(_mProductBallQueue0);
            CleanQueue(_mProductBallQueue1);
            CleanQueue(_mProductBallQueue2);
            CleanQueue(_mDivisionEffect0);
            CleanQueue(_mDivisionEffect1);
        }


        void CleanQueue(DispatchQueue<ProductsBall> queue)
        {
            // Remove takes out the first equal entry, if one exists; an item missing from the
            // in-world list is skipped without error.
            for (int i = 0; i < queue._tempRemoveAble.Count; i++)
            {
                queue._currentEntitysInWorld.Remove(queue._tempRemoveAble[i]);
            }

            queue._tempRemoveAble.Clear();
        }


        /// <summary>
        /// Same cleanup for the effect pools; a separate overload is needed because their element
        /// type differs.
        /// </summary>
        void CleanQueue(DispatchQueue<DivisionEffect> queue)
        {
            for (int i = 0; i < queue._tempRemoveAble.Count; i++)
            {
                queue._currentEntitysInWorld.Remove(queue._tempRemoveAble[i]);
            }

            queue._tempRemoveAble.Clear();
        }

    }
}
