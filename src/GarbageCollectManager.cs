/*
 * Forces a full garbage collection every frameFreq frames, e.g. frames 30, 60 and 90.
 */
using UnityEngine;

public class GarbageCollectManager : MonoBehaviour
{
  public int frameFreq = 30;
  
  void Update()
  {
    if (Time.frameCount % frameFreq == 0)
    {
      System.GC.Collect();
    }
  }
}
