/*
 * Drives a rewarded-video ad through a load-then-show cycle around the ByteDance Union SDK. init
 * reports success at once and starts a background load. onShow either plays a cached ad right away
 * or asks for a load that plays when it finishes. cacheAd, onLoadOver and _onShow share the
 * isLoading, isLoaded and isLoadFinishPlay flags, which stop duplicate loads and decide whether a
 * finished load should play. After playback, onPlayOver hands the result to the caller inside
 * TimeDriver.addMainThread and starts caching the next ad.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Result passed to the callbacks. A default-constructed value has code 0, which equals OK, so new
/// ResultData() counts as success.
/// </summary>
public struct ResultData
{
    public static int OK = 0;

    public int code;
    public string message;
};

public class GroMoreAD
{
    //打印控制
    public static bool isShowLog = true;
    /// <summary>
    /// Fetched lazily on first use by getRewardVideoTTVideoOption and reused afterwards.
    /// </summary>
    AndroidJavaObject mAdManager;

    //播放完成回调
    private Action _showFunc;
    //播放结果回调
    private Action<ResultData> _overFunc;


    private bool isLoading; //是否正在加载中
    public bool isLoaded;  //是否已经加载完成
    private bool isLoadFinishPlay;//加载完成后是否立即播放（true则自动播放）


    public void init(Action<ResultData> over)
    {
        if (isShowLog)
        {
            Debug.Log("[GroMoreAD.init] 开始初始化");
        }
        ResultData result = new ResultData();
        result.code = ResultData.OK;
        over(result);

        //初始化后视频开始缓冲
        cacheAd(false);
    }

    public void onShow(Action showActon,Action<ResultData> overFunc)
    {
        Debug.Log($"[GROMORE] 开始播放");
        _showFunc = showActon;
        _overFunc = overFunc;
        if (isLoaded)
        {
            _onShow();
        }
        else
        {
            cacheAd(true);
        }
    }

    /// <summary>
    /// 缓冲广告
    /// </summary>
    /// <param name="isFinishPlay">缓冲完成后是否立即播放(true则自动播放)</param>
    private void cacheAd(bool isFinishPlay)
    {
        // A later call overwrites this flag. If onShow arrives while the load from init is still
        // running, no new load starts, but the pending load now plays when it completes.
        isLoadFinishPlay = isFinishPlay;
        try
        {
            if (isLoaded)
            {
                Debug.Log($"[GROMORE] cacheAD 加载中，直接完成 Thread:{System.Threading.Thread.CurrentThread.ManagedThreadId}");
                // An already cached ad completes at once with a default (code 0) result, so
                // onLoadOver marks it loaded and plays it if isLoadFinishPlay asks for that.
                onLoadOver(new ResultData());
                return;
            }
            if (!isLoading)
            {
                isLoading = true;
                Debug.Log($"[GroMore] cacheAD 开始缓冲 Thread:{System.Threading.Thread.CurrentThread.ManagedThreadId}");
                loadRewardVideo();
            }
            else
            {
                Debug.Log($"[GroMore] cacheAD 已经在缓冲中，无需在此调用缓冲 Thread:{System.Threading.Thread.CurrentThread.ManagedThreadId}");
            }
        }
        catch (Exception ex)
        {
            ResultData result = new ResultData();
            result.code = -1;
            result.message = "缓冲出现异常";
            Debug.LogError(ex);
            onLoadOver(result);
        }
    }

    public void onSoundUpdate()
    {
    }

    public void dispose()
    {
     
    }

    /// <summary>
    /// 缓冲好后调用，立即播放广告
    /// </summary>
    private void _onShow()
    {
        // Cleared before showing, so the next onShow starts a fresh load instead of reusing the
        // consumed ad.
        isLoaded = false;
        Debug.Log($"[GROMORE] 加载完直接播放 Thread:{System.Threading.Thread.CurrentThread.ManagedThreadId}");
        try
        {
            Dictionary<string, object> extra = new Dictionary<string, object>();
            //增加场景化信息
            extra.Add(ByteDance.Union.ABUConstantHelper.ABUShowExtroInfoKeySceneType, ByteDance.Union.ABURitSceneType.ABURitSceneType_game_finish_rewards);

            ByteDance.Union.ABURewardVideoAd.ShowRewardVideoAdWithRitScene(new RewardAdInteractionListener(this), extra);
            Debug.Log($"[GROMORE] 广告播放接口调用完成 Thread:{System.Threading.Thread.CurrentThread.ManagedThreadId}");

            if (_showFunc != null)
            {
                // The show action is deferred through TimeDriver.callLater rather than invoked
                // inline.
                TimeDriver.instance.callLater(_showFunc);
            }
        }
        catch (Exception ex)
        {
            Debug.Log($"[GROMORE] _onShow 异常 Thread:{System.Threading.Thread.CurrentThread.ManagedThreadId}");
            onPlayOver(new ResultData { code = -1, message = "播放出现异常" });
            Debug.LogError(ex);
        }

    }

    /// <summary>
    /// 缓冲结果回调
    /// </summary>
    /// <param name="result"></param>
    public void onLoadOver(ResultData result)
    {
        Debug.Log($"[GROMORE] 加载完成结果：{LitJson.JsonMapper.ToJson(result)} Thread:{System.Threading.Thread.CurrentThread.ManagedThreadId}");

        isLoading = false;
        // A failure goes straight to the pending play callback, which is then dropped. A success
        // marks the ad as cached.
        if (result.code != ResultData.OK)
        {
            //直接回调初始化调用的接口
            try
            {
                _overFunc?.Invoke(result);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
            _overFunc = null;
            isLoaded = false;
        }
        else
        {
            Debug.Log($"[GROMORE] onLoadOver 标记加载完成 Thread:{System.Threading.Thread.CurrentThread.ManagedThreadId}");
            isLoaded = true;
            if (isLoadFinishPlay)
            {
                //如果需要立即播放，则显示广告
                _onShow();
            }
        }
        // Reset on both paths, so a later background load does not autoplay unless onShow asks
        // again.
        isLoadFinishPlay = false;
    }

    /// <summary>
    /// 播放完成回调
    /// </summary>
    /// <param name="result"></param>
    public void onPlayOver(ResultData result)
    {
        Debug.Log($"[GROMORE] 播放结果1：{LitJson.JsonMapper.ToJson(result)} Thread:{System.Threading.Thread.CurrentThread.ManagedThreadId}");
        // The caller's callback and the next cacheAd both run inside TimeDriver.addMainThread
        // rather than on the calling thread.
        TimeDriver.addMainThread(() =>
        {
            try
            {
                _overFunc.Invoke(result);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
            _overFunc = null;
            //播放完成后，重新加载一次广告
            cacheAd(false);
        });
    }

    /// <summary>
    /// 加载广告
    /// </summary>
    private  void loadRewardVideo()
    {
        Debug.Log($"[GROMORE] 开始加载 Thread:{System.Threading.Thread.CurrentThread.ManagedThreadId}");

        string codeId = "";
        // The code id depends on the game channel; a channel not listed keeps the initial value.
        if (StartSceneCtr.GAME_CHANNEL == EnumGameChannel.official)
        {
            codeId = "YOUR_OFFICIAL_CODE_ID";
        }
        else if (StartSceneCtr.GAME_CHANNEL == EnumGameChannel.taptap)
        {
            codeId = "YOUR_TAPTAP_CODE_ID";
        }
        else if (StartSceneCtr.GAME_CHANNEL == EnumGameChannel.hykb)
        {
            codeId = "YOUR_HYKB_CODE_ID";
        }
        ByteDance.Union.ABURewardVideoAd.LoadRewardVideoAd(
            new ByteDance.Union.ABUAdUnit.Builder()
            .SetCodeId(codeId)
            .SetImageAcceptedSize(1920, 1080)    // 期望view图片宽高大小
            .SetRewardName("金币")               //激励视频奖励名称
            .SetRewardAmount(3)                  // 激励视频奖励数量
            .SetUserID("user123")                // 激励视频奖励服务器回调的userId
            .SetMediaExtra("media_extra")        // 激励视频奖励服务器回调的额外参数
            .SetExpressIfCan(false)              // true relative false feed
            .SetTTVideoOption(getRewardVideoTTVideoOption())
            .Build(),
            new RewardVideoAdListener(this)
            );
    }

    private AndroidJavaObject getRewardVideoTTVideoOption()
    {
        if (mAdManager == null)
        {
            mAdManager = ByteDance.Union.ABUAdSDK.GetAdManager();
        }
        // Asks the Java ad manager for the reward video option, passing true, and returns that
        // Java object to the load builder.
        return mAdManager.Call<AndroidJavaObject>("getRewardTTVideoOption", true);
    }
}
