/*
 * Normal part subclass that only adds a setter for isHasTrigger.
 */
using UnityEngine;
using CommonWorkFlow;

/// <summary>
/// 半成品零件信息
/// </summary>
public class NorProductsBall : ProductsBall
{
    public void SetisHasTrigger(bool ishas)
    {
        isHasTrigger = ishas;
    }
}
