/*
 * Runs named delay and repeat callbacks from one persistent GameObject that is polled each frame.
 * The Add*Timer methods register a Timer under a unique key, and Update checks every timer against
 * Time.realtimeSinceStartup. Removal is deferred: DestroyTimer only queues a key, and Update
 * removes queued keys after its run loop. The object destroys itself once no timers remain, and
 * the Instance getter builds a fresh one on the next access. It also measures time spent in the
 * background and passes it to save and mission data on resume.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Threading;
using XPlugin;
using System;
using System.Linq;

public class TimerManager : MonoBehaviour
{
    public delegate void TimerManagerHandler();

    public delegate void TimerManagerHandlerWithArgs(params object[] args);

    static TimerManager mInstance;

    /// <summary>
    /// Holds one callback, either the plain or the argument-taking handler depending on the
    /// constructor used; the mode decides whether it fires once or repeatedly.
    /// </summary>
    class Timer
    {
        string mName;
        TimerMode mMode;
        /// <summary>
        /// Real time at registration or at the last repeat firing, so Time.timeScale does not
        /// affect timers.
        /// </summary>
        float mStartTime;
        float mDuration;
        TimerManagerHandler mTimerEvent;
        TimerManagerHandlerWithArgs mTimerEventWithArgs;
        object[] mArgs;

        /// <summary>
        /// 延迟定时器
        /// </summary>
        public Timer(string name, TimerMode mode, float startTime, float duration, TimerManagerHandler handler)
        {
            mName = name;
            mMode = mode;
            mStartTime = startTime;
            mDuration = duration;
            mTimerEvent = handler;
        }

        /// <summary>
        /// 延迟定时器
        /// </summary>
        public Timer(string name, TimerMode mode, float startTime, float duration, TimerManagerHandlerWithArgs handler, params object[] args)
        {
            mName = name;
            mMode = mode;
            mStartTime = startTime;
            mDuration = duration;
            mTimerEventWithArgs = handler;
            mArgs = args;
        }

        public void RunTimerEvent()
        {
            if (mMode == TimerMode.Delay)
            {
                // Fires on the first frame where elapsed time reaches the duration; a duration of
                // 0 fires on the next Update.
                if (Time.realtimeSinceStartup - mStartTime >= mDuration)
                {
                    try
                    {
                        if (mTimerEvent != null)
                        {
                            mTimerEvent();
                        }

                        if (mTimerEventWithArgs != null)
                        {
                            mTimerEventWithArgs(mArgs);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Removal is queued both here and after the try, but DestroyTimer skips
                        // keys already queued, so the key is listed once; an exception ends the
                        // timer just as success does.
                        TimerManager.Instance.DestroyTimer(mName);

                        Debuger.LogError(LOGID.Old, "Time event catch" + ex.ToString());
                    }

                    // Only queued, so the timer stays in the dictionary until the end of the
                    // current Update.
                    TimerManager.Instance.DestroyTimer(mName);
                }
            }
            else
            {
                //如果满足条件  执行事件
                if (Time.realtimeSinceStartup - mStartTime >= mDuration)
                {
                    try
                    {
                        if (mTimerEvent != null)
                        {
                            mTimerEvent();
                        }
                        
                        if (mTimerEventWithArgs != null)
                        {
                            mTimerEventWithArgs(mArgs);
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception in a repeat timer queues its removal, so it stops after
                        // this firing.
                        TimerManager.Instance.DestroyTimer(mName);
                        Debuger.LogError(LOGID.Old, "Time event with arguements catch" + ex.ToString());
                    }

                    // The next interval starts from this frame, not from the due time, so lateness
                    // adds up: with duration 1 and a frame at 1.02 s, the next firing comes at
                    // 2.02 s or later.
                    mStartTime = Time.realtimeSinceStartup;
                }
            }
        }
    }

    Dictionary<string, Timer> mTimersDictionary = new Dictionary<string, Timer>();
    /// <summary>
    /// Keys queued by DestroyTimer and drained at the end of Update.
    /// </summary>
    List<string> mKeysOfTimerToBeDestroyed = new List<string>();

    public static TimerManager Instance
    {
        get
        {
            // Searches for the object by name on every access and adopts a TimerManager on any
            // object named "TimerManager"; otherwise it creates one that is kept across scene
            // loads.
            var timerManagerObject = GameObject.Find("TimerManager");
            if (timerManagerObject != null)
            {
                mInstance = timerManagerObject.GetComponent<TimerManager>();
            }

            if (mInstance == null)
            {
                GameObject gameObject = new GameObject();
                gameObject.name = "TimerManager";
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localScale = Vector3.one;
                gameObject.AddComponent<TimerManager>();
                DontDestroyOnLoad(gameObject);
                mInstance = gameObject.GetComponent<TimerManager>();
            }


            return mInstance;
        }
    }

    private long mLeaveTime = 0;
    private long mReturnTime = 0;

    void Update()
    {
        if (mTimersDictionary.Count > 0)
        {
            // Iterates a snapshot, so handlers may add or destroy timers mid-loop; timers added
            // here first run on the next frame.
            foreach (var timer in mTimersDictionary.ToList())
            {
                if (timer.Value == null)
                {
                    continue;
                }

                timer.Value.RunTimerEvent();
            }
        }
        else
        {
            // With no timers left the manager destroys itself; OnDestroy clears the static
            // reference, and the next Instance access builds a new object.
            Destroy(gameObject);
        }

        // Removal runs after the loop, so a timer destroyed before this frame's Update still fires
        // this frame if it is due.
        if (mKeysOfTimerToBeDestroyed.Count > 0)
        {
            for (int i = 0; i < mKeysOfTimerToBeDestroyed.Count; ++i)
            {
                if (mTimersDictionary.ContainsKey(mKeysOfTimerToBeDestroyed[i]) == false)
                {
                    continue;
                }

                mTimersDictionary.Remove(mKeysOfTimerToBeDestroyed[i]);
            }

            mKeysOfTimerToBeDestroyed.Clear();
        }
    }

    void OnDestroy()
    {
        if (mInstance != null)
        {
            mTimersDictionary.Clear();
            mKeysOfTimerToBeDestroyed.Clear();
        }

        mInstance = null;
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Pausing stores a Unix timestamp, and resuming passes the difference to item saves
            // and missions: a pause at 1000 and a resume at 1090 give 90, in the timestamp's
            // units. This method only runs while this object exists.
            mLeaveTime = PublicMethods.singleton.DataTimeToUnixTimeStamp();
        }
        else
        {
            mReturnTime = PublicMethods.singleton.DataTimeToUnixTimeStamp();
            // A zero leave time means no pause was recorded, so nothing is reported; both stamps
            // are reset after each resume.
            if (mLeaveTime > 0)
            {
                uint tempTimingTime = (uint)(mReturnTime - mLeaveTime);
                SaveDataManager.singleton.itemsSave.ReturnFromPause(tempTimingTime);
                MissionsDataManager.singleton.ReturnFromPause(tempTimingTime);
            }
            mLeaveTime = 0;
            mReturnTime = 0;

            XPluginAPI.instance.SuperSdkEnterMainMenu();
        }
    }

    private enum TimerMode
    {
        Delay,
        Repeat
    }

    /// <summary>
    /// Rejects an empty key, a negative duration, or a key already present, including one queued
    /// for removal but not yet removed; returns true only when the timer was added.
    /// </summary>
    public bool AddDelayTimer(string key, float duration, TimerManagerHandler handler)
    {
        if (string.IsNullOrEmpty(key))
        {
            return false;
        }

        if (duration < 0)
        {
            return false;
        }

        Timer timer = new Timer(key, TimerMode.Delay, Time.realtimeSinceStartup, duration, handler);

        if (!mTimersDictionary.ContainsKey(key))
        {
            mTimersDictionary.Add(key, timer);
            return true;
        }
        else
        {
            Debuger.Log(LOGID.Old, string.Format("The key {0} has existed!", key));
            return false;
        }
    }

    /// <summary>
    /// Same checks as the plain overload; args are handed to the handler each time it fires.
    /// </summary>
    public bool AddDelayTimer(string key, float duration, TimerManagerHandlerWithArgs handler, params object[] args)
    {
        if (string.IsNullOrEmpty(key))
        {
            return false;
        }

        if (duration < 0)
        {
            return false;
        }

        Timer timer = new Timer(key, TimerMode.Delay, Time.realtimeSinceStartup, duration, handler, args);

        if (!mTimersDictionary.ContainsKey(key))
        {
            mTimersDictionary.Add(key, timer);
            return true;
        }
        else
        {
            Debuger.Log(LOGID.Old, string.Format("The key {0} has existed!", key));
            return false;
        }
    }

    /// <summary>
    /// Same checks as the delay overloads; after each firing the interval restarts from that frame.
    /// </summary>
    public bool AddRepeatTimer(string key, float duration, TimerManagerHandler handler)
    {
        if (string.IsNullOrEmpty(key))
        {
            return false;
        }

        if (duration < 0)
        {
            return false;
        }

        Timer timer = new Timer(key, TimerMode.Repeat, Time.realtimeSinceStartup, duration, handler);

        if (!mTimersDictionary.ContainsKey(key))
        {
            mTimersDictionary.Add(key, timer);
            return true;
        }
        else
        {
            Debuger.Log(LOGID.Old, string.Format("The key {0} has existed!", key));
            return false;
        }
    }

    public bool AddRepeatTimer(string key, float duration, TimerManagerHandlerWithArgs handler, params object[] args)
    {
        if (string.IsNullOrEmpty(key))
        {
            return false;
        }

        if (duration < 0)
        {
            return false;
        }

        Timer timer = new Timer(key, TimerMode.Repeat, Time.realtimeSinceStartup, duration, handler, args);

        if (!mTimersDictionary.ContainsKey(key))
        {
            mTimersDictionary.Add(key, timer);
            return true;
        }
        else
        {
            Debuger.Log(LOGID.Old, string.Format("The key {0} has existed!", key));
            return false;
        }
    }

    public bool HasTimer(string key)
    {
        return mTimersDictionary.ContainsKey(key);
    }

    /// <summary>
    /// Same test as HasTimer, so a key queued for removal still counts until the end of the next
    /// Update.
    /// </summary>
    public bool IsTimerRunning(string key)
    {
        return mTimersDictionary.ContainsKey(key);
    }

    /// <summary>
    /// Unknown keys are ignored; a known key is queued at most once and removed at the end of the
    /// next Update.
    /// </summary>
    public void DestroyTimer(string key)
    {
        if (mTimersDictionary.ContainsKey(key) == false)
        {
            return;
        }

        if (mKeysOfTimerToBeDestroyed.Contains(key) == false)
        {
            mKeysOfTimerToBeDestroyed.Add(key);
        }
    }

    public void DestroyTimerWithPrefix(string prefix)
    {
        if (mTimersDictionary.Count <= 0)
        {
            return;
        }

        // Copies the keys first so the loop reads a fixed list; matching timers are only queued
        // here, not removed.
        string[] timerKeys = mTimersDictionary.Keys.ToArray();

        for (int i = timerKeys.Length - 1; i >= 0; --i)
        {
            if (!timerKeys[i].StartsWith(prefix))
            {
                continue;
            }

            DestroyTimer(timerKeys[i]);
        }
    }
}
