/*
 * Holds inspector-assigned arrays of spawn transforms and part Animators; it has no logic of its
 * own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using CommonWorkFlow.SoundManager;
using CommonWorkFlow;

public class ProjectOutPosList : MonoBehaviour
{
    //零件生成位置
    public Transform[] OutPutPos;       //浮空创建坐标数组


    public Animator[] outSpriteAnimator;    //对应零件Aniamtor
}
