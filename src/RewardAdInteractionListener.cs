/*
 * Receives playback callbacks for a rewarded ad and reports the outcome to the owning GroMoreAD
 * through onPlayOver. Render errors, failed reward verification, video errors and show failures
 * report at once with their own code and message. Closing the ad reports success only if an
 * earlier OnRewardVerify callback passed true. The other callbacks do nothing or only log.
 */
using ByteDance.Union;
using UnityEngine;

public class RewardAdInteractionListener : ABURewardAdInteractionCallback
{
    private GroMoreAD _adObj;
    /// <summary>
    /// Set only by OnRewardVerify and read by OnAdClose. It starts false, so closing the ad without
    /// a verify callback counts as a failure.
    /// </summary>
    private bool isReward = false;
    public RewardAdInteractionListener(GroMoreAD adObj){
        this._adObj = adObj;
    }
    
    public void OnAdShow()
	{
	}
	//激励视频广告Banner条点击回调
	public void OnAdVideoBarClick()
	{
	}
    public void OnViewRenderFail(int code, string message)
    {
        Debug.LogError("[SDK] OnViewRenderFail code:" + code + ", errMsg:" + message);
        _adObj.onPlayOver(new ResultData(){code = code,message = message});
    }

    public void OnRewardVerifyFail()
    {
        Debug.LogError("[SDK] OnRewardVerifyFail 验证失败");
        // A failed verification is reported with code -1.
        _adObj.onPlayOver(new ResultData(){code = -1,message = "验证失败"});
    }

    //激励视频广告被关闭回调
    public void OnAdClose()
    {
        ResultData result = new ResultData();
        // If OnRewardVerify(true) ran first, closing reports ResultData.OK. If verify never ran or
        // passed false, closing reports code -4.
        if (isReward)
        {
            result.code = ResultData.OK;
        }
        else
        {
            result.code = -4;
            result.message = "验证失败";
        }
        _adObj.onPlayOver(result);
    }

    //视频播放完成回调
    public void OnVideoComplete()
    {
    }


    //视频播放失败回调
    public void OnVideoError(int errCode, string errMsg)
    {
        Debug.LogError("[SDK] OnVideoError  < Unity Log > ...play error code:" + errCode + ",errMsg:" + errMsg);
        // The second log line is written only when GroMoreAD.isShowLog is set. The first is always
        // written.
        if (GroMoreAD.isShowLog)
        {
            Debug.LogError("[广告] OnVideoError code:" + errCode +", errMsg:"+errMsg);
        }
        
        // The SDK's error code and message are passed through unchanged.
        _adObj.onPlayOver(new ResultData(){code = errCode,message = errMsg});
    }

    /// <summary>
    /// 视频奖励验证回调
    /// </summary>
    /// <param name="rewardVerify">视频奖励是否验证通过</param>
    public void OnRewardVerify(bool rewardVerify)
    {
        isReward = rewardVerify;
    }
    
    //视频跳过
    public void OnSkippedVideo()
    {
        
    }
    

    //聚合瀑布流详情
    public void OnWaterfallRitFillFail(string fillFailMessageInfo)
    {
        Debug.LogError("[SDK] 聚合瀑布流详情：" +fillFailMessageInfo);
    }

    public void OnAdShowFailed(int errcode, string errorMsg)
    {
        Debug.LogError("[SDK] OnAdShowFailed Errcode:" + errcode + ", errMsg:"+errorMsg);
        if (GroMoreAD.isShowLog)
        {
            Debug.LogError("[广告] OnAdShowFailed code:" + errcode +", errMsg:"+ errorMsg);
        }
        _adObj.onPlayOver(new ResultData(){code = errcode,message = errorMsg});
    }
}
