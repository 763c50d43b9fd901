/*
 * A single shared registry mapping each EventCtrlType to a multicast Action: AddListener chains
 * handlers, PopListener removes one, and DispatchEvent invokes all handlers of that type in the
 * order added.
 */
using System.Collections.Generic;
using System;

public class EventCtrl
{
    #region method

    //绑定事件方法
    public void AddListener(EventCtrlType _type, Action _fun)
    {
        //如果事件中心包括该类型action，那么添加方法。
        if (eventLib.ContainsKey(_type))
        {
            // Delegate += appends, so a handler added twice runs twice; a key whose handlers were
            // all popped holds null, and += on null starts a new chain.
            eventLib[_type] += _fun;
        }
        else
        {
            //否则给该类型action 创建第一个方法。
            eventLib[_type] = _fun;
        }
    }

    //移除事件方法
    public void PopListener(EventCtrlType _type, Action _fun)
    {
        //检查该方法类型是否存在
        if (eventLib.ContainsKey(_type))
        {
            //存在该类型action
            eventLib[_type] -= _fun;
        }
    }

    //触发事件
    public void DispatchEvent(EventCtrlType _type)
    {
        //检查该方法类型是否存在
        if (eventLib.ContainsKey(_type))
        {
            //存在该类型action,则执行。
            eventLib[_type]?.Invoke();
        }
    }
    #endregion

    #region  field

    //存储事件集合
    private Dictionary<EventCtrlType, Action> eventLib = new Dictionary<EventCtrlType, Action>();
    #endregion

    #region instance
    private EventCtrl()
    { }

    /// <summary>
    /// The private constructor makes this the only instance.
    /// </summary>
    public static readonly EventCtrl Instance = new EventCtrl();
    #endregion
}
