using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Action = System.Action;

/// <summary>
/// Runs queued actions in Update. Awake records the main thread id, so one instance must exist
/// before other threads queue work.
/// </summary>
public class TimeDriver:MonoBehaviour
{
    static object luckObj = new object();
    public static TimeDriver instance = null;
    List<Action> _laterCallList = new List<Action>();
    static List<Action> _mainThreadCallList = new List<Action>();

    private void Awake()
    {
        mainThreadID = Thread.CurrentThread.ManagedThreadId;

        DontDestroyOnLoad(this.gameObject);
        instance = this;
    }

    void Update()
    {
        if (_laterCallList.Count > 0)
        {
            // An action that throws is logged, and the rest still run before the list is cleared.
            _laterCallList.ForEach(action =>
            {
                try
                {
                    if (action != null) action();
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e);
                }
            });
            _laterCallList.Clear();
        }

        // The lock is held while the actions run, so addMainThread calls from other threads wait
        // for the batch. An action that throws is logged, and the rest of that batch still run.
        lock (luckObj)
        {
            try
            {
                _mainThreadCallList.ForEach(action =>
                {
                    try
                    {
                        if (action != null) action();
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogError(e);
                    }
                });
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e);
            }
            finally
            {
                _mainThreadCallList.Clear();
            }
        }
    }

    /// <summary>
    /// Main thread only, and not from inside a queued action, since that list is being iterated.
    /// </summary>
    public void callLater(Action callback)
    {
        _laterCallList.Add(callback);
    }

    static int mainThreadID = 0;
    public static void addMainThread(Action callback)
    {
        // On the main thread the callback runs at once rather than next frame.
        if (Thread.CurrentThread.ManagedThreadId == TimeDriver.mainThreadID)
        {
            if (callback!=null) callback();
        }
        else
        {
            lock (luckObj)
            {
                _mainThreadCallList.Add(callback);
            }
        }
    }
}
