/*
 * Runs the main menu scene. On Start it restores the saved profile, clones the skin, color and car
 * picker slots, and either reads the remote config or falls back to cached or freshly shuffled
 * level data before building three city level lists. ResetRandDate shuffles each city's levels,
 * and ResteLvInfo writes car-limit and star flags into GameTempDate's string tables, which
 * UpdateLvInfos then draws onto cloned level cards. Button clicks routed to A_ClickBottom are
 * dispatched on the clicked object's name prefix, with the part after an underscore used as an
 * index. Skin, color and car choices stay in GameTempDate's temp fields until exitToMainUI commits
 * them, and OpenTimer refreshes coins every second and rerolls the levels once the update period
 * has run out.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static UnityEngine.Networking.UnityWebRequest;

/// <summary>
/// Singleton-style menu controller; most handlers read and write the static GameTempDate state
/// rather than fields of this class.
/// </summary>
public class MainUICtr : MonoBehaviour {

    /// <summary>
    /// Assigned in Start rather than Awake, so it is still null while other objects run their
    /// Awake.
    /// </summary>
    public static MainUICtr Instance;
    public GameObject MainUI;
    public GameObject ColorPanel;
    public GameObject tyBtn;
    /// <summary>
    /// Chooses which slot of twoIconsImgs an "Icon_N" click writes and which preview "changIcon"
    /// updates: 1 writes slot 0 (shown from CmpImg), anything else writes slot 1 (shown from
    /// PeopleImg).
    /// </summary>
    public int cIconType = 1;
    /// <summary>
    /// DIYPanelChoose reads this to pick the grid: 2 selects the skin grid and skin unlock table,
    /// and any other value selects the color grid.
    /// </summary>
    public int cskinType = 1; //1.色块 2.涂鸦


    public GameObject PaintIn3D;
    public GameObject CreateCmpPlane;
    public GameObject MapChoose;
    public GameObject LoadView;
    public GameObject LastScene;
    public GameObject UpdateGmPanel;

    public GameObject exitChoosePanel;

    //activity
    public GameObject signPanel;
    public GameObject lotteryPanel;
    public GameObject JlPanel;

    //shanghai and gz
    public GameObject guangzhouLevelMask;
    public GameObject shanghaiLevelMask;
    public Transform lvInfos;
    public Transform guangzhoulvInfos;
    public Transform shanghailvInfos;
    public ToggleGroup toggleGroup;

    public Button resetTimeBtn;

    /// <summary>
    /// Index 0 is the company name input and index 1 the player name input; CreateCMP stores them
    /// as "CmpName" and "PlayerName".
    /// </summary>
    public Text[] Cmpnames;
    public Text[] hint;
    public Text money;
    public Text diamond;
    public Text MapTime;
    public Text[] CmpName;
    public Text Toast;

    public Sprite[] levelBimg;
    public AudioSource[] Sounds;
    public Sprite[] SkinSprite;
    public Transform SkinPanel;
    Transform SkinChoosePanel, SkinColorPanel;
    public Transform ChooseCarPanel;

    public Color[] busSkincolor;
    public Sprite[] CmpImg;
    public Sprite[] PeopleImg;
    public Sprite[] carIcon;
    public GameObject IconPanel;
    public Image[] twoIcons;
    /// <summary>
    /// Icon indices picked in the creation screen: slot 0 indexes CmpImg and slot 1 indexes
    /// PeopleImg, and both are saved as "icon1" and "icon2".
    /// </summary>
    public int[] twoIconsImgs;
    public Image[] UIIcon;
    //相机FvIew
    private float[] CameraFivew = { 23, 27, 24, 28, 28, 20, 32, 32, 32, 32, 32, 32, 32, 32, 32 };

    /// <summary>
    /// Its child 0 is the coin-price label and child 1 the watch-video label; UnlockBtn shows
    /// exactly one of them when an item is locked.
    /// </summary>
    public GameObject unlockBtn;
    public GameObject unlockCarBtn;
    public GameObject startLevel;
    public Text[] unlockCarBtnText;
    public Color[] DefCarColors;
    /// <summary>
    /// Only entries 0, 4, 5 and 6 are touched here: 0 is the daily gift button, and 4 to 6 are
    /// re-enabled after the matching video types 1 to 3.
    /// </summary>
    public Button[] everyBtns;
    public Camera showCamera;
    public Text cdk_Text;
    /// <summary>
    /// Set only by the "load" branch, true when the chosen level has a car limit; LaodScene reads
    /// it to send the limited-level event.
    /// </summary>
    private bool isXianDingLv;
    private AsyncOperation _asyncOperation;

    /// <summary>
    /// The item waiting to be unlocked: s_type 1 is a skin and 2 a color, and s_index is its slot.
    /// UnlockBtn sets both and UnlockClick and SaveSkins read them later, so the last item clicked
    /// is the one that gets unlocked.
    /// </summary>
    int s_type, s_index;
     /// <summary>
     /// Scratch reference set by DIYPanelChoose to the current car's per-slot unlock flags (1 means
     /// unlocked).
     /// </summary>
     private int[] lockNum;

    /// <summary>
    /// Scratch reference set by DIYPanelChoose to the grid being redrawn, either SkinColorPanel or
    /// SkinChoosePanel.
    /// </summary>
    private Transform diypanel;
    /// <summary>
    /// Start order matters: the picker containers must be found before InfoSet clones into them,
    /// and InfoSet (via tStart) must run before the map timer finds any level data to show.
    /// </summary>
    private void Start()
    {
        // Registering here and removing in OnDestroy keeps the UpdateCoin listener paired with
        // this object's lifetime.
        Instance = this; 
        EventCtrl.Instance.AddListener(EventCtrlType.UpdateCoin, UpdateCoin);
        // The skin and color grids are found by fixed child paths, so changing the prefab
        // hierarchy under SkinPanel or tyBtn breaks SkinInit, colorInit and DIYPanelChoose.
        SkinChoosePanel = SkinPanel.GetChild(0).GetChild(0).GetChild(0);
        SkinColorPanel = tyBtn.transform.GetChild(0).GetChild(0).GetChild(0);
        // Resets time scale in case the previous scene left it paused or slowed.
        Time.timeScale = 1;
        // A missing "hasCreateCmp3" flag means no profile yet, so the creation panel opens and the
        // daily panels are not offered until the next start.
        if (!GameDataManager.GetBool("hasCreateCmp3"))
        {
            CreateCmpPlane.SetActive(true);
        }
        else
        {
            CmpName[0].text = GameDataManager.GetString("PlayerName");
            CmpName[1].text = GameDataManager.GetString("PlayerName");
            UIIcon[0].sprite = PeopleImg[GameDataManager.GetInt("icon2")];
            hint[2].text = "Lv " + GameTempDate.lv;
            // Starts the popup chain at the sign-in panel; see CheckShowPanel for how it falls
            // through.
            CheckShowPanel(1);
        }
        money.text = GameTempDate.money + "";
        diamond.text = GameTempDate.diamond + "";
        // Offers to resume the last played scene when the "hasScave" flag is set; the resume
        // buttons are handled in A_ClickBottom.
        if (GameDataManager.GetBool("hasScave"))
        {
            LastScene.SetActive(true);
        }
        Sounds[0].Play();
        // Started by name so the coroutine runs on this behaviour; it loops for the object's
        // lifetime.
        StartCoroutine("OpenTimer");
        PrefabsClone.Instance.CarInit();
        // Builds all pickers and then requests level data; see tStart.
        InfoSet();
        GameTempDate.ToastViewM = true;
        // Sets the Guangzhou and Shanghai masks from the cars already unlocked, before the player
        // can open the map.
        UpeateLevelMakeViable();
    }

    /// <summary>
    /// Shows at most one popup per call. Index 1 tries the sign-in panel, 2 the reward panel and 3
    /// the lottery panel, and an index whose panel is not due falls through to the next one. For
    /// example, when sign-in was already done today and the reward was already taken, a call with 1
    /// ends by showing the lottery panel only if lotteryTime is at least 1. Any index above 3 does
    /// nothing.
    /// </summary>
    public void CheckShowPanel(int index)
    {
        //打开一天一次签到
        if (index == 1)
        {
            // IsOneDay decides whether sign-in is due today; the panel's visibility follows it
            // directly.
            bool isOneday = signPanel.GetComponent<SignPanelUI>().IsOneDay();
            signPanel.SetActive(isOneday);
            if (!isOneday)
            {
                index++;
                CheckShowPanel(index);
            }
        }
        else if (index == 2)
        {
            //打开领取奖励一次
            bool isPlay = PlayerPrefs.GetInt("IsReceiveReward") == 1;
            // "IsReceiveReward" is set to 1 by the "edGet" video callback, so the reward panel
            // stops showing after the reward is claimed once.
            JlPanel.SetActive(!isPlay);

            if (isPlay)
            {
                index++;
                CheckShowPanel(index);
            }
        }
        else if (index == 3)
        {
            //打开抽奖一次
            bool noLotteryLeft = GameTempDate.lotteryTime < 1;
            // The lottery panel is the last step; it is hidden when no lottery tries are left.
            lotteryPanel.SetActive(!noLotteryLeft);
        }
    }

    /// <summary>
    /// Index 2 means Guangzhou and 3 means Shanghai: the reset button is hidden while that city's
    /// lock mask is active. Any other index, such as the first city, always shows it.
    /// </summary>
    public void showResetTimeBtn(int index)
    {
        switch (index)
        {
            case 2:
                resetTimeBtn.gameObject.SetActive(!guangzhouLevelMask.activeInHierarchy);
                break;
            case 3:
                resetTimeBtn.gameObject.SetActive(!shanghaiLevelMask.activeInHierarchy);
                break;
            default:
                resetTimeBtn.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// The three clone steps add slots to the scene, so calling this more than once would duplicate
    /// them; Start calls it once.
    /// </summary>
    void InfoSet()
    {
        SkinInit();
        colorInit();
        carChooseInit();
        tStart();
    }
    /// <summary>
    /// Online, GetConfig fetches first and then builds the maps. Offline, existing random data is
    /// reused when isInitMap says it was built earlier, otherwise ResetRandDate shuffles using the
    /// counts already held in GameTempDate.
    /// </summary>
    void tStart() //请求网络数据<级别时间,关卡数量,仅前N关解除限制,解除限制前N关的车,星级关卡数量>
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartCoroutine(GetConfig());
            return;
        }
        // isInitMap is set by ResetRandDate, so the shuffled tables in GameTempDate survive
        // returns to this scene and are only rebuilt when the period expires.
        if (GameTempDate.isInitMap)
        {
            MapchooseInit();
            return;
        }
        StartCoroutine("ResetRandDate");
    }

    /// <summary>
    /// Reads the remote config. The counts and limits must be set before the map build below, which
    /// uses them. NetworkOk then lets the code button skip a second fetch. A failed fetch builds the
    /// maps as offline.
    /// </summary>
    IEnumerator GetConfig()
    {
        using UnityWebRequest request = UnityWebRequest.Get("https://res.game-config.example/bus/config.json");
        // Yields until the request completes; the using declaration disposes the request when the
        // coroutine ends, on every path.
        yield return request.SendWebRequest();
        // A failed request falls back to the same offline branches as tStart, leaving NetworkOk
        // false so the code button will fetch again.
        if (request.result != UnityWebRequest.Result.Success)
        {
            if (GameTempDate.isInitMap)
            {
                MapchooseInit();
            }
            else
            {
                StartCoroutine("ResetRandDate");
            }
            yield break;
        }

        // int.Parse below throws on text that is not an integer, which stops the coroutine at that
        // point: the maps are not built and NetworkOk stays false.
        JsonData mdata = JsonMapper.ToObject(request.downloadHandler.text);

        // p1 is the level update period in minutes, compared by MapchooseInit and OpenTimer, and
        // p2 to p5 are the level, star, car-limit and star-with-car counts used by ResetRandDate
        // and ResteLvInfo.
        GameTempDate.mlevelupdateTime = int.Parse(mdata["p1"].ToString());
        GameTempDate.mlevelNum = int.Parse(mdata["p2"].ToString());
        GameTempDate.mstarNum = int.Parse(mdata["p3"].ToString());
        GameTempDate.mcarNum = int.Parse(mdata["p4"].ToString());
        GameTempDate.mstarcarNum = int.Parse(mdata["p5"].ToString());

        // Prices for cars 1 to 4 come from the config; index 0 is left unchanged. Values above
        // 10000 are charged in coins and others in diamonds by unlockCarBtnClick.
        GameTempDate.carUnlockCondition[1] = int.Parse(mdata["car2"].ToString());
        GameTempDate.carUnlockCondition[2] = int.Parse(mdata["car3"].ToString());
        GameTempDate.carUnlockCondition[3] = int.Parse(mdata["car4"].ToString());
        GameTempDate.carUnlockCondition[4] = int.Parse(mdata["car5"].ToString());

        GameTempDate.wait_jiayou = int.Parse(mdata["jiayou"].ToString());
        GameTempDate.wait_weixiu = int.Parse(mdata["weixiu"].ToString());
        GameTempDate.wait_xiuxi = int.Parse(mdata["xiuxi"].ToString());
        // The passenger wait is fixed at 8 here rather than read from the config.
        GameTempDate.wait_people = 8;

        //cdk
        GameTempDate.cdk_money = int.Parse(mdata["cdk_money"].ToString());
        GameTempDate.cdk_diamond = int.Parse(mdata["cdk_diamond"].ToString());
        GameTempDate.cdk_checknum = mdata["cdk_checknum"].ToString();
        GameTempDate.cdk_endTime = "2099_13_32";

        //大于一天初始一次
        if (GameTempDate.isInitMap)
        {
            MapchooseInit();
        }
        else
        {
            StartCoroutine("ResetRandDate");
        }
        // Set only after every field parsed, so the "CDkbtn" branch can check a code without a
        // second fetch.
        GameTempDate.NetworkOk = true;
        //检测游戏更新
        if(GameTempDate.GM_version != mdata["GM_version"].ToString())
        {
            // Shown when the config's GM_version string differs from the local one in any way, not
            // only when it is newer.
            UpdateGmPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Reached from the code button when the start-up fetch did not complete. It reloads the same
    /// fields as GetConfig but does not rebuild the maps, then checks the typed code.
    /// </summary>
    IEnumerator CheckCDK()
    {
        using UnityWebRequest request = UnityWebRequest.Get("https://res.game-config.example/bus/config.json");
        yield return request.SendWebRequest();
        if (request.result != UnityWebRequest.Result.Success)
        {
            GameTempDate.ShowToast("网络错误无法兑换");
            yield break;
        }
        // Set before parsing, so a later parse exception still leaves NetworkOk true and the next
        // click goes straight to CheckCDKNums.
        GameTempDate.NetworkOk = true;
        JsonData mdata = JsonMapper.ToObject(request.downloadHandler.text);

        GameTempDate.mlevelupdateTime = int.Parse(mdata["p1"].ToString());
        GameTempDate.mlevelNum = int.Parse(mdata["p2"].ToString());
        GameTempDate.mstarNum = int.Parse(mdata["p3"].ToString());
        GameTempDate.mcarNum = int.Parse(mdata["p4"].ToString());
        GameTempDate.mstarcarNum = int.Parse(mdata["p5"].ToString());

        GameTempDate.carUnlockCondition[1] = int.Parse(mdata["car2"].ToString());
        GameTempDate.carUnlockCondition[2] = int.Parse(mdata["car3"].ToString());
        GameTempDate.carUnlockCondition[3] = int.Parse(mdata["car4"].ToString());
        GameTempDate.carUnlockCondition[4] = int.Parse(mdata["car5"].ToString());

        GameTempDate.wait_jiayou = int.Parse(mdata["jiayou"].ToString());
        GameTempDate.wait_weixiu = int.Parse(mdata["weixiu"].ToString());
        GameTempDate.wait_xiuxi = int.Parse(mdata["xiuxi"].ToString());

        //cdk
        GameTempDate.cdk_money = int.Parse(mdata["cdk_money"].ToString());
        GameTempDate.cdk_diamond = int.Parse(mdata["cdk_diamond"].ToString());
        GameTempDate.cdk_checknum = mdata["cdk_checknum"].ToString();
        GameTempDate.cdk_endTime = "2099_13_32";
        // Runs only after the fields above are filled, since it compares against cdk_checknum.
        CheckCDKNums();
    }
    /// <summary>
    /// Checks the typed code, the per-code claimed flag and the end time, in that order, and shows
    /// a toast for each outcome.
    /// </summary>
    void CheckCDKNums()
    {
        // An exact string comparison, so case and surrounding spaces must match the configured
        // code.
        if (cdk_Text.text != GameTempDate.cdk_checknum)
        {
            GameTempDate.ShowToast("兑换码错误");
            return;
        }
        // The claimed flag is stored under the code itself as its key, so each distinct code can
        // be claimed once per device.
        if (GameDataManager.GetBool(GameTempDate.cdk_checknum))
        {
            GameTempDate.ShowToast("已领取");
            return;
        }
        // The current year, month and day are each compared with the matching underscore-separated
        // part of cdk_endTime, and all three must be less or equal.
        string[] times = System.DateTime.Now.ToString("yyyy:MM:dd").Split(':');
        if (int.Parse(times[0]) <= int.Parse(GameTempDate.cdk_endTime.Split('_')[0]) &&
                int.Parse(times[1]) <= int.Parse(GameTempDate.cdk_endTime.Split('_')[1]) &&
                int.Parse(times[2]) <= int.Parse(GameTempDate.cdk_endTime.Split('_')[2]))
        {
            // Configured amounts are paid in hundreds: cdk_diamond 5 becomes 500 diamonds, and the
            // toast shows the multiplied numbers.
            GameTempDate.cdk_diamond *= 100;
            GameTempDate.cdk_money *= 100;
            // Marked as claimed before paying, so the payout happens only once per code.
            GameDataManager.SetBool(GameTempDate.cdk_checknum, true);
            GameTempDate.adddiamond(GameTempDate.cdk_diamond);
            GameTempDate.addMoney(GameTempDate.cdk_money);
            GameTempDate.ShowToast("兑换成功!" + " 金币: " + GameTempDate.cdk_money + "  钻石: " + GameTempDate.cdk_diamond);
            return;
        }
        GameTempDate.ShowToast("领取失败,已过领取时效");
    }

    /// <summary>
    /// Rerolls every city's level order and the car-limit and star flags, then redraws the cards.
    /// The short waits spread the work over several frames.
    /// </summary>
    IEnumerator ResetRandDate() //重新初始化随机数据
    {
        // Set before the first yield, so OpenTimer and MapchooseInit see a fresh period as soon as
        // this starts and do not start it again.
        GameTempDate.msTime = System.DateTime.Now;
        GameTempDate.isInitMap = true;
        GameTempDate.Rcar_starlevl.Clear();
        GameTempDate.Rstartindex.Clear();
        // The index lists are shared by all three cities, so each city's block must finish with
        // ResteLvInfo before the next block refills them.
        yield return new WaitForSeconds(0.05f);
        //初始化三个关卡的随机关卡
        GameTempDate.Shuffle(GameTempDate.RLevel);
        GameTempDate.Shuffle(GameTempDate.RGuangZhouLevel);
        GameTempDate.Shuffle(GameTempDate.RShangHaiLevel);

        yield return new WaitForSeconds(0.05f);
        GameTempDate.Shuffle(GameTempDate.Rcartype);
        yield return new WaitForSeconds(0.05f);
        //港城
        yield return new WaitForSeconds(0.05f);
        // Fills 0 to mlevelNum-1. For example with mlevelNum 12 and mstarcarNum 2, after shuffling
        // the first 2 entries become the star-and-car levels and the other 10 go to Rstartindex.
        for (int i = 0; i < GameTempDate.mlevelNum; i++)
        {
            GameTempDate.Rcar_starlevl.Add(i);
        }
        yield return new WaitForSeconds(0.05f);

        // Positions are card slots into the shuffled level list, not level numbers; ResteLvInfo
        // maps them through rlv.
        GameTempDate.Shuffle(GameTempDate.Rcar_starlevl);
        // Starts at mstarcarNum so levels that already get both a star and a car limit are not
        // picked again for the single flags.
        for (int j = GameTempDate.mstarcarNum; j < GameTempDate.mlevelNum; j++)
        {
            GameTempDate.Rstartindex.Add(GameTempDate.Rcar_starlevl[j]);
        }
        yield return new WaitForSeconds(0.05f);

        // A second shuffle keeps the later star and car-limit picks independent of the first
        // split.
        GameTempDate.Shuffle(GameTempDate.Rstartindex);
        ResteLvInfo(GameTempDate.lvinfo, GameTempDate.RLevel, GameTempDate.mlevelNum, 16);  //港城关卡值为0-15, 按16取余即为行号
        // Cleared so the Guangzhou block starts from empty lists.
        GameTempDate.Rcar_starlevl.Clear();
        GameTempDate.Rstartindex.Clear();
        yield return new WaitForSeconds(0.05f);
        //广州
        for (int i = 0; i < GameTempDate.mGuangzhoulevelNum; i++)
        {
            GameTempDate.Rcar_starlevl.Add(i);
        }
        yield return new WaitForSeconds(0.05f);
        GameTempDate.Shuffle(GameTempDate.Rcar_starlevl);
        for (int j = GameTempDate.mstarcarNum; j < GameTempDate.mGuangzhoulevelNum; j++)
        {
            GameTempDate.Rstartindex.Add(GameTempDate.Rcar_starlevl[j]);
        }
        yield return new WaitForSeconds(0.05f);
        GameTempDate.Shuffle(GameTempDate.Rstartindex);
        ResteLvInfo(GameTempDate.guangzhouLvinfo, GameTempDate.RGuangZhouLevel, GameTempDate.mGuangzhoulevelNum, 16); //广州GameTempDate.Level[0] == 16
        GameTempDate.Rcar_starlevl.Clear();
        GameTempDate.Rstartindex.Clear();

        yield return new WaitForSeconds(0.05f);
        //上海
        for (int i = 0; i < GameTempDate.mShanghailevelNum; i++)
        {
            GameTempDate.Rcar_starlevl.Add(i);
        }
        yield return new WaitForSeconds(0.05f);
        GameTempDate.Shuffle(GameTempDate.Rcar_starlevl);
        for (int j = GameTempDate.mstarcarNum; j < GameTempDate.mShanghailevelNum; j++)
        {
            GameTempDate.Rstartindex.Add(GameTempDate.Rcar_starlevl[j]);
        }
        yield return new WaitForSeconds(0.05f);

        GameTempDate.Shuffle(GameTempDate.Rstartindex);
        ResteLvInfo(GameTempDate.shanghaiLvinfo, GameTempDate.RShangHaiLevel, GameTempDate.mShanghailevelNum, 28); //上海GameTempDate.Level[0] == 28
        yield return new WaitForSeconds(0.05f);

        // Redraws the cards; msTime was just reset, so MapchooseInit goes straight to building the
        // views.
        MapchooseInit();
    }

    /// <summary>
    /// Writes column 9 (car type index, or "" for none) and column 10 ("1" for a star level, "0"
    /// otherwise) for lvNum rows. The row is rlv[position] % tempIndex. With 12 levels, mstarcarNum
    /// 2, mstarNum 3 and mcarNum 4, two levels get both flags, i from 2 to 4 gives three more star
    /// levels, i from 2 to 5 gives four more car limits, and the rest get neither.
    /// </summary>
    private void ResteLvInfo(string[,] infos,List<int> rlv,int lvNum,int tempIndex)
    {
        for (int i = 0; i < lvNum; i++)
        {
            // Star-and-car levels take their positions from Rcar_starlevl and car types from the
            // shuffled Rcartype in order, wrapping with %.
            if (i < GameTempDate.mstarcarNum)
            {
                infos[rlv[GameTempDate.Rcar_starlevl[i % GameTempDate.Rcar_starlevl.Count]] % tempIndex, 9] = GameTempDate.Rcartype[i % GameTempDate.Rcartype.Count] + "";
                infos[rlv[GameTempDate.Rcar_starlevl[i % GameTempDate.Rcar_starlevl.Count]] % tempIndex, 10] = "1";
            }
            else
            {
                // With Rstartindex.Count equal to lvNum - mstarcarNum, the index expression drops
                // from Count-1 to 0 as i runs over the rest of the levels, so it never goes
                // negative.
                if (i < (GameTempDate.mcarNum + GameTempDate.mstarcarNum))
                {
                    // Car limits walk Rstartindex from the end, while stars walk it from the
                    // front. With 10 entries and one star-and-car level, i = 1 picks position 9
                    // here but position 1 for the star, and i = 10 picks position 0, so every
                    // position is written once.
                    infos[rlv[GameTempDate.Rstartindex[Math.Abs((GameTempDate.Rstartindex.Count + GameTempDate.mstarcarNum - i - 1)) % GameTempDate.Rstartindex.Count]] % tempIndex, 9]
                                     = GameTempDate.Rcartype[i % GameTempDate.Rcartype.Count] + "";
                }
                else
                {
                    infos[rlv[GameTempDate.Rstartindex[Math.Abs((GameTempDate.Rstartindex.Count + GameTempDate.mstarcarNum - i - 1)) % GameTempDate.Rstartindex.Count]] % tempIndex, 9]
                        = "";
                }
                // Star flags walk Rstartindex from the front, index i % Count, which writes "0" to
                // every position not picked, so old stars from the previous roll are cleared.
                if (i < (GameTempDate.mstarNum + GameTempDate.mstarcarNum))
                {
                    infos[rlv[GameTempDate.Rstartindex[i % GameTempDate.Rstartindex.Count]] % tempIndex, 10] = "1";
                }
                else
                {
                    infos[rlv[GameTempDate.Rstartindex[i % GameTempDate.Rstartindex.Count]] % tempIndex, 10] = "0";
                }
            }
        }
    }

    /// <summary>
    /// Redraws the three city lists from the current tables, or starts a reroll if the period has
    /// expired; ResetRandDate ends by calling this again.
    /// </summary>
    void MapchooseInit()
    {
        GameTempDate.mTimeSpan = System.DateTime.Now - GameTempDate.msTime;
        if (GameTempDate.mTimeSpan.TotalMinutes >= GameTempDate.mlevelupdateTime) //超过关卡更新时间则重新随机
        {
            StartCoroutine("ResetRandDate");
            return;
        }

        // Sizes and clones the cards first, because UpdateLvInfos indexes cards by position.
        InitLvInfoView(lvInfos, GameTempDate.mlevelNum);
        InitLvInfoView(guangzhoulvInfos, GameTempDate.mGuangzhoulevelNum);
        InitLvInfoView(shanghailvInfos, GameTempDate.mShanghailevelNum);

        // The last argument is subtracted from each level value to get its table row: 0 for the
        // first city, 16 for Guangzhou and 28 for Shanghai.
        UpdateLvInfos(GameTempDate.lvinfo, lvInfos, GameTempDate.RLevel, GameTempDate.mlevelNum, 0);
        UpdateLvInfos(GameTempDate.guangzhouLvinfo, guangzhoulvInfos, GameTempDate.RGuangZhouLevel, GameTempDate.mGuangzhoulevelNum, 16);
        UpdateLvInfos(GameTempDate.shanghaiLvinfo, shanghailvInfos, GameTempDate.RShangHaiLevel, GameTempDate.mShanghailevelNum, 28);
        // Lets ResetMapViewInfo touch the cards from now on.
        notInitMap = false;
    }

    /// <summary>
    /// Sizes the scroll content for cards three to a row, each row 400 high, and clones the first
    /// card until levelNum cards exist.
    /// </summary>
    public void InitLvInfoView(Transform infoView, int levelNum)
    {
        // Rows round up: 10 levels give 3 × 400 = 1200, plus 400 for the partial row, so 1600.
        int height = (levelNum / 3) * 400;
        // Random.Range with ints returns 1 to 99, so % 4 gives 0 for 24 values and 1, 2 or 3 for
        // 25 each. MapchooseInit calls this for each city before any UpdateLvInfos, so the value
        // from the last call is the one all three lists show.
        GameTempDate.starType = UnityEngine.Random.Range(1, 100) % 4;
        if (levelNum % 3 != 0)
        {
            height += 400;
        }
        infoView.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(1679, height);
        // Cloning happens only while fewer than 5 children exist, which keeps later calls after a
        // reroll from adding more cards.
        if (infoView.childCount < 5)
        {
            for (int i = 1; i < levelNum; i++)
            {
                Transform _lvPanel = Instantiate(infoView.GetChild(0));
                _lvPanel.parent = infoView;
                _lvPanel.transform.localScale = Vector3.one;
                // Names "load_2" onward match the "load" click branch, which reads the number
                // after the underscore as the 1-based card slot.
                infoView.GetChild(i).name = "load_" + (i + 1);
            }
        }
    }

    /// <summary>
    /// Draws each card from its table row. Column 0 is the number of difficulty marks lit, columns
    /// 7, 1, 2, 3, 4 and 5 fill the text fields, column 8 picks the background sprite, and columns
    /// 9 and 10 drive the car-limit and star badges.
    /// </summary>
    void UpdateLvInfos(string[,] infos, Transform infoView, List<int> levelArr, int LevelNum, int startNumber)
    {
        for (int i = 0; i < LevelNum; i++)
        {
            // levelArr holds shuffled level values; subtracting the city's start gives the row, so
            // for Guangzhou a value of 20 reads row 4.
            int cutnumber = levelArr[i] - startNumber;
            // Lights the first N marks, where N is column 0; with N 2 and five marks, marks 0 and
            // 1 turn on.
            for (int j = 0; j < infoView.GetChild(i).GetChild(1).childCount; j++)
            {
                infoView.GetChild(i).GetChild(1).GetChild(j).GetChild(0).gameObject.SetActive(j < int.Parse(infos[cutnumber, 0]));
            }
            infoView.GetChild(i).GetChild(2).GetChild(0).GetComponent<Text>().text = infos[cutnumber, 7];
            infoView.GetChild(i).GetChild(2).GetChild(2).GetComponent<Text>().text = infos[cutnumber, 1];
            infoView.GetChild(i).GetChild(2).GetChild(3).GetComponent<Text>().text = "全程 " + infos[cutnumber, 2] + " 公里";
            infoView.GetChild(i).GetChild(2).GetChild(4).GetComponent<Text>().text = "搭乘 " + infos[cutnumber, 3] + " 人";
            infoView.GetChild(i).GetChild(2).GetChild(6).GetComponent<Text>().text = "+ " + infos[cutnumber, 4];
            infoView.GetChild(i).GetChild(2).GetChild(7).GetComponent<Text>().text = "+ " + infos[cutnumber, 5];
            // Column 8 must be a valid index into levelBimg, or the sprite lookup throws.
            infoView.GetChild(i).GetComponent<Image>().sprite = levelBimg[int.Parse(infos[cutnumber, 8])];
            infoView.GetChild(i).GetChild(2).GetChild(6).GetChild(0).gameObject.SetActive(false);
            infoView.GetChild(i).GetChild(2).GetChild(6).GetChild(1).gameObject.SetActive(false);
            if (infos[cutnumber, 10] == "1")
            {
                infoView.GetChild(i).GetChild(3).gameObject.SetActive(true);
                // Star bonus by starType: 0 doubles column 4 (150 becomes 300) and shows the first
                // icon. 1, 2 and 3 show a flat 10, 20 and 30, each with the second icon, as
                // Game_Manager pays them.
                switch (GameTempDate.starType)
                {
                    case 0:
                        infoView.GetChild(i).GetChild(2).GetChild(6).GetComponent<Text>().text = "+ " + (int.Parse(infos[cutnumber, 4]) * 2).ToString();
                        infoView.GetChild(i).GetChild(2).GetChild(6).GetChild(0).gameObject.SetActive(true);
                        break;
                    case 1:
                        infoView.GetChild(i).GetChild(2).GetChild(6).GetComponent<Text>().text = "+ " + (10).ToString();
                        infoView.GetChild(i).GetChild(2).GetChild(6).GetChild(1).gameObject.SetActive(true);
                        break;
                    case 2:
                        infoView.GetChild(i).GetChild(2).GetChild(6).GetComponent<Text>().text = "+ " + (20).ToString();
                        infoView.GetChild(i).GetChild(2).GetChild(6).GetChild(1).gameObject.SetActive(true);
                        break;
                    case 3:
                        infoView.GetChild(i).GetChild(2).GetChild(6).GetComponent<Text>().text = "+ " + (30).ToString();
                        infoView.GetChild(i).GetChild(2).GetChild(6).GetChild(1).gameObject.SetActive(true);
                        break;
                }
            }
            else
            {
                infoView.GetChild(i).GetChild(3).gameObject.SetActive(false);
            }
            if (infos[cutnumber, 9] != "")  //限制车型
            {
                infoView.GetChild(i).GetChild(4).GetComponent<Text>().text = "车型限制: " + GameTempDate.carName[int.Parse(infos[cutnumber, 9])];
                infoView.GetChild(i).GetChild(2).GetChild(8).GetComponent<Image>().sprite = carIcon[int.Parse(infos[cutnumber, 9])];
                // An unlocked car gets no lock badge or limit text, though its icon is still set
                // above.
                if (GameTempDate.carUnlockNum[int.Parse(infos[cutnumber, 9])] == 1)
                {
                    infoView.GetChild(i).GetChild(5).gameObject.SetActive(false);
                    infoView.GetChild(i).GetChild(4).GetComponent<Text>().text = "";
                }
                else
                {
                    infoView.GetChild(i).GetChild(5).gameObject.SetActive(true);
                    infoView.GetChild(i).GetChild(5).GetChild(0).GetComponent<Image>().sprite = carIcon[int.Parse(infos[cutnumber, 9])];
                }
            }
            else
            {
                infoView.GetChild(i).GetChild(5).gameObject.SetActive(false);
                infoView.GetChild(i).GetChild(4).GetComponent<Text>().text = "";
                // Cards without a limit show carIcon[0] in the car slot.
                infoView.GetChild(i).GetChild(2).GetChild(8).GetComponent<Image>().sprite = carIcon[0];
            }
        }
    }

    //重置地图信息
    public void ResetMapViewInfo(string[,] info, Transform lvs, int lvNum, List<int> RLevel, int startNumber)
    {
        // Returns until MapchooseInit has built the cards, so the type1/type2 branch can call this
        // safely before level data arrives.
        if(notInitMap)
        {
            return;
        }
        // Refreshes only the car-limit parts of each card, used after a car may have been
        // unlocked.
        for (int i = 0; i < lvNum; i++)
        {
            int cutnumber = RLevel[i] - startNumber;
            // Unlike UpdateLvInfos, the limit text is kept here even when the car is unlocked;
            // only the lock badge is hidden.
            if (info[cutnumber, 9] != "")
            {
                lvs.GetChild(i).GetChild(4).GetComponent<Text>().text = "车型限制: " + GameTempDate.carName[int.Parse(info[cutnumber, 9])];
                lvs.GetChild(i).GetChild(2).GetChild(8).GetComponent<Image>().sprite = carIcon[int.Parse(info[cutnumber, 9])];
                // carUnlockNum value 1 means owned, so the lock badge disappears.
                if (GameTempDate.carUnlockNum[int.Parse(info[cutnumber, 9])] == 1)
                {
                    lvs.GetChild(i).GetChild(5).gameObject.SetActive(false);
                }
                else
                {
                    lvs.GetChild(i).GetChild(5).gameObject.SetActive(true);
                    lvs.GetChild(i).GetChild(5).GetChild(0).GetComponent<Image>().sprite = carIcon[int.Parse(info[cutnumber, 9])];
                }
            }
            else
            {
                lvs.GetChild(i).GetChild(5).gameObject.SetActive(false);
                lvs.GetChild(i).GetChild(4).GetComponent<Text>().text = "";
                lvs.GetChild(i).GetChild(2).GetChild(8).GetComponent<Image>().sprite = carIcon[0];
            }
        }
    }
    /// <summary>
    /// Shared click handler: the clicked object's name before the first underscore picks the
    /// action, and the part after it carries an index, as in "Skin_3" or "load_5".
    /// </summary>
    public void A_ClickBottom()
    {
        // With nothing selected it returns before any branch and before the click sound.
        if (EventSystem.current.currentSelectedGameObject==null)
        {
            return;
        }
        Transform _gCurUI = EventSystem.current.currentSelectedGameObject.transform;
        // A name with no underscore uses the whole name as the key; names that match no case still
        // play the click sound.
        switch (_gCurUI.name.Split('_')[0]) //UI0名字
        {
            case "CreateCMP":
                // Names need at least two characters here, while the A_TextHint handlers only flag
                // an empty name, so a one-character name passes the live hint but is rejected on
                // submit.
                if (Cmpnames[0].text.Length > 1 && Cmpnames[1].text.Length > 1)
                {
                    CreateCmpPlane.transform.GetChild(0).gameObject.SetActive(false);
                    CreateCmpPlane.transform.GetChild(1).gameObject.SetActive(true);
                    GameDataManager.SetInt("icon1", twoIconsImgs[0]);
                    GameDataManager.SetInt("icon2", twoIconsImgs[1]);
                    GameDataManager.SetString("CmpName", Cmpnames[0].text);
                    GameDataManager.SetString("PlayerName", Cmpnames[1].text);
                    GameDataManager.SetBool("hasCreateCmp3", true);
                    CmpName[0].text = GameDataManager.GetString("PlayerName");
                    CmpName[1].text = GameDataManager.GetString("PlayerName");
                    UIIcon[0].sprite = PeopleImg[GameDataManager.GetInt("icon2")];
                    UIIcon[1].sprite = CmpImg[GameDataManager.GetInt("icon1")];
                    PlayerCtr.Instance.SetBody();
                    if (Cmpnames[0].text == "CHEAT_CODE_PLACEHOLDER")
                    {
                        GameTempDate.money += 8000000;
                        GameTempDate.diamond += 1000000;
                    }
                }
                else
                {
                    // Both hints show the same too-short message, whichever name failed.
                    hint[0].text = "名字过短!";
                    hint[1].text = "名字过短!";
                }
                break;

            // Both mode buttons open the same map screen. The badges are refreshed for cars
            // unlocked since the cards were drawn, and an expired period starts a reroll.
            case "type1":
            case "type2":
                MapChoose.gameObject.SetActive(true);
                exitChoosePanel.gameObject.SetActive(true);
                GameTempDate.UmengEvent("sj_click_jdms");
                GameTempDate.mTimeSpan = System.DateTime.Now - GameTempDate.msTime;
                //更新港城广州上海各个关卡 map状态
                ResetMapViewInfo(GameTempDate.lvinfo, lvInfos, GameTempDate.mlevelNum,GameTempDate.RLevel, 0);
                ResetMapViewInfo(GameTempDate.guangzhouLvinfo, guangzhoulvInfos, GameTempDate.mGuangzhoulevelNum, GameTempDate.RGuangZhouLevel, 16);
                ResetMapViewInfo(GameTempDate.shanghaiLvinfo, shanghailvInfos, GameTempDate.mShanghailevelNum, GameTempDate.RShangHaiLevel, 28);
                // The span was recomputed just above, so the test uses the current time.
                if (GameTempDate.mTimeSpan.TotalMinutes >= GameTempDate.mlevelupdateTime)
                {
                    StartCoroutine("ResetRandDate");
                }
                break;
            case "dj": GameTempDate.UmengEvent("sj_click_dj"); break; //电竞 
            // Hides the resume prompt two levels up from the clicked button.
            case "giveUPlastScene":
                _gCurUI.parent.parent.gameObject.SetActive(false);
                break;  //关闭上次场景
            case "loadPlastScene":
                {
                    // Takes the scene saved as "SceneIndex" and flags a resumed run before
                    // loading.
                    GameTempDate.isLoadLaetScnen = true;
                    GameTempDate.SceneIndex = GameDataManager.GetInt("SceneIndex");
                    LaodScene();
                }break; //加载上次场景

            // Turns the card slot and active city tab into a scene. Example: tab "2" and card
            // load_3 read RGuangZhouLevel[2]; if that is 20, SceneIndex is 21 and the table row is
            // 21 - 16 - 1 = 4.
            case "load":
                {
                    GameTempDate.isStartLevel = false;
                    // The card number is 1-based, hence the -1 when indexing the shuffled list.
                    int _Levelindex = int.Parse(_gCurUI.name.Split('_')[1]);
                    int _lvtindex = 0;
                    // The active toggle's name must parse as 1, 2 or 3 to select the city;
                    // TryParse leaves 0 on failure.
                    foreach (var item in toggleGroup.ActiveToggles())
                    {
                        if (item.isOn)
                        {
                            int.TryParse(item.gameObject.name, out _lvtindex);
                            break;
                        }
                    }
                    // Converts the 1-based tab number to an index into the three parallel lists
                    // below.
                    _lvtindex -= 1;
                    List<List<int>> _allList = new List<List<int>> {GameTempDate.RLevel,GameTempDate.RGuangZhouLevel,GameTempDate.RShangHaiLevel };
                    List<string[,]> _allLvs = new List<string[,]> { GameTempDate.lvinfo, GameTempDate.guangzhouLvinfo, GameTempDate.shanghaiLvinfo };
                    int[] rIndexs = new int[] { 0, 16, 28 };
                    // Level values are scene numbers minus one, so +1 gives the build index
                    // LaodScene loads.
                    GameTempDate.SceneIndex = _allList[_lvtindex][_Levelindex - 1] + 1;
                    // Removes the city offset and the +1 again to get the row in that city's
                    // table.
                    int lvIndex = GameTempDate.SceneIndex - rIndexs[_lvtindex] - 1;
                    GameTempDate.curUseLvinfo = _allLvs[_lvtindex];
                    GameTempDate.curUseLvIndex = lvIndex;
                    // An empty column 9 means any car may drive; column 10 "1" then asks whether
                    // to play it as a star level.
                    if (_allLvs[_lvtindex][lvIndex, 9] == "")//关卡不限制车
                    {
                        isXianDingLv = false;
                        if (_allLvs[_lvtindex][lvIndex, 10] == "1")//下一关是否是限制车
                        {
                            startLevel.SetActive(true);
                        }
                        else
                        {
                            LaodScene();
                        }
                    }
                    else
                    {
                        // A limited level starts only with an owned car, switching to it first if
                        // another car is selected.
                        if (GameTempDate.carUnlockNum[int.Parse(_allLvs[_lvtindex][lvIndex, 9])] == 1)//解锁的车
                        {
                            isXianDingLv = true;
                            // Skips ChangeCar when the required car is already in use.
                            if (GameTempDate.carIndex != int.Parse(_allLvs[_lvtindex][lvIndex, 9]))
                            {
                                PrefabsClone.Instance.ChangeCar(int.Parse(_allLvs[_lvtindex][lvIndex, 9]));
                            }
                            if (_allLvs[_lvtindex][lvIndex, 10] == "1")//下一关是否是限制车
                            {
                                startLevel.SetActive(true);
                            }
                            else
                            {
                                LaodScene();
                            }
                        }
                        else//未解锁的车
                        {
                            // Locked car: nothing loads and the player is pointed to the shop.
                            GameTempDate.ShowToast("请前往商城解锁当前关卡限制车型~");
                        }
                    }
                }break; //进入地图
            // Opens the customization view and redraws the grids for the current car's locks and
            // skin sprites.
            case "carChange":
                {
                    exitChoosePanel.gameObject.SetActive(true);
                    MainUI.gameObject.SetActive(false);
                    PaintIn3D.gameObject.SetActive(true);
                    GameTempDate.UmengEvent("sj_click_gz");
                    DIYPanelChoose();
                    ResetCarSkinIcon();
                }break; //进入改装
            // Plays the chosen level without the star mode.
            case "nomalLeve":
                {
                    startLevel.SetActive(false);
                    LaodScene();
                }break; //普通模式
            // A star ticket is spent if any are held, otherwise a rewarded video is shown and the
            // level starts only from its callback. The dialog closes at once either way.
            case "startLevel":
                {
                    // STARTICKET indexes the props array that exitToMainUI saves as "porpsNum".
                    if (GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.STARTICKET] > 0)
                    {
                        GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.STARTICKET] -= 1;
                        GameTempDate.isStartLevel = true;
                        LaodScene();
                    }
                    else
                    {
                        // The lambda runs only when showVideoAd calls it, so no level loads if it
                        // never does.
                        TELVETRO_SDK.ins.showVideoAd(TELVETRO_SDK.DJId, () =>
                        {
                            GameTempDate.isStartLevel = true;
                            LaodScene();
                         });
                    }
                    // Hidden right after the ad request, so the menu stays visible until the
                    // callback loads the scene.
                    startLevel.SetActive(false);
                }break;
            case "carChoose":
                {
                    exitChoosePanel.gameObject.SetActive(true);
                    MainUI.gameObject.SetActive(false);
                }break; //汽车选择
            // Closes the shop and map panels and commits pending choices: the temp color or skin
            // becomes the saved one for the current car, the temp car is applied, and money,
            // diamonds and props are stored.
            case "exitToMainUI":
                {
                    tyBtn.SetActive(false);
                    PaintIn3D.gameObject.SetActive(false);
                    MainUI.gameObject.SetActive(true);
                    MapChoose.gameObject.SetActive(false);
                    exitChoosePanel.gameObject.SetActive(false);
                    // skinOrcolor 0 means the car uses a solid color, so only the color choice is
                    // committed; otherwise only the skin choice is.
                    if(GameTempDate.skinOrcolor[GameTempDate.carIndex] == 0)
                    {
                        if (GameTempDate.tmpcolorNum != GameTempDate.colorCSNum[GameTempDate.carIndex])
                        {
                            GameTempDate.colorCSNum[GameTempDate.carIndex] = GameTempDate.tmpcolorNum;
                            PlayerCtr.Instance.ChangeSkinColor(GameTempDate.tmpcolorNum);
                        }
                    }
                    else
                    {
                        if (GameTempDate.tmpskinNum != GameTempDate.skinCSNum[GameTempDate.carIndex])
                        {
                            GameTempDate.skinCSNum[GameTempDate.carIndex] = GameTempDate.tmpskinNum;
                            PlayerCtr.Instance.ChangeSkin(GameTempDate.tmpskinNum);
                        }
                    }
                    //选择车型
                    PrefabsClone.Instance.ChangeCar(GameTempDate.cartmpIndex);
                    //保存数据
                    GameDataManager.SetInt("money", GameTempDate.money);
                    GameDataManager.SetInt("diamond", GameTempDate.diamond);
                    GameDataManager.SetIntArray("porpsNum", GameTempDate.porpsNum);
                }break; //退出主场景
            // Skin mode: sets cskinType 2, toggles ColorPanel and hides the tyBtn panel, so the
            // two pickers are never open together.
            case "tuanPanel": //纯色展示屏
                {
                    cskinType = 2;
                    ColorPanel.SetActive(!ColorPanel.activeSelf);
                    if (ColorPanel.activeSelf)
                    {
                        if (tyBtn.activeSelf)
                        {
                            tyBtn.SetActive(false);
                        }
                    }
                    ResetCarSkinIcon(); //皮肤界面图片更换
                    DIYPanelChoose();   //锁状态改变
                }break;
            // Color mode: sets cskinType 1 and toggles tyBtn, which holds SkinColorPanel, closing
            // ColorPanel if it is open.
            case "colorpanel":   //纯色
                {
                    cskinType = 1;
                    tyBtn.SetActive(!tyBtn.activeSelf);
                    if (tyBtn.activeSelf)
                    {
                        if (ColorPanel.activeSelf)
                        {
                            ColorPanel.SetActive(false);
                        }
                    }
                    DIYPanelChoose();   //锁状态改变
                }break;
            // Opens the icon picker for the company slot; "cicon2" opens it for the personal slot.
            case "cicon1": //企业图标
                    {
                        cIconType = 1; //企业图标
                        IconPanel.gameObject.SetActive(true);
                    }break;
            case "cicon2": //个人图标
                    {
                        cIconType = 2; //个人图标
                        IconPanel.gameObject.SetActive(true);
                    }
                    break;
            // Records the picked icon index in the slot cIconType chose and moves the highlight;
            // the preview changes only on "changIcon".
            case "Icon":
                {
                    // The index after the underscore must be valid for CmpImg or PeopleImg,
                    // because "changIcon" indexes those arrays with it.
                    int index = int.Parse(_gCurUI.name.Split('_')[1]);
                    if (cIconType == 1)
                    {
                        twoIconsImgs[0] = index;
                    }
                    else
                    {
                        twoIconsImgs[1] = index;
                    }
                    Mui_IconChooseView.Instance.ChangeChoose(index);
                }
                break;
            // Closes the picker and applies the stored index to the matching preview image.
            case "changIcon":
                    IconPanel.gameObject.SetActive(false);
                if(cIconType==1)
                {
                    twoIcons[0].sprite = CmpImg[twoIconsImgs[0]];
                }
                else
                {
                    twoIcons[1].sprite = PeopleImg[twoIconsImgs[1]];
                }
                    break;
            // Skins preview on the car at once. Only an unlocked skin becomes the temp choice that
            // exitToMainUI commits; a locked one brings up the unlock button instead.
            case "Skin":              //汽车皮肤選擇
                {
                    Debug.Log("curUIName:" + _gCurUI.name);
                    int skinIndex = int.Parse(_gCurUI.name.Split('_')[1]);
                    // Applied even when locked, so the player sees the skin before buying.
                    PlayerCtr.Instance.ChangeSkin(skinIndex);
                    // SkinsNum_cs is indexed by car and then by skin slot; 1 means unlocked.
                    if (GameTempDate.SkinsNum_cs[GameTempDate.carIndex][skinIndex] == 1) //解锁
                    {
                        GameTempDate.tmpskinNum = skinIndex; //临时变量
                        UnlockBtn(true, 0, 0);
                    }
                    else
                    {
                        UnlockBtn(false, 1, skinIndex);
                    }
                }break;
            // Same flow as "Skin" but for solid colors, using SColorNum_cs and unlock type 2.
            case "Color":  //纯色
                {
                    int colorIndex = int.Parse(_gCurUI.name.Split('_')[1]);
                    PlayerCtr.Instance.ChangeSkinColor(colorIndex);
                    if (GameTempDate.SColorNum_cs[GameTempDate.carIndex][colorIndex] == 1) //解锁
                    {
                        GameTempDate.tmpcolorNum = colorIndex; //临时变量
                        UnlockBtn(true, 0, 0);
                    }
                    else
                    {
                        UnlockBtn(false, 2, colorIndex);
                    }
                }break;
            // Buys whichever item UnlockBtn last recorded in s_type and s_index.
            case "unlockBtn":              //汽车皮肤 色块
                UnlockClick();
                break;
            // Enables the daily gift button only when CheckTodyIsOneDay says the "everydayGift"
            // key allows a claim today.
            case "jl": //每日奖励
                if (GameTempDate.CheckTodyIsOneDay("everydayGift"))
                {
                    everyBtns[0].interactable = true;
                }
                else
                {
                    everyBtns[0].interactable = false;
                }
                break;
            // The gift is paid in ADvideoOver(0), which also stores the claim time under
            // "everydayGift".
            case "edGet":
                TELVETRO_SDK.ins.showVideoAd(TELVETRO_SDK.MRJLId, () =>
                {
                    ADvideoOver(0);
                    // Marks the one-time reward that CheckShowPanel index 2 checks.
                    PlayerPrefs.SetInt("IsReceiveReward",1); //金币+5000 钻石+30
                });

                break;

            case "money": GetCoins.Instance.ShowGetPanel(0);break; //金币界面
            case "diamond": GetCoins.Instance.ShowGetPanel(1);break; //钻石界面
            // Toggles the car list, the sibling at child 1 of the button's parent.
            case "cars":
                {
                    _gCurUI.parent.GetChild(1).gameObject.SetActive(!_gCurUI.parent.GetChild(1).gameObject.activeSelf);
                }break;//打开车辆选择列表
            // Car list entries are named "carc_N", where N is the car index, matching the clone
            // names in carChooseInit.
            case "carc":
                {
                    int index = int.Parse(_gCurUI.name.Split('_')[1]);
                    PrefabsClone.Instance.ChangeCar(index);
                    ChangeChooseView();
                }break; //滚动选择界面
            // Steps to the next car and wraps: with 5 cars, index 4 goes to 0.
            case "carDown":
                {
                    // ChangeCar is given any car, locked or not; ChangeChooseView then shows the
                    // lock and price for a locked one.
                    PrefabsClone.Instance.ChangeCar((GameTempDate.carIndex + 1) % GameTempDate.carUnlockNum.Length);  //车辆皮肤
                    ChangeChooseView();
                }break;//integer下翻
            // Steps to the previous car, wrapping from 0 to the last index.
            case "carTup":
                {
                    if (GameTempDate.carIndex == 0) PrefabsClone.Instance.ChangeCar(GameTempDate.carUnlockNum.Length - 1);
                    else PrefabsClone.Instance.ChangeCar(GameTempDate.carIndex - 1);
                    ChangeChooseView();           //车辆皮肤
                }break;//integer上翻
            // Redraws after the purchase so the lock overlay and price button update.
            case "unlockCarBtn":                  //解锁汽车
                {
                    unlockCarBtnClick();
                    ChangeChooseView();
                }
                break;
            // Adds 5000 diamonds and 500000 coins and refreshes the display.
            case "addmz":
                GameTempDate.adddiamond(5000);
                GameTempDate.addMoney(500000);
                UpdateCoin();
                break;
            // Uses the cached config when the start-up fetch succeeded; otherwise fetches it now,
            // or shows a network error toast when offline.
            case "CDkbtn":
                if (GameTempDate.NetworkOk)
                {
                    CheckCDKNums();
                }else
                {
                    // The break leaves the switch, so the click sound still plays.
                    if(Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        GameTempDate.ShowToast("网络错误无法兑换");
                        break;
                    }
                    StartCoroutine("CheckCDK");
                }
                break;
            // A video lets the player reroll the level lists before the period ends.
            case "resetTime":
                TELVETRO_SDK.ins.showVideoAd(TELVETRO_SDK.OthrerId, () =>
                {
                    StartCoroutine("ResetRandDate");
                });
                break;
        }
        // Plays for every matched or unmatched name; only the early return above skips it.
        Sounds[1].Play();
    }
    /// <summary>
    /// Tweens the preview camera's field of view over one second to the entry for the given car
    /// index, which must be below the 15 entries in CameraFivew.
    /// </summary>
    public void UpdateCameraFview(int cIndex)
    {
        showCamera.DOFieldOfView(CameraFivew[cIndex], 1);
    }
    /// <summary>
    /// Pays out after a rewarded video. Type 0 is the daily gift, 1 adds 2000 coins, 2 adds 10
    /// diamonds and 3 unlocks the pending skin or color; each case re-enables its button where
    /// needed, and all refresh the coin display.
    /// </summary>
    public void ADvideoOver(int _ADType)
    {
        switch (_ADType)
        {
            case 0:
                // Stores the claim time as text; the "jl" branch reads this key through
                // CheckTodyIsOneDay.
                PlayerPrefs.SetString("everydayGift", System.DateTime.Now.ToString());
                GameTempDate.adddiamond(30);
                GameTempDate.addMoney(5000);
                everyBtns[0].interactable = false;
                GameTempDate.ShowToast("获得: 金币+  " + 5000 + "  钻石+  " + 30);
                break;
            case 1:
                GameTempDate.addMoney(2000);
                everyBtns[4].interactable = true;
                break;
            case 2:
                GameTempDate.adddiamond(10);
                everyBtns[5].interactable = true;
                break;
            // Uses s_type and s_index left by the last UnlockBtn call, so another item clicked
            // while the video plays changes what gets unlocked.
            case 3:
                SaveSkins();
                everyBtns[6].interactable = true;
                break;
            default:
                break;
        }
        UpdateCoin();
    }
    /// <summary>
    /// Re-enables the same buttons as ADvideoOver without paying anything.
    /// </summary>
    public void skipADvide(int _ADType)
    {
        switch (_ADType)
        {
            case 0:
                everyBtns[0].interactable = true;
                break;
            case 1:
                everyBtns[4].interactable = true;
                break;
            case 2:
                everyBtns[5].interactable = true;
                break;
            case 3:
                everyBtns[6].interactable = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Records the pending item and shows how it can be unlocked: even slots by video, odd slots by
    /// coins. Skin prices use num = slot / 2, rounded down: slot 1 costs 10000, slot 3 costs 12000,
    /// slot 5 costs 2000 + 2000 × 2 = 6000 and slot 7 costs 8000. Every odd color slot costs 2000.
    /// </summary>
    private void UnlockBtn(bool _isunlock, int _type, int _index)
    {
        // Kept even when the item is already unlocked, which hides the button and makes the stored
        // values harmless.
        s_type = _type;
        s_index = _index;
        unlockBtn.transform.GetChild(0).gameObject.SetActive(false);
        unlockBtn.transform.GetChild(1).gameObject.SetActive(false);
        if (_isunlock)
        {
            unlockBtn.SetActive(false);
        }
        else
        {
            unlockBtn.SetActive(true);
            // Even slots, including 0, show only the video label.
            if (_index % 2 == 0)
            {
                unlockBtn.transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                unlockBtn.transform.GetChild(0).gameObject.SetActive(true);
                // Truncates, so slots 5 and 4 both give 2, but only odd slots reach here.
                int num = (int)(_index * 0.5f);
                if (_type == 1)
                {
                    // Skin slots below 5 start from a 10000 base and later slots from 2000.
                    if (_index < 5)
                    {
                        unlockBtn.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = (10000 + 2000 * num).ToString();
                    }
                    else
                    {
                        unlockBtn.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = (2000 + 2000 * num).ToString();
                    }
                }
                else
                {
                    // Colors have one flat price.
                    unlockBtn.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "2000";
                }
            }
        }
    }
    /// <summary>
    /// Unlocks the pending item. Even slots go through a video and then ADvideoOver(3); odd slots
    /// charge the coin price and open the coin shop when coins fall short.
    /// </summary>
    private void UnlockClick()
    {
        // Reads the price back from the label UnlockBtn wrote, so the charged amount always
        // matches what is shown. The label must hold integer text, because int.Parse runs on every
        // click.
        int num = int.Parse(unlockBtn.transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
        // Uses the same even/odd split as UnlockBtn to choose video or coins.
        if (s_index % 2 == 0)
        {
            //看广告解锁
            TELVETRO_SDK.ins.showVideoAd(TELVETRO_SDK.SCId, () =>
             {
                 ADvideoOver(3);//广告
             });
        }
        else
        {
            // Coins are taken before SaveSkins saves all data, so the lower balance is stored with
            // the unlock.
            if (GameTempDate.money >= num)
            {
                GameTempDate.money -= num;
                SaveSkins();
                DIYPanelChoose();
            }
            else
            {
                GetCoins.Instance.ShowGetPanel(0);
            }
        }
        UpdateCoin();
    }
    /// <summary>
    /// Marks the pending item unlocked, makes it the car's saved skin or color, syncs the temp
    /// choices, sends the purchase event and saves everything.
    /// </summary>
    private void SaveSkins()
    {
        unlockBtn.SetActive(false);
        if (s_type == 1)
        {
            GameTempDate.SkinsNum_cs[GameTempDate.carIndex][s_index] = 1;
            etname = "sj_buy_skin" + s_index;
            GameTempDate.skinCSNum[GameTempDate.carIndex] = s_index;
            // Skin slots below 5 also send a separate event.
            if(s_index<5)
            {
                GameTempDate.UmengEvent("sj_buy_DIYskin");
            }
        }
        else
        {
            GameTempDate.SColorNum_cs[GameTempDate.carIndex][s_index] = 1;
            etname = "sj_buy_color" + s_index;
            GameTempDate.colorCSNum[GameTempDate.carIndex] = s_index;
        }
        // Syncs both temp choices to the saved ones, so exitToMainUI does not overwrite the new
        // unlock with an older pending choice.
        GameTempDate.tmpskinNum = GameTempDate.skinCSNum[GameTempDate.carIndex];                      //临时变量
        GameTempDate.tmpcolorNum = GameTempDate.colorCSNum[GameTempDate.carIndex];
        GameTempDate.UmengEvent(etname);
        // Persists the unlock flags before the grid is redrawn.
        GameTempDate.SaveAllDate();
        DIYPanelChoose();
    }

    /// <summary>
    /// Clones 12 slots after the template, giving 13 named "Skin_1" to "Skin_12" after the
    /// template. Sprites come from a block of 13 per car: for car 2, slot 4 uses SkinSprite[4 + 2 ×
    /// 13] = SkinSprite[30].
    /// </summary>
    public void SkinInit()
    {
        for (int i = 1; i < 13; i++)
        {
            Transform _SkinPanel = Instantiate(SkinChoosePanel.GetChild(0));
            _SkinPanel.parent = SkinChoosePanel;
            _SkinPanel.localScale = Vector3.one;
            // The template slot 0 keeps its own sprite here; ResetCarSkinIcon later sets all 13.
            _SkinPanel.GetChild(0).GetComponent<Image>().sprite = SkinSprite[i + GameTempDate.carIndex * 13];
            _SkinPanel.name = "Skin_" + i;
        }
        // Starts the temp choices from the saved ones, so leaving without picking changes nothing.
        GameTempDate.tmpskinNum = GameTempDate.skinCSNum[GameTempDate.carIndex];                      //临时变量
        GameTempDate.tmpcolorNum = GameTempDate.colorCSNum[GameTempDate.carIndex];
    }

    /// <summary>
    /// Swaps all 13 skin slot images to the current car's block; SkinSprite needs 13 entries for
    /// every car index.
    /// </summary>
    public void ResetCarSkinIcon()
    {
        for (int i = 0; i < 13; i++)
        {
            SkinChoosePanel.GetChild(i).GetChild(0).GetComponent<Image>().sprite = SkinSprite[i + GameTempDate.carIndex * 13];
        }
    }

    /// <summary>
    /// Clones 12 color slots named "Color_1" to "Color_12", tinted from busSkincolor[1] to [12];
    /// the template slot 0 keeps its prefab color.
    /// </summary>
    public void colorInit()
    {
        for (int i = 1; i < 13; i++)
        {
            Transform _SkinPanel = Instantiate(SkinColorPanel.GetChild(0));
            _SkinPanel.parent = SkinColorPanel;
            _SkinPanel.localScale = Vector3.one;
            _SkinPanel.name = "Color_" + i;
            _SkinPanel.GetChild(0).GetComponent<Image>().color = busSkincolor[i];
        }
    }

    /// <summary>
    /// Clones one list entry per car after the template, so child index equals car index, which
    /// ChangeChooseView relies on.
    /// </summary>
    public void carChooseInit()
    {
        GameTempDate.cartmpIndex = GameTempDate.carIndex;
        // Starts at 1 because the template itself is car 0.
        for (int i = 1; i < GameTempDate.carUnlockNum.Length; i++)
        {
            Transform _chooseCarIcon = Instantiate(ChooseCarPanel.GetChild(0));
            _chooseCarIcon.GetChild(1).GetComponent<Image>().sprite = carIcon[i];
            _chooseCarIcon.parent = ChooseCarPanel;
            _chooseCarIcon.localScale = Vector3.one;
            _chooseCarIcon.name = "carc_" + i;
            _chooseCarIcon.GetChild(3).GetComponent<Text>().text = GameTempDate.carName[i];
        }
        // Draws the selection and lock state for the current car right away.
        ChangeChooseView();
    }
    /// <summary>
    /// Redraws the car list and unlock button for the current car. Only an owned car becomes the
    /// temp car, so browsing locked cars leaves the car that exitToMainUI will apply unchanged.
    /// </summary>
    private void ChangeChooseView()
    {
        // Temp skin and color follow the owned car's saved choices, so exitToMainUI commits no
        // stale values from another car.
        if (GameTempDate.carUnlockNum[GameTempDate.carIndex] == 1)   //车辆皮肤
        {
            GameTempDate.cartmpIndex = GameTempDate.carIndex;//临时变量
            GameTempDate.tmpskinNum = GameTempDate.skinCSNum[GameTempDate.carIndex];                      //临时变量
            GameTempDate.tmpcolorNum = GameTempDate.colorCSNum[GameTempDate.carIndex];                    //临时变量
        }
        for (int i = 0; i < GameTempDate.carUnlockNum.Length; i++)
        {
            if (GameTempDate.carIndex == i)
            {
                ChooseCarPanel.GetChild(i).GetChild(0).gameObject.SetActive(true);
            }
            else
            {
                ChooseCarPanel.GetChild(i).GetChild(0).gameObject.SetActive(false);
            }
            // Child 2 is the lock overlay, shown while carUnlockNum is 0.
            if (GameTempDate.carUnlockNum[i] == 0)
            {
                ChooseCarPanel.GetChild(i).GetChild(2).gameObject.SetActive(true);
            }
            else
            {
                ChooseCarPanel.GetChild(i).GetChild(2).gameObject.SetActive(false);
            }
        }
        if (GameTempDate.carUnlockNum[GameTempDate.carIndex] == 1)
        {
            unlockCarBtn.SetActive(false);
        }
        else
        {
            unlockCarBtn.SetActive(true);
            // Conditions above 10000 show the first (coin) label; all others show the second, as
            // unlockCarBtnClick charges them.
            if (GameTempDate.carUnlockCondition[GameTempDate.carIndex] > 10000)
            {
                unlockCarBtn.transform.GetChild(1).gameObject.SetActive(false);
                unlockCarBtn.transform.GetChild(0).gameObject.SetActive(true);
                unlockCarBtnText[0].text = GameTempDate.carUnlockCondition[GameTempDate.carIndex] + "";
            }
            else
            {
                unlockCarBtn.transform.GetChild(0).gameObject.SetActive(false);
                unlockCarBtn.transform.GetChild(1).gameObject.SetActive(true);
                unlockCarBtnText[1].text = GameTempDate.carUnlockCondition[GameTempDate.carIndex] + "";
            }
        }
    }
    /// <summary>
    /// Buys the current car. A condition above 10000 is a coin price (30000 takes 30000 coins) and
    /// anything else a diamond price (200 takes 200 diamonds). Success marks the car owned, saves
    /// it and updates the city masks; a shortfall opens the matching shop.
    /// </summary>
    private void unlockCarBtnClick()
    {
        // The same 10000 threshold that ChangeChooseView uses to pick the label.
        if (GameTempDate.carUnlockCondition[GameTempDate.carIndex] > 10000)
        {
            if (GameTempDate.money >= GameTempDate.carUnlockCondition[GameTempDate.carIndex])
            {
                GameTempDate.money -= GameTempDate.carUnlockCondition[GameTempDate.carIndex];
                GameTempDate.carUnlockNum[GameTempDate.carIndex] = 1;
                GameTempDate.cartmpIndex = GameTempDate.carIndex;
                GameTempDate.UmengEvent("sj_buy_car" + GameTempDate.carIndex);
                GameTempDate.SaveAllDate();
                GameDataManager.SetIntArray("carUnlockNum", GameTempDate.carUnlockNum);
                // A new car may open Guangzhou or Shanghai.
                UpeateLevelMakeViable();
            }else
            {
                GetCoins.Instance.ShowGetPanel(0);
            }
        }
        else
        {
            if (GameTempDate.diamond >= GameTempDate.carUnlockCondition[GameTempDate.carIndex])
            {
                GameTempDate.diamond -= GameTempDate.carUnlockCondition[GameTempDate.carIndex];
                GameTempDate.carUnlockNum[GameTempDate.carIndex] = 1;
                GameTempDate.UmengEvent("sj_buy_car" + GameTempDate.carIndex);
                GameTempDate.SaveAllDate();
                GameTempDate.cartmpIndex = GameTempDate.carIndex;
                GameDataManager.SetIntArray("carUnlockNum", GameTempDate.carUnlockNum);
                UpeateLevelMakeViable();
            }
            else
            {
                GetCoins.Instance.ShowGetPanel(1);
            }
        }
        UpdateCoin();
    }

    /// <summary>
    /// Counts owned cars: Guangzhou needs 4 and Shanghai 7. For example, 5 owned cars open
    /// Guangzhou while Shanghai stays masked.
    /// </summary>
    private void UpeateLevelMakeViable()
    {
        int _num = 0;
        for (int i = 0; i < GameTempDate.carUnlockNum.Length; i++)
        {
            if (GameTempDate.carUnlockNum[i] == 1)
            {
                _num++;
            }
        }
        // showResetTimeBtn reads these masks to hide the reset button for a locked city.
        guangzhouLevelMask.SetActive(_num < 4);
        shanghaiLevelMask.SetActive(_num < 7);
    }

    /// <summary>
    /// Redraws the active grid for the current car: child 1 marks the saved choice and child 2 is
    /// the lock. The unlock table needs at least as many entries as the grid has slots.
    /// </summary>
    public void DIYPanelChoose()
    {
        int index = GameTempDate.colorCSNum[GameTempDate.carIndex];
        lockNum = GameTempDate.SColorNum_cs[GameTempDate.carIndex];
        diypanel = SkinColorPanel;
        // cskinType 2 switches from colors to skins, using their saved index, unlock table and
        // grid.
        if (cskinType == 2)
        {
            index = GameTempDate.skinCSNum[GameTempDate.carIndex];
            lockNum = GameTempDate.SkinsNum_cs[GameTempDate.carIndex];
            diypanel = SkinChoosePanel;
        }
        for (int i = 0; i < diypanel.childCount; i++)
        {
            diypanel.GetChild(i).GetChild(1).gameObject.SetActive(false);
            diypanel.GetChild(i).GetChild(2).gameObject.SetActive(true);
            // Marks the saved choice, not the temp preview.
            if (i == index)
            {
                diypanel.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }
            // Locks start shown on every slot and are hidden only where the table holds 1.
            if (1 == lockNum[i])
            {
                diypanel.GetChild(i).GetChild(2).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Freezes the player car's body, keeps the car object across the scene change, sends the
    /// level-start events and starts loading SceneIndex asynchronously behind the loading view.
    /// </summary>
    public void LaodScene()
    {
        // Makes the body kinematic so physics does not move the car while the scene changes.
        PlayerCtr.Instance.trig.isKinematic = true;
        // Keeps the car through LoadSceneAsync; without this it would be destroyed with the menu
        // scene.
        DontDestroyOnLoad(PrefabsClone.Instance.playerCar);
        //UII打开关卡进入游戏 数据统计
        string etName1 = "sj_startone_lv" + GameTempDate.SceneIndex;
        // Two events per start: UmengEventOnce gets the "startone" name and UmengEvent the "start"
        // name.
        string etName2 = "sj_start_lv" + GameTempDate.SceneIndex;
        GameTempDate.UmengEventOnce(etName1);
        GameTempDate.UmengEvent(etName2);
        LoadView.SetActive(true);
        // The async operation is not kept, so nothing here waits on or tracks its progress.
        SceneManager.LoadSceneAsync(GameTempDate.SceneIndex);
        if (GameTempDate.isStartLevel)
        {
            GameTempDate.UmengEvent("sj_start_star_lv");
        }
        if (isXianDingLv)
        {
            GameTempDate.UmengEvent("sj_start_XianDing_lv");
        }
    }

    /// <summary>
    /// Live hint for the company name; it flags only an empty name, while CreateCMP needs at least
    /// two characters.
    /// </summary>
    public void A_TextHint1()
    {
        if (Cmpnames[0].text.Length < 1)
        {
            hint[0].text = "名字过短!";
        }
        else
        {
            hint[0].text = "";
        }
    }

    /// <summary>
    /// The same live hint for the player name field.
    /// </summary>
    public void A_TextHint2()
    {
        if (Cmpnames[1].text.Length < 1)
        {
            hint[1].text = "名字过短!";
        }
        else
        {
            hint[1].text = "";
        }
    }
    /// <summary>
    /// True until MapchooseInit first builds the cards; ResetMapViewInfo returns while it is set.
    /// </summary>
    private bool notInitMap = true;
    /// <summary>
    /// Press state set by MoudeDown and MoudeUp; the two flags are always opposite, starting
    /// released.
    /// </summary>
    public bool mousDown;
    public bool mousUP = true;

    /// <summary>
    /// Event name built by SaveSkins from the item type and slot, as in "sj_buy_skin3".
    /// </summary>
    private string etname = "";
    /// <summary>
    /// Records a press; MoudeUp records the release.
    /// </summary>
    public void MoudeDown()
    {
        mousDown = true;
        mousUP = false;
    }
    public void MoudeUp()
    {
        mousDown = false;
        mousUP = true;
    }

    /// <summary>
    /// Redraws coin and diamond text from GameTempDate; it runs from the UpdateCoin event and after
    /// each purchase.
    /// </summary>
    public void UpdateCoin()
    {
        money.text = GameTempDate.money + "";
        diamond.text = GameTempDate.diamond + "";
    }

    /// <summary>
    /// Time left until the next reroll, kept between ticks for the countdown text.
    /// </summary>
    TimeSpan mInterval;//更新地图时间
    /// <summary>
    /// Runs once a second for the object's lifetime. It fires the UpdateCoin event and, while the
    /// map screen is open and data exists, rerolls when the period has run out and shows the time
    /// left.
    /// </summary>
    public IEnumerator OpenTimer()
    {
        while (true)
        {
            // Goes through the event system, so every UpdateCoin listener refreshes, not only this
            // one.
            EventCtrl.Instance.DispatchEvent(EventCtrlType.UpdateCoin);
            // The countdown only updates while the map screen is open.
            if (MapChoose.activeSelf)
            {
                if (GameTempDate.isInitMap)
                {
                    GameTempDate.mTimeSpan = System.DateTime.Now - GameTempDate.msTime;
                    // ResetRandDate resets msTime before its first yield, so the interval below
                    // already counts the new period and the next tick does not start it again.
                    if (GameTempDate.mTimeSpan.TotalMinutes >= GameTempDate.mlevelupdateTime)
                    {
                        StartCoroutine("ResetRandDate");
                    }
                    // Time left is msTime plus the period minus now: with a 60-minute period
                    // started 10 minutes ago it shows 00:50:00.
                    mInterval = GameTempDate.msTime.AddMinutes(GameTempDate.mlevelupdateTime) - System.DateTime.Now;
                    MapTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", mInterval.Hours, mInterval.Minutes, mInterval.Seconds) + " 后更新关卡";
                }
            }
            yield return new WaitForSeconds(1f);
        }
    }
    /// <summary>
    /// Shows text in this scene's own toast box.
    /// </summary>
    public void ShowToast(string str)
    {
        Toast.text = str;
        Toast.transform.parent.gameObject.SetActive(true);
        // CloseToast hides the toast 3 s later; an earlier toast's timer is stopped.
        StopCoroutine("CloseToast");
        StartCoroutine("CloseToast");
    }
    /// <summary>
    /// Started by name so ShowToast can stop an earlier timer by the same name.
    /// </summary>
    IEnumerator CloseToast()
    {
        yield return new WaitForSeconds(3);
        Toast.transform.parent.gameObject.SetActive(false);
    }
    /// <summary>
    /// Removes the UpdateCoin listener added in Start, so the event does not call into a destroyed
    /// object.
    /// </summary>
    private void OnDestroy()
    {
        EventCtrl.Instance.PopListener(EventCtrlType.UpdateCoin, UpdateCoin);
    }
}
