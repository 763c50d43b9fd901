/*
 * Receives rewarded video load callbacks and reports each load result to the owning GroMoreAD
 * through onLoadOver.
 */
using ByteDance.Union;
using UnityEngine;

public class RewardVideoAdListener : ABURewardVideoAdCallback
{
    private GroMoreAD adObj;
    public RewardVideoAdListener(GroMoreAD adObj){
        this.adObj = adObj;
    }

    public void OnError(int code, string message)
    {
        Debug.LogError("[SDK] OnError code:" + code+" message:"+ message);
        // An error reported with code 0 is rewritten to -1, so an error result never carries a
        // zero code.
        if (code == 0)
        {
            code = -1;
        }
        adObj.onLoadOver(new ResultData(){code = code,message = message});
    }

    /// <summary>
    /// A successful load reports ResultData.OK without a message.
    /// </summary>
    public void OnRewardVideoAdLoad(object ad)
    {
        adObj.onLoadOver(new ResultData(){code = ResultData.OK});
    }

    public void OnRewardVideoAdCached()
    {
    }
}
