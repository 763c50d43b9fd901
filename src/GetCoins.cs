/*
 * Runs a daily coin and diamond reward panel. Each currency has a free claim button and a
 * rewarded-video button, and both draw on one remaining-claims counter per currency kept by
 * GameTempDate. Clicks arrive through A_ClickBottom, which routes by the selected button's name.
 * It grants the reward directly or after a video ad, then calls UpdateRewardCounts to decrement
 * and save the counter. ShowGetPanel opens the panel and decides which free buttons are live,
 * while ADvideoOver and skipADvide handle the ad outcomes that re-enable the video buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class GetCoins : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Start; with several instances, the last one whose Start ran is
    /// kept.
    /// </summary>
    public static GetCoins Instance;
    /// <summary>
    /// Indexed as the code uses them: 0 free coins, 1 free diamonds, 2 video coins, 3 video
    /// diamonds.
    /// </summary>
    public Button[] getbtn;
    public Text diamondRewardText;
    public Text coinRewardText;
    AsyncOperation _asyncOperation;
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
  
        // isInit true shows and re-saves the stored counts without spending one.
        UpdateRewardCounts(0, true);
        UpdateRewardCounts(1, true);
    }

    #region 按钮事件
    public void A_ClickBottom()
    {
        if (!UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject) { return; }
        // Routes by the name part before the first underscore, so an object named getcoin_x yields
        // getcoin; a name that matches no case only refreshes coins and plays the sound.
        string _name = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.name.Split('_')[0];

        #region  金币
        switch (_name)
        {
            case "getcoin":
                PlayerPrefs.SetString("everydayMoney", DateTime.Now.ToString());
                GameTempDate.addMoney(5000);
                getbtn[0].interactable = false;
                GameTempDate.ShowToast("金币+5000");
                UpdateRewardCounts(0);
                break;
            case "getadcoin":
                // The reward is paid in the ad callback, and ADvideoOver runs before
                // UpdateRewardCounts so that a counter reaching zero disables the video button
                // that ADvideoOver just re-enabled.
                TELVETRO_SDK.ins.showVideoAd(TELVETRO_SDK.DJId, () =>
                {
                    ADvideoOver(1);
                    UpdateRewardCounts(0);
                });
                break;

            #endregion
            #region 钻石
            case "getdiamond":
                PlayerPrefs.SetString("everydayDiamond", DateTime.Now.ToString());
                GameTempDate.adddiamond(10);
                getbtn[1].interactable = false;
                GameTempDate.ShowToast("钻石+10");
                UpdateRewardCounts(1);
                break;
            case "getaddiamond":
                TELVETRO_SDK.ins.showVideoAd(TELVETRO_SDK.DJId, () =>
                {
                    ADvideoOver(2);
                    UpdateRewardCounts(1);
                });
                break;
                #endregion
        }
        // This fires right after the click, before any ad has finished; ADvideoOver dispatches the
        // update again once the reward is granted.
        EventCtrl.Instance.DispatchEvent( EventCtrlType.UpdateCoin);
        if(MainUICtr.Instance!=null)
            MainUICtr.Instance.Sounds[1].Play();
    }
    #endregion

    #region 已领取次数
    /// <summary>
    /// Reads the stored count for type 0 (coins) or 1 (diamonds), subtracts one unless isInit,
    /// shows it and writes it back. For example, stored 3 becomes 2 after a claim, and at 0 or
    /// below both buttons of that currency are disabled. Any other type changes no label but still
    /// stores 0.
    /// </summary>
    public void UpdateRewardCounts(int type,bool isInit=false)
    {
        int counts = 0;
        if (type == 0)
        {
            counts = GameTempDate.GetVideoGetRewardCounts(0);
            if (!isInit)
            {
                counts--;
            }
            coinRewardText.text = "今日剩余领取次数：X" + counts.ToString();
            if (counts <= 0)
            {
                getbtn[0].interactable = false;
                getbtn[2].interactable = false;
            }
        }
        else if (type == 1)
        {
            counts = GameTempDate.GetVideoGetRewardCounts(1);
            if (!isInit)
            {
                counts--;
            }
            diamondRewardText.text = "今日剩余领取次数：X" + counts.ToString();
            if (counts <= 0)
            {
                getbtn[1].interactable = false;
                getbtn[3].interactable = false;
            }
        }
        GameTempDate.SetVideoGetRewardCounts(type, counts);
    }
    #endregion

    #region ADVideo回调
    /// <summary>
    /// Grants the video reward (1: 10000 coins, 2: 20 diamonds) and re-enables that video button;
    /// any other value only dispatches the coin update.
    /// </summary>
    public void ADvideoOver(int _ADType)
    {
        switch (_ADType)
        {
            case 1:
                GameTempDate.addMoney(10000);
                getbtn[2].interactable = true;
                GameTempDate.ShowToast("金币+10000");
                break;
            case 2:
                GameTempDate.adddiamond(20);
                getbtn[3].interactable = true;
                GameTempDate.ShowToast("钻石+20");
                break;
        }
        EventCtrl.Instance.DispatchEvent(EventCtrlType.UpdateCoin);
    }
    /// <summary>
    /// Re-enables the video button after a skipped ad without granting anything.
    /// </summary>
    public void skipADvide(int _ADType)
    {
        switch (_ADType)
        {
            case 1:
                getbtn[2].interactable = true;      
                break;
            case 2:
                getbtn[3].interactable = true;
                break;
        }
    }
    #endregion
    /// <summary>
    /// _type picks which of the first two children under child 0 is shown. A free button becomes
    /// live only when CheckTodyIsOneDay accepts its saved claim time and its counter is above zero;
    /// the video buttons keep their current state.
    /// </summary>
    public void ShowGetPanel(int _type)
    {
        getbtn[1].interactable = false;
        getbtn[0].interactable = false;
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
        transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
        transform.GetChild(0).GetChild(_type).gameObject.SetActive(true);
        if (GameTempDate.CheckTodyIsOneDay("everydayMoney") && GameTempDate.GetVideoGetRewardCounts(0) > 0)
        {
            getbtn[0].interactable = true;
        }
        else
        {
            getbtn[0].interactable = false;
        }
        if (GameTempDate.CheckTodyIsOneDay("everydayDiamond") && GameTempDate.GetVideoGetRewardCounts(1) > 0)
        {
            getbtn[1].interactable = true;
        }
        else
        {
            getbtn[1].interactable = false;
        }
    }
}
