/*
 * Bridges Android ad playback results into Unity through a Java interface proxy, running a stored
 * one-shot action when the result code is 0.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 广告播放回调类，Android需要这样写。
/// </summary>
public class AdCallback : AndroidJavaProxy
{
    public UnityAction cb;
    public AdCallback(string javaInterface) : base(javaInterface)
    {

    }
    public AdCallback() : base("com.dorrotec.adlibrary.AdCallback")
    {

    }
    public void AddFunction(UnityAction fun)
    {
        cb = fun;
    }
    public void onComplete(int ret)
    {
        Debug.Log("--c#-》output:" + ret);
        // The action is cleared after it runs, so a repeated 0 does nothing; code 4 shows a toast
        // instead.
        if (ret == 0 && cb != null)
        {
            cb();
            cb = null;
            return;
        }
        else if (ret == 4)
        {
            GameTempDate.ShowToast("暂无广告");
        }
        Debug.Log("onComplete:" + ret);
    }
}
