/*
 * Keeps the screen from sleeping until a deadline, then hands the sleep timeout back to the system
 * setting. The deadline and flag are static, so the static methods work from anywhere. The switch
 * itself happens only in Update of an active ScreenDimmer instance.
 */
using UnityEngine;


public class ScreenDimmer : MonoBehaviour
{
   public bool autoStart;
   public float startDelay = 180f;

   static bool _waitForSwitching = false;
   static float _switchingTime = 0f;


   public static void EnableDimmingAfter(float delay = 180f)
   {
      if (Screen.sleepTimeout != SleepTimeout.NeverSleep)
      {
         Screen.sleepTimeout = SleepTimeout.NeverSleep;
      }

      // Each call restarts the countdown from the current time.
      _switchingTime = Time.time + delay;
      _waitForSwitching = true;
   }


   /// <summary>
   /// Cancels any pending switch, leaving the screen awake with no deadline.
   /// </summary>
   public static void DisableDimming()
   {
      if (Screen.sleepTimeout != SleepTimeout.NeverSleep)
      {
         Screen.sleepTimeout = SleepTimeout.NeverSleep;
      }
      _waitForSwitching = false;
   }


   void Awake()
   {
      if (autoStart)
      {
         EnableDimmingAfter(startDelay);
      }
   }


   void Update()
   {
      if (_waitForSwitching && Time.time > _switchingTime)
      {
         Screen.sleepTimeout = SleepTimeout.SystemSetting;
         _waitForSwitching = false;
      }
   }
}
