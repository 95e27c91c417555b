/*
 * Gives a clock made of a start date plus real seconds since launch, and runs delayed callbacks
 * either from a list counted down in GameUpdate or through a coroutine.
 */
using System;
using System.Reflection;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class TimeManager {
    public static DateTime StartDateTime;
    public static double GameStartTime;

    public class EventInfo {
        public float time;
        public VoidCall call;
        public EventInfo(float time,VoidCall call) {
            this.time = time;
            this.call = call;
        }
    }
    static List<EventInfo> mEventList = new List<EventInfo>();
    /// <summary>
    /// 通过初始时间加上启动后经过的秒数计算出当前的时间
    /// </summary>
    public static DateTime Now
    {
        // If StartDateTime is never set, this counts from DateTime's minimum value.
        get { return StartDateTime.AddSeconds(Time.realtimeSinceStartup); }
    }

    public static long GameCurTime
    {
        get
        {
            // A tick is 100 nanoseconds, so dividing by ten million gives whole seconds,
            // truncated.
            return Now.Ticks / 10000000;
        }
    }

    public static void GameUpdate() {
       for(int i = mEventList.Count-1;i >= 0;i--) {
            // Example: a 0.05-second delay at 0.02 seconds per frame drops to 0.03, then 0.01, and
            // fires on the third frame; a delay of zero or less fires on the first call.
            if(mEventList[i].time > Time.deltaTime) {
                mEventList[i].time -= Time.deltaTime;
            } else {
                mEventList[i].call();
                mEventList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 延迟time秒钟后执行这个回调
    /// </summary>
    public static void DelayExecute(float time,VoidCall call) {
        mEventList.Add(new EventInfo(time, call));
    }
    public static void DelayExecute(MonoBehaviour mono, float time, VoidCall call)
    {
        // The coroutine belongs to the given MonoBehaviour, so it stops if that behaviour is
        // destroyed before the wait ends.
        mono.StartCoroutine(__DelayExecute(mono, time, call));
    }
    static IEnumerator __DelayExecute(MonoBehaviour mono,float time, VoidCall call)
    {
        yield return new WaitForSeconds(time);
        call();
    }
}
