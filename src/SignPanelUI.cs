/*
 * Runs a seven-day sign-in panel. On enable it reads the claim count and last claim date from
 * PlayerPrefs, asks IsOneDay whether today's claim is open, and sets the buttons, tile marks and
 * countdown to match. A claim, plain or doubled after a rewarded video, goes through GetAward,
 * which saves the new count and date, pays the day's reward and redraws the tiles with PaneLRest.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SignPanelUI : MonoBehaviour
{
    public static SignPanelUI Instance;
    /// <summary>
    /// Both keys are written only by GetAward; the date is stored as DateTime text and parsed back
    /// in OnEnable and IsOneDay.
    /// </summary>
    public const string SignNumPrefs = "SignNum";   //记录已经领取的礼物数量
    public const string SignDataPrefs = "lastDay";  //记录日期

    int signNum;
    DateTime today;
    DateTime lastDay;
    TimeSpan Interval;
    public Text reviceText;

    bool isShowTime;
    public Transform sevenDay;
    public GameObject[] signBtns;
    private void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {

        signNum = PlayerPrefs.GetInt(SignNumPrefs, 0);//没有存放signNum 就返回值0
        // Index of the tile whose child 4 is shown: the next day to claim when a claim is open,
        // otherwise today's claimed day, so signNum 3 gives tile 3 or tile 2.
        int checkDays = signNum;
        today = DateTime.Now;
        lastDay = DateTime.Parse(PlayerPrefs.GetString(SignDataPrefs, System.DateTime.MinValue.ToString()));

        if (IsOneDay())
        {
            Debug.Log("可以领取！");
            // A claim can be made: the buttons that a claim or a failed ad hid come back.
            signBtns[0].SetActive(true);
            signBtns[1].SetActive(true);
            isShowTime = false;
            // A finished week starts over on the next new day, so day one's tile and reward come
            // next.
            if (signNum >= 7)
            {
                PlayerPrefs.DeleteKey(SignNumPrefs);
                signNum = 0;
                checkDays = signNum;
            }
        }
        else
        {
            checkDays = signNum - 1;

            signBtns[0].SetActive(false);
            signBtns[1].SetActive(false);

            isShowTime = true;
        }

        PaneLRest();

        for (int i = 0; i < sevenDay.childCount; i++)
        {
            if (i == checkDays)
            {
                sevenDay.GetChild(i).GetChild(4).gameObject.SetActive(true);
            }
            else
            {
                sevenDay.GetChild(i).GetChild(4).gameObject.SetActive(false);
            }
        }
    }

    private void Update()
    {
        if (isShowTime)
        {
            // Counts down to the midnight after the last claim; a claim at 22:30 seen at 23:00
            // shows 01:00:00.
            Interval = lastDay.AddDays(1).Date - DateTime.Now;
            reviceText.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
                Interval.Hours,
                Interval.Minutes,
                Interval.Seconds) + " 后更新";
        }
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    public void OnSignClick()
    {
        GetAward(1);
    }

    public void OnDoubleSignClick()
    {
        Debug.Log("“00000000000");
        // Hidden before the ad so the claim can't start twice; skipADvide restores them if no
        // reward follows.
        signBtns[0].SetActive(false);
        signBtns[1].SetActive(false);
        TELVETRO_SDK.ins.showVideoAd(TELVETRO_SDK.QDId, () =>
        {
            GetAward(2);
        });
    }

    public void ADvideoOver()
    {
        GetAward(2);
    }

    public void skipADvide()
    {
        signBtns[0].SetActive(true);
        signBtns[1].SetActive(true);
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    /// <param name="_multiplying">倍数 默认1 双倍2</param>
    void GetAward(int _multiplying)
    {
        isShowTime = true;
        signBtns[0].SetActive(false);
        signBtns[1].SetActive(false);

        signNum += 1;
        lastDay = today;


        PlayerPrefs.SetString(SignDataPrefs, today.ToString());
        PlayerPrefs.SetInt(SignNumPrefs, signNum);

        int gold = 0;
        int diamond = 0;

        // signNum - 1 is the day just claimed; day 1 gives 2000 gold, or 4000 doubled, and an
        // index past 6 pays nothing.
        switch (signNum - 1)
        {
            case 0:
                gold = 2000 * _multiplying;
                break;
            case 1:
                gold = 3000 * _multiplying;
                break;
            case 2:
                diamond = 10 * _multiplying;
                break;
            case 3:
                gold = 5000 * _multiplying;
                break;
            case 4:
                diamond = 10 * _multiplying;
                break;
            case 5:
                gold = 10000 * _multiplying;
                break;
            case 6:
                diamond = 30 * _multiplying;
                break;

            default:
                break;
        }

        GameTempDate.addMoney(gold);
        GameTempDate.adddiamond(diamond);

        // Each day pays gold or diamonds, never both, so zero gold means the diamond amount is
        // shown.
        if (gold != 0)
        {
            GameTempDate.ShowToast("金币+ " + gold.ToString());
        }
        else
        {
            GameTempDate.ShowToast("钻石+ " + diamond.ToString());
        }
        PaneLRest();
        EventCtrl.Instance.DispatchEvent(EventCtrlType.UpdateCoin);
    }

    /// <summary>
    /// 隔天
    /// </summary>
    /// <returns>上次领取日期早于今天返回True , 1年1月1日返回True</returns>
    public bool IsOneDay()
    {
        // Reloads both dates itself; the same calendar day or a stored date later than now gives
        // false, and the default MinValue date gives true.
        today = DateTime.Now;
        lastDay = DateTime.Parse(PlayerPrefs.GetString(SignDataPrefs, System.DateTime.MinValue.ToString()));
        if (lastDay.Year == today.Year && lastDay.Month == today.Month && lastDay.Day == today.Day)
        {
            return false;
        };
        if (DateTime.Compare(lastDay, today) < 0)
        {
            return true;
        }

        return false;
    }

    public void PaneLRest()
    {
        for (int i = 0; i < sevenDay.childCount; i++)
        {
            // Tiles before index signNum show child 3 as claimed; the cleared text is refilled by
            // Update while a countdown runs.
            if (i < signNum)
            {
                sevenDay.GetChild(i).GetChild(3).gameObject.SetActive(true);
            }
            else
            {
                sevenDay.GetChild(i).GetChild(3).gameObject.SetActive(false);
            }
        }
        reviceText.text = "";
    }
}
