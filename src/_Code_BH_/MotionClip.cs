/*
 * Moves two mirrored clip planes in and out horizontally on an endless loop. Awake finds the
 * planes, their glow sprites and ClipPoint, and Start begins LoopMotionClip. Each LoopMotionClip
 * call steps a phase value and maps it through _curves to an x between the min and max widths. It
 * then places the planes at +x and −x and schedules itself again on the game's logic scheduler.
 * SetTranObj rescales the planes and recomputes the width range from Size; the color setters tint
 * both glow sprites together.
 */
using UnityEngine;
using CommonWorkFlow.SoundManager;

[SerializeField]
public class MotionClip : MonoBehaviour
{
    /// <summary>
    /// 移动曲线
    /// </summary>
    public AnimationCurve _curves;

    /// <summary>
    /// In LoopMotionClip, ClipPlaneTran is placed at the negative x and ClipPlaneTran1 at the
    /// positive x.
    /// </summary>
    Transform ClipPlaneTran;
    Transform ClipPlaneTran1;
    /// <summary>
    /// Phase along _curves: it climbs while isClose is false and falls while it is true, by
    /// 0.01×Speed per call.
    /// </summary>
    float indexFrame;

    public float Size = 1f;

    public float Speed = 2f;

    bool isClose = false;

    [HideInInspector]
    public Transform ClipPoint;     //距离参考位置

    /// <summary>
    /// The curve maps to x between these two widths; SetTranObj overwrites both from Size.
    /// </summary>
    public float mMaxWidthClipSize = 4.6f;

    public float mMinWidthClipSize = 2.6f;

    Vector3 tempVec = Vector3.zero;

    public float Kvalue = 2.33f;

    SpriteRenderer GlowSprite0;
    SpriteRenderer GlowSprite1;

    void Awake()
    {
        ClipPlaneTran = transform.Find("ClipPlane");
        ClipPlaneTran1 = transform.Find("ClipPlane (1)");

        GlowSprite0 = ClipPlaneTran.transform.Find("Sprite/GlowSprite").GetComponent<SpriteRenderer>();
        GlowSprite1 = ClipPlaneTran1.transform.Find("Sprite/GlowSprite").GetComponent<SpriteRenderer>();

        //左右Clip 统一位置高度
        tempVec.y = ClipPlaneTran.position.y;
        // Height and depth are set once and shared by both planes; LoopMotionClip only changes x.
        tempVec.z = ClipPlaneTran.position.z;

        ClipPoint = transform.Find("ClipPlane/ClipPoint");
    }

    public void SetColorAlpha(float  _apl)
    {
        GlowSprite0.color = new Color(1f, 1f, 1f, _apl);
        GlowSprite1.color = new Color(1f, 1f, 1f, _apl);
    }

    public void SetColorNormal()
    {
        GlowSprite0.color = Color.white;
        GlowSprite1.color = Color.white;
    }

    public void SetColorYellow()
    {
        GlowSprite0.color = HexColor.HexToColor("FFDD00FF");
        GlowSprite1.color = HexColor.HexToColor("FFDD00FF");
    }

    void Start()
    {
        LoopMotionClip();
    }


    public void OnEditorBtnClick()
    {
        SetTranObj(ClipPlaneTran, false);
        SetTranObj(ClipPlaneTran1, true);
    }

    public void SetingMotionClip()
    {
        SetTranObj(ClipPlaneTran, false);
        SetTranObj(ClipPlaneTran1, true);
    }

    void SetTranObj(Transform tran, bool isRight)
    {
        Vector3 vecPos = Vector3.right * (4.6f * Size / 1f);

        // isRight true puts the plane at negative local x with negated scale, mirroring it.
        tran.localPosition = isRight ? -vecPos : vecPos;

        Vector3 vecScale = Vector3.one * Size;

        tran.localScale = isRight ? -vecScale : vecScale;


        // For Size 1 the range is 4.6 to 2.6; for Size 2 it is 6.93 to 4.93.
        mMaxWidthClipSize = 4.6f + (Size - 1f) * Kvalue;

        // The range width stays 2. The next line raises the shared height by (Size−1)×0.5 above
        // ClipPlaneTran after its local height is reset to 0, e.g. +0.5 for Size 2.
        mMinWidthClipSize = mMaxWidthClipSize - 2f;

        //clip 上部碰撞体补充（上下插值）
        tempVec.y = ClipPlaneTran.position.y + (Size - 1f) * 0.5f;
    }

    public void LoopMotionClip()
    {
        //如果工厂状态切换到CrushBlock
        if (GameController._instance._mapRoot.MfactoryFlowState == MapRoot.FactoryFlowState.CrushBlock)
        {
            // Returns without rescheduling, so the motion stops until LoopMotionClip is called
            // again.
            GameController._instance._mapRoot.ReStartGameLoop();
            return;
        }

        if (!isClose)
        {
            // The phase is checked before it is stepped, so it overshoots by one step: at Speed 2
            // it goes 0.98 → 1.00, then flips and still reaches 1.02.
            if (indexFrame >= 1f)
            {
                isClose = true;
                // Speed bands pick the sound variant, e.g. Speed 2 plays MotionPush1.
                if (Speed < 1.2f)
                {
                    MSoundManager.PlaySound("MotionPush0", 0.35f);
                }
                else if (Speed >= 1.2f && Speed < 2.25f)
                {
                    MSoundManager.PlaySound("MotionPush1", 0.35f);
                }
                else if (Speed >= 2.25f && Speed < 5.4f)
                {
                    MSoundManager.PlaySound("MotionPush2", 0.35f);
                }
                else if (Speed >= 5.4f)
                {
                    MSoundManager.PlaySound("MotionPush3", 0.35f);
                }
            }
            indexFrame += 0.01f * Speed;
        }
        else
        {
            if (indexFrame <= 0f)
            {
                isClose = false;

                if (Speed < 1.2f)
                {
                    MSoundManager.PlaySound("MotionBack0", 0.35f);
                }
                else if (Speed >= 1.2f && Speed < 2.25f)
                {
                    MSoundManager.PlaySound("MotionBack1", 0.35f);
                }
                else if (Speed >= 2.25f && Speed < 5.4f)
                {
                    MSoundManager.PlaySound("MotionBack2", 0.35f);
                }
                else if (Speed >= 5.4f)
                {
                    MSoundManager.PlaySound("MotionBack3", 0.35f);
                }


            }
            indexFrame -= 0.01f * Speed;
        }

        float totalSize = mMaxWidthClipSize - mMinWidthClipSize;

        // With the range 4.6/2.6, a curve value of 0.5 gives x = 3.6.
        tempVec.x = _curves.Evaluate(indexFrame) * totalSize + mMinWidthClipSize;

        ClipPlaneTran1.position = tempVec;

        tempVec.x = -tempVec.x;

        ClipPlaneTran.position = tempVec;

        // Runs every 0.01 s, so at Speed 2 a half cycle from 0 to 1 takes about 50 calls.
        GameController._instance.mLogicScheduler.Schedule(LoopMotionClip, 0.01f, "LoopMotionClip");
    }
}
