/*
 * Lazily created singleton that owns one GroMoreAD and offers a video-ad call, which turns the ad
 * result into either the caller's reward action or a toast showing the failure message.
 */
using UnityEngine;
using UnityEngine.Events;

public class TELVETRO_SDK
{
    private static TELVETRO_SDK _ins;
    private GroMoreAD ad;
    public static TELVETRO_SDK ins
    {
        get
        {
            if (_ins == null)
            {
                _ins = new TELVETRO_SDK();
                // Construction also adds a GameObject with a TimeDriver component; GroMoreAD uses
                // TimeDriver for callLater and main-thread dispatch.
                _ins.init();
            }
            return _ins;
        }
    }
    private void init()
    {
        ad = new GroMoreAD();
        new GameObject().AddComponent<TimeDriver>();
    }
    

    public void showBannerAd(string posId)
    {
        
    }


    public static string OthrerId = "YOUR_OTHER_AD_POS_ID";
    public static string SCId = "YOUR_SC_AD_POS_ID";//初始化金币
    public static string DJId = "YOUR_DJ_AD_POS_ID";//道具
    public static string MRJLId = "YOUR_MRJL_AD_POS_ID";//每日奖励
    public static string QDId = "YOUR_QD_AD_POS_ID";//签到奖励
    public static string CJId = "YOUR_CJ_AD_POS_ID";//转盘奖励
    public static string JRYXId = "YOUR_JRYX_AD_POS_ID";//今日游戏奖励
    public static string JSId = "YOUR_JS_AD_POS_ID";//结束翻倍奖励
    public static string HDId = "YOUR_HD_AD_POS_ID";
    public void showVideoAd(string posId, UnityAction callback)
    {
        Debug.Log("c#:-->showVideoAd" + posId);
        // posId is only logged, so every position plays the same ad.
        ad.onShow(() => { }, (ResultData data) =>
        {
            if (data.code == ResultData.OK)
                callback();
            else
            {
                AndroidProcessData.ToastStringShow(data.message);
            }
        });
    }
};
