using UnityEngine;

/// <summary>
/// 垃圾回收点: marks the conveyor (GarbageCollect); ProductsBall does the carrying and paying.
/// </summary>
public class BallsCollector : MonoBehaviour
{
}
