using UnityEngine;

//垃圾回收点: marks the conveyor (GarbageCollect); ProductsBall does the carrying and paying.
public class BallsCollector : MonoBehaviour
{
}
