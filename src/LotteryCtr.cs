/*
 * Drives a spin-the-wheel lottery with a daily free spin and rewarded-video spins, limited by a
 * remaining-spins total held in GameTempDate.lotteryTime. OnEnable reads that total and sets the
 * button states. OnGetClick and the ad callback of OnDoubleGetClick both call RotatePanel, which
 * draws a weighted prize slot, tweens the wheel onto it and then calls GetAward. GetAward pays the
 * prize, clears isRotate, spends one spin and saves the total, adding a diamond gift when the
 * spins run out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LotteryCtr : MonoBehaviour
{
    public static LotteryCtr Instance;
    public Transform rotatePanel;
    public Button[] Btns;
    public Text lotteryTime;
    Vector3 rotateV3 = new Vector3(0, 0, 0);
    /// <summary>
    /// Wheel angle for each prize slot, indexed by the rType value that GetAward maps to a prize.
    /// </summary>
    int[] rotateZ = new int[8] { -15, 30, 72, 115, 160, 205, 253, 300 };
    int todayTurnCounts;
    int _ltime;
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
    }
    private void OnEnable()
    {
        // Re-read on every enable so the shown total includes spins spent earlier.
        _ltime = GameTempDate.lotteryTime;
        lotteryTime.text = _ltime.ToString();
        //检测次数重置按钮状态
        if (GameTempDate.CheckTodyIsOneDay("everydayLottery"))
        {
            Btns[0].interactable = true;//免费一次可使用    
        }
        else
        {
            Btns[0].interactable = false;
        }
        // With no spins left, both spin buttons are disabled and the parent label switches to the
        // out-of-spins message.
        if (_ltime <= 0)
        {
            Btns[1].interactable = false;
            Btns[0].interactable = false;
            lotteryTime.transform.parent.gameObject.GetComponent<Text>().text = "次数用尽，明日再来吧";
            lotteryTime.gameObject.SetActive(false);
        }
    }
    private void BtnSet(bool _isinteractable)
    {
        for (int i = 0; i < Btns.Length; i++)
        {
        }
    }
    bool isRotate;
    public void OnGetClick()//免费领取
    {
        if (isRotate)
        {
            return;
        }
        // The claim time is stored before spinning, so the free button stays off until
        // CheckTodyIsOneDay accepts that time again.
        PlayerPrefs.SetString("everydayLottery", System.DateTime.Now.ToString());
        BtnSet(false);
        RotatePanel(1);
        AddLotteryCounts();
        Btns[0].interactable = false;
    }
    public void OnDoubleGetClick()//广告双倍领取
    {
        if (isRotate)
        {
            return;
        }
        BtnSet(false);

        //激励广告
        TELVETRO_SDK.ins.showVideoAd(TELVETRO_SDK.CJId, () =>
        {
             // This runs only when the ad completes; isRotate is not set until RotatePanel(2)
             // starts the spin.
             AddLotteryCounts();
             ADRotatePanel();
        });
    }

    void AddLotteryCounts()
    {
    }

    public void ADRotatePanel()
    {
        RotatePanel(2);
    }
    public void skipAD()
    {
        //检测次数重置按钮状态
        if (GameTempDate.CheckTodyIsOneDay("everydayLottery"))
        {
            BtnSet(true);
        }
        else
        {
            // When the free spin is not available, buttons 1 and 2 are re-enabled directly.
            Btns[1].interactable = true;
            Btns[2].interactable = true;
        }
    }
    int rType;
    public void RotatePanel(int _multiplying)
    {
        // 2 marks the ad spin, which still awards with multiplier 1. Every spin blocks further
        // clicks through isRotate until its award.
        if (_multiplying == 2)
        {
            _multiplying = 1;
            isRotate = true;
        }
        else if (isRotate)
        {
            return;
        }
        isRotate = true;
        // Weighted draw over 0 to 999 mapped to wheel slots: below 30 gives slot 6 (3%), 30 to 100
        // slot 2 (7.1%), 101 to 200 slot 0 or 4 (10%), 201 to 350 slot 5 or 7 (15%), 351 to 600
        // slot 3 (25%), and the rest slot 1 (39.9%).
        rType = Random.Range(0, 1000);
        if (rType < 30)
        {
            rType = 6;
        }
        else if (rType < 100 + 1)
        {
            rType = 2;
        }
        else if (rType < 200 + 1)
        {
            // Values 51 to 99 are 49 of the 100 possible, so the first slot of each pair is
            // slightly less likely than the second.
            if (Random.Range(0, 100) > 50)
            {
                rType = 0;
            }
            else
            {
                rType = 4;
            }
        }
        else if (rType < 350 + 1)
        {
            if (Random.Range(0, 100) > 50)
            {
                rType = 5;
            }
            else
            {
                rType = 7;
            }
        }
        else if (rType < 600 + 1)
        {
            rType = 3;
        }
        else
        {
            rType = 1;
        }

        // localEulerAngles.z lies in [0, 360), so the target always comes out as 1080 plus the
        // slot angle. For example, z 100 with slot 2 (72) gives 1152, so the wheel always spins
        // forward several turns and stops on the slot.
        var targetZ = rotatePanel.transform.localEulerAngles.z +
            (360 - (rotatePanel.transform.localEulerAngles.z % 360) + rotateZ[rType]) + 360 * 2;
        float tempps = rotatePanel.transform.localEulerAngles.z;
        // A float is tweened instead of the rotation so the angle can pass 360 without wrapping;
        // writing rotateV3 on each update also holds x and y at zero.
        DOTween.To(() => tempps, x => tempps = x, targetZ, 3f).OnUpdate(() =>
        {
            rotateV3.z = tempps;
            rotatePanel.transform.localEulerAngles = rotateV3;
        }).OnComplete(() =>
        {
            GetAward(_multiplying);
        });
    }

    /// <summary>
    /// Prize per slot, scaled by _multiplying: even slots give diamonds (10, 20, 10, 30) and odd
    /// slots give coins (1000, 2000, 3000, 3000).
    /// </summary>
    void GetAward(int _multiplying)
    {
        var _money = 0;
        var _dinamond = 0;
        switch (rType)
        {
            case 0: _dinamond = 10 * _multiplying; break;
            case 1: _money = 1000 * _multiplying; break;
            case 2: _dinamond = 20 * _multiplying; break;
            case 3: _money = 2000 * _multiplying; break;
            case 4: _dinamond = 10 * _multiplying; break;
            case 5: _money = 3000 * _multiplying; break;
            case 6: _dinamond = 30 * _multiplying; break;
            case 7: _money = 3000 * _multiplying; break;
        }
       
        GameTempDate.addMoney(_money);
        GameTempDate.adddiamond(_dinamond);
        var _dinamondstr = "";
        // Each slot pays only one currency, so the toast names whichever amount is non-zero.
        if (_money != 0)
        {
            _dinamondstr = "金币+ " + _money.ToString();
        }
        else
        {
            _dinamondstr = "钻石+ " + _dinamond.ToString();
        }
        if (GameTempDate.CheckTodyIsOneDay("everydayLottery"))
        {
            BtnSet(true);
        }
        else
        {
            Btns[1].interactable = (todayTurnCounts < 5);
            Btns[2].interactable = true;
        }
        isRotate = false;

        // Each finished spin, free or video, costs one; the new total is saved both in
        // GameTempDate and through GameDataManager.
        _ltime--;
        GameTempDate.lotteryTime = _ltime;
        GameDataManager.SetInt("lotteryTime", _ltime);
        Debug.Log("LotteryCtr lotteryTime" + GameDataManager.GetInt("lotteryTime"));
        // The spin that brings the total below 1 also pays GetGift's 20 diamonds and disables the
        // video button.
        if (_ltime < 1)
        {
            GetGift();
            Btns[1].interactable = false;
            GameTempDate.ShowToast(_dinamondstr + "  额外获得礼包:钻石+20");
            lotteryTime.transform.parent.gameObject.GetComponent<Text>().text = "次数用尽，明日再来吧";
            lotteryTime.gameObject.SetActive(false);
        }
        else
        {
            GameTempDate.ShowToast(_dinamondstr);
            lotteryTime.text = _ltime.ToString();
        }

        EventCtrl.Instance.DispatchEvent(EventCtrlType.UpdateCoin);
    }

    /// <summary>
    /// Pays the out-of-spins bonus; GetAward dispatches the coin update once more afterward.
    /// </summary>
    void GetGift()
    {
        GameTempDate.adddiamond(20);
        EventCtrl.Instance.DispatchEvent(EventCtrlType.UpdateCoin);
    }
}
