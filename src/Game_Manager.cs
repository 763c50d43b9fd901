/*
 * Runs one driving level of a bus game. It places the bus and the waiting passengers on a station
 * route chosen per scene, guides the driver with route lines and a minimap, and handles boarding,
 * drop-off and the results screen. Three percentage gauges in TpopUp.tInfopercentage are ticked by
 * OpenTimer, checked by Updatecarinfo, and refilled through timed service panels, items or
 * rewarded videos, all of which finish in CarREover. Index 0 follows the fuel tank, and index 2
 * drops in CarBodyChange and is restored with PlayerCtr.ReMesh. Start sets Instance, and CarInit
 * must run before curPath, the minimap and the route coroutines are used. Several coroutines are
 * started and stopped by their string name.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TurnTheGameOn.SimpleTrafficSystem;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game_Manager : MonoBehaviour
{
    /// <summary>
    /// Other values used below: 6 once drop-off begins. LoadLastScene treats anything above 2 as
    /// passengers already aboard, and complaint hints are ignored below 2.
    /// </summary>
    public int GameState = (int)GameTempDate.GameState.Playing;  //1 开始    2 上人    3 出发
    public static Game_Manager Instance;
    public Text playHint;
    public GameObject FpsDrag, RightBack;
    public Text time,Route_distance;
    public Transform wait_people, end_PointPeoplePos, BusStationPaths, startCarPoint, busSjt, Changcheng;
    public Transform[] peoples;
    /// <summary>
    /// pathline[0] is the short guide from the bus to the current target point; pathline[1] is the
    /// remaining route from that target to the last point.
    /// </summary>
    public LineRenderer[] pathline;
    public GameObject Engine_stateIMG,GetDdImg;
    public AudioClip[] sounds;
    public Sprite[] busIcon;
    public Image tbusIcon;
    [Space]
    public PlayerCarData Player_CarData;
    public Scrollbar gearBar;
    public Text diamondNum;

    public AudioClip[] BobaoPath;
    public AudioClip[] BobaoEndPath;
    public AudioClip[] BobaoRoad;

    public Text Toast;
    public Animator[] lights;
    /// <summary>
    /// A length in world units. Calibration_line sums the whole route into it, and after that each
    /// ResetRoaDPath replaces it with the remaining length from the point before the target to the
    /// end.
    /// </summary>
    private float s_distance;
    private Transform curPath;
    private List<Vector3> paintPos = new List<Vector3>();
    private List<Vector3> PathPos = new List<Vector3>();

    private Vector3 carRos = new Vector3(0, 0, 0);
    /// <summary>
    /// One-shot alert flags. Entries 0–2 arm the low warnings for gauges 0, 1 and 2, and entries
    /// 3–5 arm the matching empty-gauge emergency panels. Each flag is cleared when its alert fires
    /// and set again in CarREover.
    /// </summary>
    private bool[] hintcheck = new bool[] { true, true, true, true, true, true };

    private bool isInit;
    /// <summary>
    /// Raised once per GameTempDate.wts tick by OpenTimer and shown as hh:mm:ss, so 3725 reads
    /// 01:02:05.
    /// </summary>
    public int timer;
    /// <summary>
    /// Index of the next waiting passenger to animate. Both PeoPleTOCarAni and PeoPleOutCarAni
    /// advance it, and toUpCar sets it back to 0.
    /// </summary>
    private int peopleNum;
    public Transform lightUI;

    [Space]
    public RePop_Up TpopUp;

    [System.Serializable]
    public class PlayerCarData
    {
        public int CControlspeed = 80;
        public GameObject speedPanel;
        public int miniMapState;
        public float curspeed;
        public float gasR;
        public float breakR;
        public Text CControlText;
        public Text engine_Text;
        public bool engineState;
        public bool activeCControl;
        public bool[] car_check = new bool[4];
        public bool[] AniisPlaying = new bool[4];
        public Transform miniMap_carPOS, miniMap;
        public Camera m_camera, MiniMapCamera;
        public Transform Paths;
        public GameObject BigMiniMap;
        public Image[] tdoor;
    }

    [System.Serializable]
    public class RePop_Up
    {
        public Transform Pop_Up;
        public Text[] threeInfo;
        public Image[] Pop1_img;
        public Sprite[] Pop1_Images;
        /// <summary>
        /// Three gauges on a 0–100 scale. Start and ResetTinfo replace this array with
        /// GameTempDate's values, and SaveCarThreeInfo writes it back.
        /// </summary>
        public int[] tInfopercentage = new int[] { 100, 100, 100 };
        public int pType;
        public Text pName, coinNum, ttypename;
        public Scrollbar pScrollbar;
        public Text ptime;
        /// <summary>
        /// Full length of the current countdown, in wts ticks. PopCountDown divides by it to fill
        /// the progress bar, and popCurtime starts from it.
        /// </summary>
        public int Dtime;
        public Text carReinfo,centerHint;

        [Space]
        public Scrollbar people_Scrollbar;
        public Text people_time, porpNum,people_porpNum;
    }

    #region 前期测试
    public FPSDisplay FpsCheck;

    #endregion

    /// <summary>
    /// Order matters here. The saved gauges are pulled in and drawn before Instance is set and the
    /// coin listener is added. carRos keeps the minimap's starting x and z angles, so LateUpdate
    /// only ever rewrites y. kcCoin restarts at 0 so that fines from an earlier level do not reach
    /// this level's GameOver.
    /// </summary>
    private void Start()
    {
        GameTempDate.ToastViewM = false;
        GameTempDate.SaveAllDate();
        TpopUp.tInfopercentage = GameTempDate.tInfopercentage;
        Updatethreeinfo();
        GameTempDate.kcCoin = 0;

        Instance = this;
        EventCtrl.Instance.AddListener(EventCtrlType.UpdateCoin, UpdateCoin);
        carRos = Player_CarData.miniMap.localEulerAngles;
        PlayerCtr.Instance.CarActive();
        UpdateCoin();
        // busIcon needs one sprite for every possible carIndex.
        tbusIcon.sprite = busIcon[GameTempDate.carIndex];
    }
    /// <summary>
    /// Second stage of setup, run once the player car exists. It ties the traffic system to the car
    /// when one is present, applies the traffic quality preset, and finds the drop-off route named
    /// "path" under this object's parent. Only then does it set isInit, so LateUpdate starts moving
    /// the minimap.
    /// </summary>
    public void CarInit()
    {
        if (AITrafficController.Instance != null)
        {
            AITrafficController.Instance.centerPoint = PlayerCtr.Instance.car;
            QualityvalueSetting();
        }
        RCC_CarControllerV3.carInstance.fuelConsumptionRate = 0.25f;   //设置油耗
        Player_CarData.Paths = transform.parent.Find("path");
        isInit = true;
        StationPathSet();
        EventCtrl.Instance.DispatchEvent(EventCtrlType.minimapsScale);
    }
    /// <summary>
    /// Picks the boarding route under BusStationPaths, starts the level clock, and then either
    /// restores a saved run or places the bus at the route start. Random.Range(1, 100) yields 1–99,
    /// so % 3 + 1 gives child 1, 2 or 3; for example 50 gives 2, which selects child 3. Scene 1
    /// always uses child 0, and scenes above 6 use the child whose index equals the scene number.
    /// </summary>
    void StationPathSet()
    {
        //随机线路
        int pathIndex = Random.Range(1, 100) % 3 + 1;
        if (GameTempDate.SceneIndex == 1)
        {
            pathIndex = 0;
        }
        if (GameTempDate.SceneIndex > 6)
        {
            pathIndex = GameTempDate.SceneIndex;
        }
        curPath = BusStationPaths.GetChild(pathIndex);
        Debug.Log(curPath.name);
        StartCoroutine(OpenTimer());
        SetEngineState(true);
        if (GameTempDate.isLoadLaetScnen)
        {
            LoadLastScene();
        }
        else
        {
            BusLineShow(true);
            ShowPlayHint(4);
        }
        // The base reward comes from column 4 of the current level row. On a star level it is
        // doubled, so 200 becomes 400. GameOver later adds kcCoin, which holds the fines as a
        // negative sum.
        GameTempDate.endMoney = int.Parse(GameTempDate.curUseLvinfo[GameTempDate.curUseLvIndex, 4]);
        if (GameTempDate.isStartLevel)
        {
            GameTempDate.endMoney *= 2;
        }
        // Starts zoomed in, which matches CameraSacle(true).
        Player_CarData.MiniMapCamera.orthographicSize = 30;
        Player_CarData.miniMap_carPOS.localScale = Vector3.one;
    }

    /// <summary>
    /// Re-applies the saved gauge values after setup. It selects the control scheme and sets the
    /// fuel tank to the same share as gauge 0, so a capacity of 60 at 80% gives 48. It also turns
    /// FpsCheck on, and CloseFpsCheck turns it off again 10 seconds later.
    /// </summary>
    public void ResetTinfo()
    {
        FpsCheck.enabled = true;
        SetMobileController();
        TpopUp.tInfopercentage = GameTempDate.tInfopercentage;
        RCC_CarControllerV3.carInstance.fuelTank = RCC_CarControllerV3.carInstance.fuelTankCapacity * GameTempDate.tInfopercentage[0] / 100;
        Updatethreeinfo();
        StartCoroutine("CloseFpsCheck");
    }

    IEnumerator CloseFpsCheck()
    {
        yield return new WaitForSeconds(10f);
        FpsCheck.enabled = false;
    }
    /// <summary>
    /// Swaps which of layers 8 and 10 the main camera draws, and shows or hides the first-person
    /// drag and back controls. Only entering first-person tweens the camera parent, over 1 second,
    /// to GameTempDate.fpsCameraPos. Leaving first-person does not move the camera back here.
    /// </summary>
    public void ChangeCameraView(bool isFps)
    {
        Player_CarData.speedPanel.SetActive(!isFps);
        if (isFps)
        {
            GameTempDate.isfps = true;
            Player_CarData.m_camera.cullingMask &= ~(1 << 8);
            Player_CarData.m_camera.cullingMask |= 1 << 10;
            FpsDrag.SetActive(isFps);
            RightBack.SetActive(isFps);
            Player_CarData.m_camera.transform.parent.transform.DOLocalMove(GameTempDate.fpsCameraPos, 1);
        }
        else
        {
            GameTempDate.isfps = false;
            Player_CarData.m_camera.cullingMask &= ~(1 << 10);
            Player_CarData.m_camera.cullingMask |= 1 << 8;
            FpsDrag.SetActive(isFps);
            RightBack.SetActive(isFps);
        }
    }
    /// <summary>
    /// Lays out the chosen route from its children. Child 0 places startCarPoint, child 2 is where
    /// the bus appears, child 1 holds the station containers, and child 3 holds one standing spot
    /// per waiting passenger.
    /// </summary>
    void BusLineShow(bool isStart)
    {
        startCarPoint.transform.position = curPath.GetChild(0).transform.position;
        startCarPoint.transform.eulerAngles = curPath.GetChild(0).transform.eulerAngles;
        PlayerCtr.Instance.car.transform.position = curPath.GetChild(2).transform.position;
        PlayerCtr.Instance.car.transform.eulerAngles = curPath.GetChild(2).transform.eulerAngles;
        // Each station container gets its own busSjt copy, parented with zeroed local position and
        // rotation so that the marker sits exactly on it.
        for (int i = 0; i < curPath.GetChild(1).childCount; i++)
        {
            Transform ttsj = Instantiate(busSjt);
            ttsj.parent = curPath.GetChild(1).GetChild(i);
            ttsj.transform.localPosition = Vector3.zero;
            ttsj.transform.localEulerAngles = Vector3.zero;
        }

        // Child 3 needs at least as many children as wait_people has; passenger i stands on spot
        // i.
        for (int i = 0; i < wait_people.childCount; i++)
        {
            wait_people.GetChild(i).position = curPath.GetChild(3).GetChild(i).transform.position;
            wait_people.GetChild(i).eulerAngles = curPath.GetChild(3).GetChild(i).transform.eulerAngles;
        }
    }
    /// <summary>
    /// Restarts route guidance for the current curPath. It stops any running densify loop or update
    /// loop, zooms the minimap out, and resets both indices so that Calibration_line rebuilds from
    /// the first child.
    /// </summary>
    void Draw_line()
    {
        StopCoroutine("Calibration_line");
        StopCoroutine("Path_Update");
        CameraSacle(false);
        start_Path_Index = 0;
        sIndex = 0;
        StartCoroutine("Calibration_line");
    }
    private int start_Path_Index;
    public int sIndex;
    private float mdis = 0f;
    /// <summary>
    /// Walks the route segment by segment, one frame or so per step. Each original point is named
    /// "KeyPoint" and its segment length is added to s_distance. Segments of 200 units or more are
    /// split with evenly spaced auxiliary points, so the target that ResetPath follows is never too
    /// far ahead. The child count grows as points are inserted, which is why the loop re-reads
    /// childCount each pass.
    /// </summary>
    IEnumerator Calibration_line()
    {
        while (start_Path_Index < curPath.childCount - 1)
        {
            float dictance = Vector3.Distance(curPath.GetChild(start_Path_Index).position, curPath.GetChild(start_Path_Index + 1).position);
            curPath.GetChild(start_Path_Index).name = "KeyPoint";
            s_distance += dictance;
            if (dictance >= 200)
            {
                // The cast is applied before the integer division, so a 350-unit segment gives 3
                // pieces and two auxiliary points go in, one third and two thirds of the way
                // along.
                int addPathPoint = (int)dictance / 100;
                for (int index = 1; index < addPathPoint; index++)
                {
                    // Each copy is created at the end of curPath and then moved to sibling index
                    // start+index. This pushes the original next point one slot later, so
                    // GetChild(start_Path_Index + index) still names that next point when the
                    // following copy is placed.
                    Transform tpont = Instantiate(curPath.GetChild(start_Path_Index), Vector3.zero, Quaternion.identity, curPath);
                    tpont.transform.position = curPath.GetChild(start_Path_Index).position;
                    tpont.transform.LookAt(curPath.GetChild(start_Path_Index + index).position);
                    tpont.transform.position -= (curPath.GetChild(start_Path_Index).position - curPath.GetChild(start_Path_Index + index).position) / addPathPoint * index;
                    tpont.SetSiblingIndex(start_Path_Index + index);
                    tpont.name = "auxiliary_point" + (start_Path_Index + index).ToString();
                }
                yield return new WaitForSeconds(0.001f);
                // Steps over the inserted points, so that after the ++ below the next pass
                // measures from the original next point.
                start_Path_Index += addPathPoint - 1;
            }
            yield return new WaitForSeconds(0.001f);
            start_Path_Index++;
            // Guidance updates begin only when the last segment has been reached. With fewer than
            // two children the loop never runs, and Path_Update is never started.
            if (start_Path_Index == curPath.childCount - 1)
            {
                StartCoroutine("Path_Update");
            }
        }
    }
    /// <summary>
    /// Starts at 100, so the first ResetPath rebuilds pathline[1] unless sIndex is exactly 100.
    /// </summary>
    private int lastPathIndex = 100;
    private Vector3 tpos = new Vector3(0, 0, 0);
    private Vector3 _miniMapPos = new Vector3(0, 0, 0);
    private Vector3 ros1 = new Vector3(0, -90, 0);

    /// <summary>
    /// Fuel percentage at the last drop of gauge 1. OpenTimer lowers gauge 1 by one each time fuel
    /// has fallen 2 or more points below this value.
    /// </summary>
    private int lastyh = 100;
    #region 驾驶室轨迹 点位更新
    /// <summary>
    /// Keeps the minimap in step with the car once CarInit has run. With the big map hidden, the
    /// map is centred on the car at y 0 and turns with the car's heading while the car icon stays
    /// upright. With the big map shown, the map is fixed at 180° and the car icon turns instead, by
    /// the car's yaw minus 180.
    /// </summary>
    private void LateUpdate()
    {
        if (isInit)
        {
            if (Player_CarData.BigMiniMap.activeSelf)
            {
                carRos.y = 180;
                Player_CarData.miniMap.transform.localEulerAngles = carRos;
                ros1.y = PlayerCtr.Instance.car.transform.localEulerAngles.y - 180;
                Player_CarData.miniMap_carPOS.transform.localEulerAngles = ros1;
            }
            else
            {
                _miniMapPos = PlayerCtr.Instance.car.transform.position;
                _miniMapPos.y = 0;
                Player_CarData.miniMap.transform.position = _miniMapPos;
                carRos.y = PlayerCtr.Instance.car.transform.localEulerAngles.y;
                Player_CarData.miniMap.transform.localEulerAngles = carRos;
                Player_CarData.miniMap_carPOS.transform.localEulerAngles = Vector3.zero;
            }
        }
    }
    /// <summary>
    /// Tweens the minimap over 1 second. true zooms in to orthographic size 30 with the icon at
    /// scale 1; false zooms out to 230 with the icon at scale 5, so the icon stays visible at the
    /// wider view.
    /// </summary>
    public void CameraSacle(bool isReduce)
    {
        if (isReduce)
        {
            Player_CarData.MiniMapCamera.DOOrthoSize(30, 1);
            Player_CarData.miniMap_carPOS.DOScale(Vector3.one * 1, 1);
        }
        else
        {
            Player_CarData.MiniMapCamera.DOOrthoSize(230, 1);
            Player_CarData.miniMap_carPOS.DOScale(Vector3.one * 5, 1);
        }
    }
    /// <summary>
    /// Runs every 1.5 s to move the target point sIndex along the route and redraw the guide lines.
    /// The target advances when the bus comes within 50 units. When the bus is more than 100 units
    /// away, the target is searched for again nearby, which also covers a bus that has wandered off
    /// route.
    /// </summary>
    void ResetPath()
    {
        bool isReCheck = false;
        paintPos.Clear();
        mdis = Vector3.Distance(PlayerCtr.Instance.car.position, curPath.GetChild(sIndex).transform.position);
        // More than 100 units away counts as losing the target. The index steps back 5 points, no
        // lower than 0, and the forward scan below looks for the nearest point.
        if (mdis > 100)
        {
            isReCheck = true;
            sIndex -= 5;
            if (sIndex < 0)
            {
                sIndex = 0;
            }
            mdis = Vector3.Distance(PlayerCtr.Instance.car.position, curPath.GetChild(sIndex).transform.position);
        }
        else if (mdis < 50 && sIndex < curPath.childCount - 1)
        {
            // Within 50 units the target counts as reached and the next point becomes the target,
            // unless the target is already the last point.
            sIndex++;
            mdis = Vector3.Distance(PlayerCtr.Instance.car.position, curPath.GetChild(sIndex).transform.position);
        }

        paintPos.Add(PlayerCtr.Instance.car.position);
        // At or past the last point, the short line is simply bus → final point.
        if (sIndex >= curPath.childCount - 1)
        {
            paintPos.Add(curPath.GetChild(sIndex).transform.position);
            pathline[0].positionCount = paintPos.Count;
            pathline[0].SetPositions(paintPos.ToArray());
        }
        else
        {
            if (isReCheck)
            {
                // Scans at most the 9 points after sIndex, capped by the child count, and keeps
                // the closest one. For example, sIndex 20 checks points 21 to 29.
                int maxcheck = sIndex + 10;
                if (maxcheck > curPath.childCount)
                {
                    maxcheck = curPath.childCount;
                }
                for (int i = sIndex + 1; i < maxcheck; i++)
                {
                    float dis = Vector3.Distance(PlayerCtr.Instance.car.position, curPath.GetChild(i).transform.position);
                    if (mdis > dis)
                    {
                        mdis = dis;
                        sIndex = i;
                    }
                }
            }

            // When the point before the target is an original route point, the short line bends
            // through it, so the guide passes that corner point.
            if (sIndex - 1 >= 0 && curPath.GetChild(sIndex - 1).name == "KeyPoint")
            {
                paintPos.Add(curPath.GetChild(sIndex - 1).transform.position);
            }
            paintPos.Add(curPath.GetChild(sIndex).transform.position);
            pathline[0].positionCount = paintPos.Count;
            pathline[0].SetPositions(paintPos.ToArray());
        }

        if (sIndex != lastPathIndex)
        {
            ResetRoaDPath();
        }
        // Shown distance = (remaining route + distance to target) / 1000 × 5, with two decimals.
        // For example, 1200 + 40 gives 6.20Km.
        Route_distance.text = (((s_distance + mdis) / 1000) * 5).ToString("f2") + "Km";
    }

    /// <summary>
    /// Rebuilds the long guide line from the target to the end and recomputes s_distance. It runs
    /// only when the target index has changed, and lastPathIndex records which index it was built
    /// for. When the target is the last point, the long line is hidden instead.
    /// </summary>
    void ResetRoaDPath()
    {
        s_distance = 0;
        lastPathIndex = sIndex;
        if (sIndex >= curPath.childCount - 1)
        {
            pathline[1].gameObject.SetActive(false);
        }
        else
        {
            pathline[1].gameObject.SetActive(true);
            PathPos.Clear();
            for (int i = sIndex; i < curPath.childCount; i++)
            {
                PathPos.Add(curPath.GetChild(i).transform.position);
                if (i > 0)
                {
                    // For i above 0 this also counts the segment from sIndex-1 into sIndex, so the
                    // total covers the point before the target through to the end.
                    s_distance += Vector3.Distance(curPath.GetChild(i - 1).transform.position, curPath.GetChild(i).transform.position);
                }
                if (i == curPath.childCount - 1)
                {
                    PathPos.Add(curPath.GetChild(i).transform.position);
                    pathline[1].positionCount = PathPos.Count;
                    pathline[1].SetPositions(PathPos.ToArray());
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Refreshes guidance every 1.5 seconds until it is stopped by name in Draw_line or by
    /// StopAllCoroutines.
    /// </summary>
    public IEnumerator Path_Update()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.5f);
            ResetPath();
        }
    }
    #endregion
    /// <summary>
    /// The level clock. On each wts tick it pushes the coin event, refreshes the diamonds, advances
    /// the timer, derives gauge 0 from the fuel tank, and lets fuel use wear down gauge 1.
    /// Updatecarinfo then checks the gauges for alerts.
    /// </summary>
    public IEnumerator OpenTimer()
    {
        time.text = string.Format("{0:D2}:{1:D2}:{2:D2}", ((timer / 3600)), ((timer / 60) % 60), (timer % 60));
        while (true)
        {
            EventCtrl.Instance.DispatchEvent(EventCtrlType.UpdateCoin);
            diamondNum.text = GameTempDate.diamond.ToString();
            yield return GameTempDate.wts;
            timer++;
            time.text = string.Format("{0:D2}:{1:D2}:{2:D2}", ((timer / 3600)), ((timer / 60) % 60), (timer % 60));
            // Integer percentage of the tank; 37.5 out of 50 gives 75.
            TpopUp.tInfopercentage[0] = (int)((RCC_CarControllerV3.carInstance.fuelTank * 100) / RCC_CarControllerV3.carInstance.fuelTankCapacity);
            // Gauge 1 drops once per 2 fuel points. Starting from lastyh 100 with fuel at 98,
            // gauge 1 loses 1 and lastyh becomes 98. A larger gap, such as 100 down to 80, still
            // costs only 1, and then lastyh catches up.
            if (lastyh - TpopUp.tInfopercentage[0] >= 2)
            {
                TpopUp.tInfopercentage[1] -= 1;
                lastyh = TpopUp.tInfopercentage[0];
            }
            Updatecarinfo();
        }
    }

    /// <summary>
    /// Shows a task hint by number, and type 0 shows empty text. Type 1 also hides the station
    /// route objects. Type 4 stays on screen, while every other type hides the hint after
    /// Tool.DelayFuc's delay of 5.
    /// </summary>
    public void ShowPlayHint(int Type)
    {
        playHint.transform.parent.gameObject.SetActive(true);
        string t = "";
        switch (Type)
        {
            case (1):
                t = "请将车辆停稳至区域中心";
                BusStationPaths.gameObject.SetActive(false);
                break;
            case (2):
                t = "打开车门，等待乘客";
                break;
            case (3):
                t = "驾驶车辆至目的地";
                break;
            case (4):
                t = "前往指定位置接客";
                break;
            case (5):
                t = "前往指定位置下客";
                break;
            case (6):
                t = "完成当前线路";
                break;
            case (0):
                break;
        }

        if (Type != 4)
        {
            StartCoroutine(Tool.DelayFuc(() =>
            {
                playHint.transform.parent.gameObject.SetActive(false);
            }, 5));
        }

        playHint.text = t;
    }
    #region 上下客
    /// <summary>
    /// Starts boarding. It stops the door blink, switches guidance from the station route to the
    /// drop-off route found in CarInit, redraws it, and sets GameState 2 before toUpCar runs the
    /// animations.
    /// </summary>
    public void PeoPleToCar()
    {
        Debug.Log("开始上客");
        stopDoorHint();
        curPath = Player_CarData.Paths;
        Draw_line();
        ShowPlayHint(0);
        GameState = 2;
        // The seat is rotated to 180 on x while passengers move and back to 270 once driving
        // resumes.
        PlayerCtr.Instance.copilotSeats.localEulerAngles = new Vector3(180, 0, 0);
        StartCoroutine("toUpCar");

    }
    /// <summary>
    /// After 1 s, car indices 3 and 4 play the copilot walking out. Then every waiting passenger is
    /// prepared and sent toward the bus one by one, while the PROP countdown panel opens.
    /// </summary>
    IEnumerator toUpCar()
    {
        yield return new WaitForSeconds(1f);
        if (GameTempDate.carIndex > 2 && GameTempDate.carIndex < 5)
        {
            PlayerCtr.Instance.copilot.GetComponent<Animator>().Play("Walk");
            PlayerCtr.Instance.copilot.parent.GetComponent<Animator>().Play("copilotout");
            yield return new WaitForSeconds(2);
            PlayerCtr.Instance.copilot.GetComponent<Animator>().Play("Idle");
        }
        peopleNum = 0;
        for (int i = 0; i < wait_people.childCount; i++)
        {
            // A fresh PeopleAniCtr is attached to each passenger, with endpath set to that
            // passenger's own index. PeoPleTOCarAni and CarREover both call into it.
            wait_people.GetChild(i).gameObject.AddComponent<PeopleAniCtr>();
            wait_people.GetChild(i).GetComponent<PeopleAniCtr>().endpath = i;
        }

        StartCoroutine("PeoPleTOCarAni");
        // The PROP countdown runs in parallel with the walking. When it ends, or when an item is
        // used, CarREover finishes boarding for every passenger at once.
        ShowPop_UpPanel((int)GameTempDate.POP_TYPE.PROP);
    }

    /// <summary>
    /// Ends boarding. It plays the route's start announcement and resets peopleMoveSpeed. After a
    /// 2.7 delay it switches to GameState 3, seats the copilot, shows the drive hint and restarts
    /// the engine; SetEngineState refuses that restart if any gauge is below 1.
    /// </summary>
    public void PeoPleOver()
    {
        BobaoSound((int)GameTempDate.BoType.StartBobao, GameTempDate.SceneIndex - 1);
        Debug.Log("全部上车");
        peopleMoveSpeed = 1;
        if (GameTempDate.carIndex > 2 && GameTempDate.carIndex < 5)
        {
            PlayerCtr.Instance.copilot.GetComponent<Animator>().Play("Walk");
            PlayerCtr.Instance.copilot.parent.GetComponent<Animator>().Play("copilotin");
        }
        StartCoroutine(Tool.DelayFuc(() =>
        {
            GameState = 3;
            PlayerCtr.Instance.copilotSeats.localEulerAngles = new Vector3(270, 0, 0);
            PlayerCtr.Instance.copilot.GetComponent<Animator>().Play("Sitting");
            Instance.ShowPlayHint(3);
            SetEngineState(true);
        }, 2.7f));
    }

    /// <summary>
    /// A drop-off that skips the passenger animations. It sets state 6, makes the copilot step out
    /// for cars 3–4, and calls GameOver(true) after 2.7.
    /// </summary>
    public void PeoPleOutCar()
    {
        Debug.Log("开始下车");
        stopDoorHint();
        Instance.ShowPlayHint(0);
        Instance.GameState = 6;
        PlayerCtr.Instance.copilotSeats.localEulerAngles = new Vector3(180, 0, 0);

        if (GameTempDate.carIndex > 2 && GameTempDate.carIndex < 5)
        {
            PlayerCtr.Instance.copilot.GetComponent<Animator>().Play("Walk");
            PlayerCtr.Instance.copilot.parent.GetComponent<Animator>().Play("copilotout");
        }
        StartCoroutine(Tool.DelayFuc(() =>
        {
            GameOver(true);

        }, 2.7f));
    }
    /// <summary>
    /// Called by PeoPleOutCarAni after the last passenger leaves. After 2.7 it hides both route
    /// lines, records state 6 and shows the win screen.
    /// </summary>
    public void PeoPleOver2()
    {
        peopleMoveSpeed = 1;
        if (GameTempDate.carIndex > 2 && GameTempDate.carIndex < 5)
        {
            PlayerCtr.Instance.copilot.GetComponent<Animator>().Play("Walk");
            PlayerCtr.Instance.copilot.parent.GetComponent<Animator>().Play("copilotout");
        }
        StartCoroutine(Tool.DelayFuc(() =>
        {
            pathline[0].enabled = false;
            pathline[1].enabled = false;
            Instance.GameState = 6;
            PlayerCtr.Instance.copilotSeats.localEulerAngles = new Vector3(270, 0, 0);
            if (GameTempDate.carIndex > 2 && GameTempDate.carIndex < 5)
            {
                PlayerCtr.Instance.copilot.GetComponent<Animator>().Play("Sitting");
            }
            Instance.ShowPlayHint(6);
            GameOver(true);
            SetEngineState(true);
        }, 2.7f));
    }
    #endregion

    /// <summary>
    /// Fills the results panel and applies the rewards. It reads coins, XP, star count and route
    /// length from the current level row. A win adds star bonuses and XP; a loss clears XP and
    /// stars. Fines are then folded into the money shown, and finally the gauges are stored for the
    /// next level.
    /// </summary>
    public void GameOver(bool _isWin)
    {
        // Negative scene indices produce no result screen.
        if (GameTempDate.SceneIndex < 0)
        {
            return;
        }
        int coinT = int.Parse(GameTempDate.curUseLvinfo[GameTempDate.curUseLvIndex, 4]);
        int xpT = int.Parse(GameTempDate.curUseLvinfo[GameTempDate.curUseLvIndex, 5]);
        TpopUp.Pop_Up.GetChild(3).gameObject.SetActive(true);
        Transform resultPanel = TpopUp.Pop_Up.GetChild(3).GetChild(0);
        Debug.Log(GameTempDate.SceneIndex - 1);
        int startCount = int.Parse(GameTempDate.curUseLvinfo[GameTempDate.curUseLvIndex, 0]);
        string levelOut = "sj_over_lv" + GameTempDate.SceneIndex;
        if (_isWin)   //赢
        {
            if (GameTempDate.isStartLevel)   //是否有星选
            {
                int ddtdd = 0;
                GetDdImg.gameObject.SetActive(true);
                // starType 0 doubles the coin figure instead of granting diamonds. Types 1–3 grant
                // 10, 20 or 30 diamonds and show the badge.
                switch (GameTempDate.starType)
                {
                    case 0:
                        GetDdImg.gameObject.SetActive(false);
                        coinT *= 2;
                        break;
                    case 1:
                        GetDdImg.transform.GetChild(0).GetComponent<Text>().text = "+ 10";
                        ddtdd = 10;
                        break;
                    case 2:
                        GetDdImg.transform.GetChild(0).GetComponent<Text>().text = "+ 20";
                        ddtdd = 20;
                        break;
                    case 3:
                        GetDdImg.transform.GetChild(0).GetComponent<Text>().text = "+ 30";
                        ddtdd = 30;
                        break;
                }
                if (ddtdd > 0)
                {
                    GameTempDate.ShowToast("星选奖励, 钻石+ " + ddtdd.ToString());
                    GameTempDate.adddiamond(ddtdd);
                }
            }
            // At most one level-up per call: 90 + 30 = 120, which becomes lvxp 20 and lv + 1.
            GameTempDate.lvxp += xpT;
            if (GameTempDate.lvxp >= 100)
            {
                GameTempDate.lvxp -= 100;
                GameTempDate.lv += 1;
            }
        }
        else
        {
            // A loss resets XP to 0, renames the title, lights no stars and logs the failure event
            // instead.
            GameTempDate.lvxp = 0;
            resultPanel.GetChild(0).GetChild(0).GetComponent<Text>().text = "任务失败";
            startCount = 0;
            levelOut = "sj_failover_lv" + GameTempDate.SceneIndex;
        }
        GameTempDate.UmengEvent(levelOut);
        // The star slots under child 1 are lit in order, so startCount must not exceed their
        // number.
        for (int i = 0; i < startCount; i++)
        {
            resultPanel.GetChild(1).GetChild(i).GetChild(0).gameObject.SetActive(true);
        }
        resultPanel.GetChild(2).GetChild(0).GetComponent<Scrollbar>().size = GameTempDate.lvxp * 0.01f;   //等级进度
        resultPanel.GetChild(2).GetChild(0).GetChild(1).GetComponent<Text>().text = "等级 " + GameTempDate.lv.ToString();
        resultPanel.GetChild(2).GetChild(0).GetChild(2).GetComponent<Text>().text = "经验： " + GameTempDate.lvxp.ToString() + "/100";
        resultPanel.GetChild(2).GetChild(0).GetChild(3).GetComponent<Text>().text = "等级 " + (GameTempDate.lv + 1).ToString();
        resultPanel.GetChild(3).GetChild(0).GetChild(1).GetComponent<Text>().text = int.Parse(GameTempDate.curUseLvinfo[GameTempDate.curUseLvIndex, 2]).ToString() + "KM";
        resultPanel.GetChild(3).GetChild(1).GetChild(1).GetComponent<Text>().text = string.Format("{0:D2}:{1:D2}:{2:D2}", ((timer / 3600)), ((timer / 60) % 60), (timer % 60));
        // Gauges are shown as the amount used: gauge 2 at 70 reads 30%.
        resultPanel.GetChild(3).GetChild(2).GetChild(1).GetComponent<Text>().text = (100 - TpopUp.tInfopercentage[2]).ToString() + "%";
        resultPanel.GetChild(3).GetChild(3).GetChild(1).GetComponent<Text>().text = Mathf.Abs(GameTempDate.kcCoin).ToString() ?? "";     //扣除
        resultPanel.GetChild(3).GetChild(4).GetChild(1).GetComponent<Text>().text = coinT.ToString();     //金币
        resultPanel.GetChild(3).GetChild(5).GetChild(1).GetComponent<Text>().text = (100 - TpopUp.tInfopercentage[1]).ToString() + "%"; //疲劳度
        // kcCoin holds the fines as a negative sum, so 400 with −50 gives 350. A loss then forces
        // the money to 0, and any negative result is clamped to 0.
        GameTempDate.endMoney += GameTempDate.kcCoin;
        if (!_isWin)
        {
            GameTempDate.endMoney = 0;
            resultPanel.GetChild(3).GetChild(4).GetChild(1).GetComponent<Text>().text = "0";
        }
        if (GameTempDate.endMoney < 0)
        {
            GameTempDate.endMoney = 0;
        }
        resultPanel.GetChild(4).GetChild(0).GetChild(0).GetComponent<Text>().text = GameTempDate.endMoney.ToString() ?? "";
        resultPanel.GetChild(4).GetChild(1).GetChild(0).GetComponent<Text>().text = "XP" + xpT.ToString();
        resultPanel.GetChild(5).GetChild(0).GetComponent<Text>().text = GameTempDate.endMoney.ToString() ?? "";
        resultPanel.GetChild(6).GetChild(0).GetComponent<Text>().text = (GameTempDate.endMoney * 2).ToString() ?? "";   //双倍
        // When nothing was earned, the double-reward label shows a fixed 500 instead of 0.
        if (GameTempDate.endMoney == 0)
        {
            resultPanel.GetChild(6).GetChild(0).GetComponent<Text>().text = 500.ToString() ?? "";
        }
        SaveCarThreeInfo();
        GameTempDate.UmengEvent("sj_EndGame");
    }
    
    /// <summary>
    /// Sets a floor on the gauges before they are stored for the next level: 80 for gauges 0 and 1,
    /// and 50 for gauge 2. Fuel at 35 is therefore saved as 80, while higher values pass through
    /// unchanged.
    /// </summary>
    public void SaveCarThreeInfo()
    {
        for (int i = 0; i < 2; i++)
        {
            if (TpopUp.tInfopercentage[i] < 80)
            {
                TpopUp.tInfopercentage[i] = 80;
            }
        }
        if (TpopUp.tInfopercentage[2] < 50)
        {
            TpopUp.tInfopercentage[2] = 50;
        }
        GameTempDate.tInfopercentage = TpopUp.tInfopercentage;
    }
    /// <summary>
    /// Sends one waiting passenger every 1.8 s, starting from peopleNum. CarREover may stop it
    /// early by name.
    /// </summary>
    public IEnumerator PeoPleTOCarAni()
    {
        while (peopleNum < wait_people.childCount)
        {
            wait_people.GetChild(peopleNum).GetComponent<PeopleAniCtr>().ToMove();
            yield return new WaitForSeconds(1.8f);
            peopleNum++;
        }
    }
    /// <summary>
    /// The drop-off counterpart. It re-shows one passenger every 2 s and calls PeoPleOver2 once the
    /// last has gone. It continues from wherever peopleNum stands and does not reset it itself.
    /// </summary>
    public IEnumerator PeoPleOutCarAni()
    {
        while (peopleNum < wait_people.childCount)
        {
            wait_people.GetChild(peopleNum).gameObject.SetActive(true);
            wait_people.GetChild(peopleNum).GetComponent<PeopleAniCtr>().PeoPleOutCar();
            yield return new WaitForSeconds(2f);
            peopleNum++;
            if (peopleNum >= wait_people.childCount)
            {
                Instance.PeoPleOver2();
            }
        }
    }

    /// <summary>
    /// Puts the bus back on the current target point, 1 unit above it and facing the same way. The
    /// rigidbody is kinematic during the move so that physics does not act on it mid-teleport.
    /// </summary>
    public void ResetCarPosition()
    {
        PlayerCtr.Instance.car.GetComponent<Rigidbody>().isKinematic = true;
        Vector3 rePos = curPath.GetChild(sIndex).position;
        rePos.y += 1;
        PlayerCtr.Instance.car.position = rePos;
        PlayerCtr.Instance.car.transform.eulerAngles = curPath.GetChild(sIndex).eulerAngles;
        PlayerCtr.Instance.car.GetComponent<Rigidbody>().isKinematic = false;
    }
    #region 按键控制
    /// <summary>
    /// Selects the RCC mobile control scheme from playCtrtype. The modulo keeps it within 0–3, so a
    /// stored 5 becomes 1 (Gyro). Only the matching lightUI child is left active.
    /// </summary>
    public void SetMobileController()
    {
        RCC.SetController(1);
        GameTempDate.playCtrtype %= 4;
        switch (GameTempDate.playCtrtype)
        {
            case 0:
                RCC.SetMobileController(RCC_Settings.MobileController.TouchScreen);
                break;
            case 1:
                RCC.SetMobileController(RCC_Settings.MobileController.Gyro);
                break;
            case 2:
                RCC.SetMobileController(RCC_Settings.MobileController.SteeringWheel);
                break;
            case 3:
                RCC.SetMobileController(RCC_Settings.MobileController.Joystick);
                break;
        }
        for (int i = 0; i < 4; i++)
        {
            if (i == GameTempDate.playCtrtype)
            {
                lightUI.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                lightUI.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Adjusts the cruise speed by a step and clamps it to 20–120, so 115 + 10 gives 120.
    /// </summary>
    public void SetCControlSpeed(int _cspeed)
    {
        Player_CarData.CControlspeed += _cspeed;
        if (Player_CarData.CControlspeed > 120)
        {
            Player_CarData.CControlspeed = 120;
        }
        if (Player_CarData.CControlspeed < 20)
        {
            Player_CarData.CControlspeed = 20;
        }
        Player_CarData.CControlText.text = Player_CarData.CControlspeed.ToString();
    }


    /// <summary>
    /// Opens the confirmation dialog for a service stop (0, 1 or 2) and remembers its type.
    /// ShowPop_UpPanelCheckCtn then either opens the real panel or closes the dialog.
    /// </summary>
    public void ShowPop_UpPanelCheck(int _type)
    {
        tpanelType = _type;
        TpopUp.Pop_Up.GetChild(0).gameObject.SetActive(true);
        TpopUp.Pop_Up.GetChild(0).GetChild(1).gameObject.SetActive(true);

        switch (_type)
        {
            case (0):
                TpopUp.Pop_Up.GetChild(0).GetChild(1).GetComponent<Image>().sprite = TpopUp.Pop1_Images[3];
                TpopUp.Pop_Up.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "是否开始加油~";
                TpopUp.Pop_Up.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = "加油站";
                break;
            case (1):
                TpopUp.Pop_Up.GetChild(0).GetChild(1).GetComponent<Image>().sprite = TpopUp.Pop1_Images[4];
                TpopUp.Pop_Up.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "是否开始休息~";
                TpopUp.Pop_Up.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = "休息区";
                break;
            case (2):
                TpopUp.Pop_Up.GetChild(0).GetChild(1).GetComponent<Image>().sprite = TpopUp.Pop1_Images[5];
                TpopUp.Pop_Up.GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>().text = "是否开始维修";
                TpopUp.Pop_Up.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetComponent<Text>().text = "维修站";
                break;
            default:
                break;
        }
    }
    public void ShowPop_UpPanelCheckCtn(bool isctn)
    {
        if (isctn)
        {
            ShowPop_UpPanel(tpanelType);
        }
        else
        {
            TpopUp.Pop_Up.GetChild(0).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Fills and opens the panel for a pop-up type. Types 0–2 are timed services that cost coins or
    /// a video. RESCUE_FAILURE, INSURANCE and MAINTENANCE are emergency refills offered for an item
    /// or a video. PROP is the boarding countdown.
    /// </summary>
    public void ShowPop_UpPanel(int _type)
    {
        TpopUp.pType = _type;
        switch (TpopUp.pType)
        {
            case (0):
                TpopUp.Pop1_img[0].sprite = TpopUp.Pop1_Images[0];
                TpopUp.Pop1_img[1].sprite = TpopUp.Pop1_Images[3];
                TpopUp.Pop1_img[2].sprite = TpopUp.Pop1_Images[9];
                TpopUp.pName.text = "加油站";
                // The cost text and the countdown length both come from the same wait value.
                TpopUp.ttypename.text = "消耗" + GameTempDate.wait_jiayou.ToString() + "金币或关卡视频加油至100%";
                TpopUp.Dtime = GameTempDate.wait_jiayou;
                GameTempDate.waitTypeNum = GameTempDate.wait_jiayou;
                TpopUp.coinNum.text = GameTempDate.wait_jiayou.ToString();
                break;
            case (1):
                TpopUp.Pop1_img[0].sprite = TpopUp.Pop1_Images[1];
                TpopUp.Pop1_img[1].sprite = TpopUp.Pop1_Images[4];
                TpopUp.Pop1_img[2].sprite = TpopUp.Pop1_Images[10];
                TpopUp.pName.text = "休息区";
                TpopUp.ttypename.text = "消耗" + GameTempDate.wait_xiuxi.ToString() + "金币或关卡视频休息至100%";
                TpopUp.Dtime = GameTempDate.wait_xiuxi;
                GameTempDate.waitTypeNum = GameTempDate.wait_xiuxi;
                TpopUp.coinNum.text = GameTempDate.wait_xiuxi.ToString();
                break;
            case (2):
                TpopUp.Pop1_img[0].sprite = TpopUp.Pop1_Images[2];
                TpopUp.Pop1_img[1].sprite = TpopUp.Pop1_Images[5];
                TpopUp.Pop1_img[2].sprite = TpopUp.Pop1_Images[11];
                TpopUp.pName.text = "维修站";
                TpopUp.ttypename.text = "消耗" + GameTempDate.wait_weixiu.ToString() + "金币或关卡视频维修至100%";
                TpopUp.Dtime = GameTempDate.wait_weixiu;
                GameTempDate.waitTypeNum = GameTempDate.wait_weixiu;
                TpopUp.coinNum.text = GameTempDate.wait_weixiu.ToString();
                break;
            case (int)GameTempDate.POP_TYPE.RESCUE_FAILURE:
                TpopUp.carReinfo.text = "油量已耗尽，是否进行临时补充。";
                // A chained assignment gives both choice icons the same sprite.
                TpopUp.Pop_Up.GetChild(1).GetChild(0).GetChild(2).GetChild(0).GetComponent<Image>().sprite = TpopUp.Pop_Up.GetChild(1).GetChild(0).GetChild(2).GetChild(1).GetComponent<Image>().sprite = TpopUp.Pop1_Images[6];
                TpopUp.Pop_Up.GetChild(1).GetChild(0).GetChild(2).GetChild(0).GetChild(0).GetComponent<Text>().text = "50%";
                TpopUp.Pop_Up.GetChild(1).GetChild(0).GetChild(2).GetChild(1).GetChild(0).GetComponent<Text>().text = "80%";
                TpopUp.porpNum.text = "x" + GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.HIGHSPEEDGAS].ToString();
                break;
            case (int)GameTempDate.POP_TYPE.INSURANCE:
                TpopUp.carReinfo.text = "当前体力已耗尽，是否进行临时补充";
                TpopUp.Pop_Up.GetChild(1).GetChild(0).GetChild(2).GetChild(0).GetComponent<Image>().sprite = TpopUp.Pop_Up.GetChild(1).GetChild(0).GetChild(2).GetChild(1).GetComponent<Image>().sprite = TpopUp.Pop1_Images[7];
                TpopUp.Pop_Up.GetChild(1).GetChild(0).GetChild(2).GetChild(0).GetChild(0).GetComponent<Text>().text = "50%";
                TpopUp.Pop_Up.GetChild(1).GetChild(0).GetChild(2).GetChild(1).GetChild(0).GetComponent<Text>().text = "80%";
                TpopUp.porpNum.text = "x" + GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.REDBULL].ToString();
                break;
            case (int)GameTempDate.POP_TYPE.MAINTENANCE:
                TpopUp.carReinfo.text = "当前车辆已严重损坏，是否进行紧急维修";
                TpopUp.Pop_Up.GetChild(1).GetChild(0).GetChild(2).GetChild(0).GetComponent<Image>().sprite = TpopUp.Pop_Up.GetChild(1).GetChild(0).GetChild(2).GetChild(1).GetComponent<Image>().sprite = TpopUp.Pop1_Images[8];
                TpopUp.Pop_Up.GetChild(1).GetChild(0).GetChild(2).GetChild(0).GetChild(0).GetComponent<Text>().text = "50%";
                TpopUp.Pop_Up.GetChild(1).GetChild(0).GetChild(2).GetChild(1).GetChild(0).GetComponent<Text>().text = "80%";
                TpopUp.porpNum.text = "x" + GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.FIXBOX].ToString();
                Instance.BobaoSound((int)GameTempDate.BoType.GameStrt, 8);
                break;
            case (int)GameTempDate.POP_TYPE.PROP:
                TpopUp.Dtime = GameTempDate.wait_people;
                TpopUp.people_porpNum.text = "x" + GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.SENDCOUPON].ToString();
                porpBtnSet();
                break;
        }
        // The emergency types never set Dtime, so popCurtime keeps the last duration, but they run
        // no countdown.
        popCurtime = TpopUp.Dtime;
        // Types 0–2 hide the dialog, stop the car (engine off makes its rigidbody kinematic) and
        // count down on child 0. Types 3–5 show child 1 and wait for an item or a video. PROP
        // shows child 5 and counts down without touching the engine.
        if (TpopUp.pType < 3)
        {
            TpopUp.Pop_Up.GetChild(0).GetChild(1).gameObject.SetActive(false);

            TpopUp.pScrollbar.size = 0;
            SetEngineState(false);
            TpopUp.Pop_Up.GetChild(0).gameObject.SetActive(true);
            StartCoroutine("PopCountDown");
        }
        else if (TpopUp.pType < 6)
        {
            TpopUp.Pop_Up.GetChild(1).gameObject.SetActive(true);
            SetEngineState(false);
            porpBtnSet();
        }
        else if (TpopUp.pType == (int)GameTempDate.POP_TYPE.PROP)
        {
            TpopUp.people_Scrollbar.size = 0;
            TpopUp.Pop_Up.GetChild(5).gameObject.SetActive(true);
            StartCoroutine("PopCountDown");
        }
    }
    /// <summary>
    /// Logs the analytics event for the open panel before a video is shown. Type 0 and
    /// RESCUE_FAILURE share one event name, 1 and INSURANCE share another, and 2 and MAINTENANCE
    /// share a third.
    /// </summary>
    public void UmengTc()
    {
        switch (TpopUp.pType)
        {
            case 0:
                GameTempDate.UmengEvent("sj_video_yx");
                break;
            case 1:
                GameTempDate.UmengEvent("sj_video_pl");
                break;
            case 2:
                GameTempDate.UmengEvent("sj_video_cs");
                break;
            case (int)GameTempDate.POP_TYPE.RESCUE_FAILURE:
                GameTempDate.UmengEvent("sj_video_yx");
                break;
            case (int)GameTempDate.POP_TYPE.INSURANCE:
                GameTempDate.UmengEvent("sj_video_pl");
                break;
            case (int)GameTempDate.POP_TYPE.MAINTENANCE:
                GameTempDate.UmengEvent("sj_video_cs");
                break;
            case (int)GameTempDate.POP_TYPE.PROP:
                GameTempDate.UmengEvent("sj_video_tgdd");
                break;
        }
    }
    /// <summary>
    /// Enables the item button for the open panel only while at least one of the matching item is
    /// in stock.
    /// </summary>
    void porpBtnSet()
    {
        switch (TpopUp.pType)
        {
            case (int)GameTempDate.POP_TYPE.RESCUE_FAILURE:
                if (GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.HIGHSPEEDGAS] < 1)
                {
                    TpopUp.porpNum.transform.parent.GetComponent<Button>().interactable = false;
                }
                else
                {
                    TpopUp.porpNum.transform.parent.GetComponent<Button>().interactable = true;
                }
                break;
            case (int)GameTempDate.POP_TYPE.INSURANCE:
                if (GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.REDBULL] < 1)
                {
                    TpopUp.porpNum.transform.parent.GetComponent<Button>().interactable = false;
                }
                else
                {
                    TpopUp.porpNum.transform.parent.GetComponent<Button>().interactable = true;
                }
                break;
            case (int)GameTempDate.POP_TYPE.MAINTENANCE:
                if (GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.FIXBOX] < 1)
                {
                    TpopUp.porpNum.transform.parent.GetComponent<Button>().interactable = false;
                }
                else
                {
                    TpopUp.porpNum.transform.parent.GetComponent<Button>().interactable = true;
                }
                break;
            case (int)GameTempDate.POP_TYPE.PROP:
                if (GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.SENDCOUPON] < 1)
                {
                    TpopUp.people_porpNum.transform.parent.GetComponent<Button>().interactable = false;
                }
                else
                {
                    TpopUp.people_porpNum.transform.parent.GetComponent<Button>().interactable = true;
                }
                break;
        }
    }
    #endregion
    #region 弹窗提示
    /// <summary>
    /// Shows a short centre hint by number and hides it 3 s later. Some numbers also start the door
    /// blink or charge a fine to kcCoin.
    /// </summary>
    public void ShowPop_UpHint(int _type)
    {
        switch (_type)
        {
            case 6:
                TpopUp.centerHint.text = "打开车门";
                StartCoroutine("DoorHint");
                break;
            case 7:
                // Complaints are rate-limited by showHintCD for Tool.DelayFuc's 3, and they appear
                // only once boarding has begun. Both early returns skip showing the hint panel.
                if (showHintCD) return;
                if (Instance.GameState < 2)
                {
                    return;
                }
                // Random.Range(1, 100) % 4 picks one of the four lines.
                TpopUp.centerHint.text = peopletext[Random.Range(1,100)%peopletext.Length];
                showHintCD = true;
                StartCoroutine(Tool.DelayFuc(() => { showHintCD = false; }, 3));
                break;
            case 8:
                TpopUp.centerHint.text = "油量不足";
                break;
            case 9:
                TpopUp.centerHint.text = "司机已疲劳，需要休息";
                break;
            case 10:
                TpopUp.centerHint.text = "车辆已故障严重，需修理";
                break;
            case 11:
                // The toll is charged at most once per level through hasShowetc. The red-light and
                // wrong-way fines below are charged on every call.
                if (hasShowetc) break;
                TpopUp.centerHint.text = "高速费用  金币-" + GameTempDate.fee_deduction[0].ToString();
                GameTempDate.kcCoin -= GameTempDate.fee_deduction[0];
                Instance.BobaoSound((int)GameTempDate.BoType.GameStrt, 4);
                hasShowetc = true;
                break;
            case 12:
                TpopUp.centerHint.text = "闯红灯  扣除" + GameTempDate.fee_deduction[1].ToString() + "金币";
                GameTempDate.kcCoin -= GameTempDate.fee_deduction[1];
                break;
            case 13:
                TpopUp.centerHint.text = "逆行  金币-" + GameTempDate.fee_deduction[2].ToString();
                GameTempDate.kcCoin -= GameTempDate.fee_deduction[2];
                break;
        }
        // Restarting DelayHide gives the newest hint a full 3 seconds on screen.
        StopCoroutine("DelayHide");
        TpopUp.Pop_Up.GetChild(2).gameObject.SetActive(true);
        StartCoroutine("DelayHide");

    }
    /// <summary>
    /// Blinks the door icon between green at scale 2 and white at 1.34, every 0.5 s, until
    /// stopDoorHint stops it by name.
    /// </summary>
    IEnumerator DoorHint()
    {
        while (true)
        {
            Player_CarData.tdoor[0].color = Color.green;
            Player_CarData.tdoor[0].transform.localScale = Vector3.one * 2;
            yield return new WaitForSeconds(0.5f);
            Player_CarData.tdoor[0].transform.localScale = Vector3.one * 1.34f;
            Player_CarData.tdoor[0].color = Color.white;
            yield return new WaitForSeconds(0.5f);
        }
    }
    /// <summary>
    /// Stops the blink and leaves the icon green at its normal scale.
    /// </summary>
    void stopDoorHint()
    {
        StopCoroutine("DoorHint");
        Player_CarData.tdoor[0].color = Color.green;
        Player_CarData.tdoor[0].transform.localScale = Vector3.one * 1.34f;
    }
    IEnumerator DelayHide()
    {
        yield return new WaitForSeconds(3f);
        TpopUp.Pop_Up.GetChild(2).gameObject.SetActive(false);
    }
    #endregion
    #region 倒计时面板




    /// <summary>
    /// Counts popCurtime down once per wts tick and fills the bar of the open panel. Integer maths
    /// sets the fill: Dtime 8 with 3 left gives 300 / 8 = 37, so the bar is 0.63. At zero it calls
    /// CarREover. With a Dtime of 0 the loop never runs.
    /// </summary>
    IEnumerator PopCountDown()
    {
        while (popCurtime > 0)
        {
            if (TpopUp.pType == (int)GameTempDate.POP_TYPE.PROP)
            {
                TpopUp.people_time.text = string.Format("{0:D2}:{1:D2}:{2:D2}", ((popCurtime / 3600)), ((popCurtime / 60) % 60), (popCurtime % 60));
            }
            else
            {
                TpopUp.ptime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", ((popCurtime / 3600)), ((popCurtime / 60) % 60), (popCurtime % 60));
            }
            yield return GameTempDate.wts;
            popCurtime--;
            if (TpopUp.pType == (int)GameTempDate.POP_TYPE.PROP)
            {
                TpopUp.people_Scrollbar.size = 1 - ((popCurtime * 100 / TpopUp.Dtime) * 0.01f);
            }
            else
            {
                TpopUp.pScrollbar.size = 1 - ((popCurtime * 100 / TpopUp.Dtime) * 0.01f);
            }
            if (popCurtime == 0)
            {
                CarREover();
            }
        }



    }
    /// <summary>
    /// Spends one of the item matching the open panel. It marks the refill as item-based, so
    /// reCarByAD false makes CarREover add 50. It then refreshes the buttons and saves porpsNum.
    /// </summary>
    public void usePorp()
    {
        switch (TpopUp.pType)
        {
            case (int)GameTempDate.POP_TYPE.RESCUE_FAILURE:
                GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.HIGHSPEEDGAS]--;
                TpopUp.porpNum.text = "x" + GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.HIGHSPEEDGAS].ToString();
                break;
            case (int)GameTempDate.POP_TYPE.INSURANCE:
                GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.REDBULL]--;
                TpopUp.porpNum.text = "x" + GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.REDBULL].ToString();
                break;
            case (int)GameTempDate.POP_TYPE.MAINTENANCE:
                GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.FIXBOX]--;
                TpopUp.porpNum.text = "x" + GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.FIXBOX].ToString();
                break;
            case (int)GameTempDate.POP_TYPE.PROP:
                GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.SENDCOUPON]--;
                TpopUp.people_porpNum.text = "x" + GameTempDate.porpsNum[(int)GameTempDate.GameInfo.Porp.SENDCOUPON].ToString();
                break;
        }
        GameTempDate.reCarByAD = false;
        Instance.CarREover();
        porpBtnSet();
        GameDataManager.SetIntArray("porpsNum", GameTempDate.porpsNum);
    }
    //加油至100%  车辆维修 
    public void CarREover()
    {
        // The single completion point for every panel. Stopping PopCountDown first keeps a later
        // tick from calling here again. Each branch refills its gauge and re-arms its alert flags,
        // and then every panel is closed and the engine is restarted.
        StopCoroutine("PopCountDown");
        switch (TpopUp.pType)
        {
            // Timed services refill their gauge to 100; fuel also fills the real tank and restarts
            // the RCC engine.
            case (0):
                TpopUp.tInfopercentage[0] = 100;
                RCC_CarControllerV3.carInstance.fuelTank = RCC_CarControllerV3.carInstance.fuelTankCapacity;
                hintcheck[0] = true;
                lastyh = TpopUp.tInfopercentage[0];
                RCC_CarControllerV3.carInstance.SetEngine(true);
                break;
            case (1):
                TpopUp.tInfopercentage[1] = 100;
                hintcheck[1] = true;
                // Setting lastyh to the current fuel level restarts the 2-point count that wears
                // down gauge 1.
                lastyh = TpopUp.tInfopercentage[0];
                break;
            case (2):
                TpopUp.tInfopercentage[2] = 100;
                hintcheck[2] = true;
                PlayerCtr.Instance.ReMesh();
                break;
            case (int)GameTempDate.POP_TYPE.RESCUE_FAILURE:
                // An item adds 50, and a video (reCarByAD true) adds 80 capped at 100. From 0 that
                // gives 50 or 80; from 30, a video gives 110, capped to 100.
                if (!GameTempDate.reCarByAD)
                {
                    TpopUp.tInfopercentage[0] += 50;
                }
                else
                {
                    TpopUp.tInfopercentage[0] += 80;
                    if (TpopUp.tInfopercentage[0] > 100)
                    {
                        TpopUp.tInfopercentage[0] = 100;
                    }
                }
                RCC_CarControllerV3.carInstance.fuelTank = RCC_CarControllerV3.carInstance.fuelTankCapacity * TpopUp.tInfopercentage[0] / 100;
                hintcheck[0] = true;
                hintcheck[3] = true;
                lastyh = TpopUp.tInfopercentage[0];
                RCC_CarControllerV3.carInstance.SetEngine(true);
                break;
            case (int)GameTempDate.POP_TYPE.INSURANCE:
                if (!GameTempDate.reCarByAD)
                {
                    TpopUp.tInfopercentage[1] += 50;
                }
                else
                {
                    TpopUp.tInfopercentage[1] += 80;
                    if (TpopUp.tInfopercentage[1] > 100)
                    {
                        TpopUp.tInfopercentage[1] = 100;
                    }
                }
                hintcheck[1] = true;
                hintcheck[4] = true;
                lastyh = TpopUp.tInfopercentage[0];
                break;
            case (int)GameTempDate.POP_TYPE.MAINTENANCE:
                if (!GameTempDate.reCarByAD)
                {
                    TpopUp.tInfopercentage[2] += 50;
                }
                else
                {
                    TpopUp.tInfopercentage[2] += 80;
                    if (TpopUp.tInfopercentage[2] > 100)
                    {
                        TpopUp.tInfopercentage[2] = 100;
                    }
                }
                hintcheck[2] = true;
                hintcheck[5] = true;
                PlayerCtr.Instance.ReMesh();
                break;
            // Ends boarding early. It stops the walk loop, finishes every passenger's movement,
            // fills empty seats if none were filled yet, and then calls PeoPleOver.
            case (int)GameTempDate.POP_TYPE.PROP:
                StopCoroutine("PeoPleTOCarAni");
                for (int i = 0; i < wait_people.childCount; i++)
                {
                    wait_people.GetChild(i).GetComponent<PeopleAniCtr>().OverToMove();
                }
                Debug.Log("EndcarPeoples" + carPeoples.Count.ToString());
                if (carPeoples.Count <= 0)
                {
                    InitCarPeople();
                }
                PeoPleOver();
                break;
        }
        // All emergency panels are re-armed whatever the type, and then every Pop_Up child is
        // hidden.
        hintcheck[3] = true;
        hintcheck[4] = true;
        hintcheck[5] = true;
        for (int i = 0; i < TpopUp.Pop_Up.childCount; i++)
        {
            TpopUp.Pop_Up.GetChild(i).gameObject.SetActive(false);
        }

        Updatethreeinfo();
        // The engine restart is refused while any gauge is still below 1.
        SetEngineState(true);
    }

    public void HidePop_Up()
    {
        for (int i = 0; i < TpopUp.Pop_Up.childCount; i++)
        {
            TpopUp.Pop_Up.GetChild(i).gameObject.SetActive(false);
        }
    }
    #endregion
    #region 测试
    public List<GameObject> carPeoples = new List<GameObject>();
    /// <summary>
    /// Fills every empty seat slot (a grandchild of Seats with no children) with a random passenger
    /// prefab, seated and shown according to isShow. It does nothing once carPeoples already holds
    /// passengers, so repeat calls do not double-fill.
    /// </summary>
    public void InitCarPeople(bool isShow = true)
    {
        Debug.Log("InitcarPeoples,A");
        if (carPeoples != null && carPeoples.Count > 0)
        {
            return;
        }
        Debug.Log("InitcarPeoples,B:" + carPeoples.Count.ToString());
        for (int i = 0; i < PlayerCtr.Instance.Seats.childCount; i++)
        {
            for (int j = 0; j < PlayerCtr.Instance.Seats.GetChild(i).childCount; j++)
            {
                if (PlayerCtr.Instance.Seats.GetChild(i).GetChild(j).childCount < 1)
                {
                    Transform t = Instantiate(Instance.peoples[Random.Range(0, 100) % Instance.peoples.Length], Vector3.zero, Quaternion.identity, PlayerCtr.Instance.Seats.GetChild(i).GetChild(j));
                    t.transform.localPosition = Vector3.zero;
                    t.transform.localEulerAngles = Vector3.zero;
                    t.GetComponent<Animator>().Play("Sitting");
                    t.gameObject.SetActive(isShow);
                    carPeoples.Add(t.gameObject);
                }
            }
        }
    }
    #endregion
    #region 整车状态监测
    /// <summary>
    /// Raises gauge alerts only while the engine is on. Because each emergency check is an else-if,
    /// a gauge at 0 first triggers its warning; the emergency panel opens on a later tick, once
    /// that warning flag is already cleared.
    /// </summary>
    void Updatecarinfo()
    {
        if (Player_CarData.engineState) //如果发动机没打开  停止数据更新
        {
            if (TpopUp.tInfopercentage[0] < 40 && hintcheck[0])   //汽油不足
            {
                Instance.BobaoSound((int)GameTempDate.BoType.GameStrt, 9);
                hintcheck[0] = false;
                ShowPop_UpHint(8);
            }
            else if (TpopUp.tInfopercentage[0] < 1 && hintcheck[3])
            {
                hintcheck[3] = false;
                ShowPop_UpPanel((int)GameTempDate.POP_TYPE.RESCUE_FAILURE);
            }
            if (TpopUp.tInfopercentage[1] < 50 && hintcheck[1])
            {
                hintcheck[1] = false;
                ShowPop_UpHint(9);
            }
            else if (TpopUp.tInfopercentage[1] < 1 && hintcheck[4])
            {
                hintcheck[4] = false;
                ShowPop_UpPanel((int)GameTempDate.POP_TYPE.INSURANCE);
            }

            // Gauge 2 warns below 45 here, while CarBodyChange warns below 50.
            if (TpopUp.tInfopercentage[2] < 45 && hintcheck[2])
            {
                hintcheck[2] = false;
                ShowPop_UpHint(10);
            }
            else if (TpopUp.tInfopercentage[2] < 1 && hintcheck[5])
            {
                hintcheck[5] = false;
                ShowPop_UpPanel((int)GameTempDate.POP_TYPE.MAINTENANCE);
            }
        }
        Updatethreeinfo();
    }
    /// <summary>
    /// Colours each gauge: 20 or less is red with the alert icon, 21–49 is yellow with the icon,
    /// and 50 and above is green without it.
    /// </summary>
    public void Updatethreeinfo()
    {
        for (int i = 0; i < 3; i++)
        {
            if (TpopUp.tInfopercentage[i] <= 20)
            {
                TpopUp.threeInfo[i].transform.parent.GetChild(1).gameObject.SetActive(true);
                TpopUp.threeInfo[i].transform.parent.GetComponent<Image>().color = Color.red;
            }
            else if (TpopUp.tInfopercentage[i] < 50)
            {
                TpopUp.threeInfo[i].transform.parent.GetChild(1).gameObject.SetActive(true);
                TpopUp.threeInfo[i].transform.parent.GetComponent<Image>().color = Color.yellow;
            }
            else
            {
                TpopUp.threeInfo[i].transform.parent.GetChild(1).gameObject.SetActive(false);
                TpopUp.threeInfo[i].transform.parent.GetComponent<Image>().color = Color.green;
            }
        }
        TpopUp.threeInfo[0].text = TpopUp.tInfopercentage[0].ToString() + "%";
        TpopUp.threeInfo[1].text = TpopUp.tInfopercentage[1].ToString() + "%";
        TpopUp.threeInfo[2].text = TpopUp.tInfopercentage[2].ToString() + "%";
    }

    /// <summary>
    /// tyep is 1-based, so 1 selects gauge 0. The refill to 100 happens only inside the video
    /// callback.
    /// </summary>
    public void OnThreeInfoBtnDown(int tyep)
    {
        TELVETRO_SDK.ins.showVideoAd(TELVETRO_SDK.OthrerId, delegate
        {
            TpopUp.tInfopercentage[tyep - 1] = 100;
            RCC_CarControllerV3.carInstance.fuelTank = RCC_CarControllerV3.carInstance.fuelTankCapacity * GameTempDate.tInfopercentage[0] / 100;
        });
    }

    private bool checkCd = false;
    /// <summary>
    /// Applies collision wear to gauge 2, scaled by speed, then alerts and re-checks the gauges.
    /// </summary>
    public void CarBodyChange()
    {
        // A 0.5 s cooldown absorbs repeated hits. It is armed before the zero check, so hits at 0
        // still start it.
        if (checkCd) return;

        checkCd = true;
        StartCoroutine("ResetcheckCd");
        if (TpopUp.tInfopercentage[2] == 0)
        {
            return;
        }
        // Speed bands: 85 or more costs 15–19 (Random.Range over ints gives 0–4), 60 or more costs
        // 10–14, 20 or more costs 8, and anything slower costs 5. The result is then clamped at 0.
        if (Player_CarData.curspeed >= 85)
        {
            TpopUp.tInfopercentage[2] -= 15 + Random.Range(0, 5);
        }
        else if (Player_CarData.curspeed >= 60)
        {
            TpopUp.tInfopercentage[2] -= 10 + Random.Range(0, 5);
        }
        else if (Player_CarData.curspeed >= 20)
        {
            TpopUp.tInfopercentage[2] -= 8;
        }
        else
        {
            TpopUp.tInfopercentage[2] -= 5;
        }
        if (TpopUp.tInfopercentage[2] < 0)
        {
            TpopUp.tInfopercentage[2] = 0;
        }
        if (TpopUp.tInfopercentage[2] < 50 && hintcheck[2])
        {
            hintcheck[2] = false;
            ShowPop_UpHint(10);
            Instance.BobaoSound((int)GameTempDate.BoType.GameStrt, 7);
        }
        else if (TpopUp.tInfopercentage[2] > 0)
        {
            Instance.ShowPop_UpHint(7);
        }
        Updatecarinfo();
    }

    IEnumerator ResetcheckCd()
    {
        yield return new WaitForSeconds(.5f);
        checkCd = false;
    }
    /// <summary>
    /// Switching on is refused while any gauge is below 1. Otherwise it records the state, shows
    /// the opposite action on the button, and toggles the rigidbody's kinematic flag so that a
    /// stopped engine also freezes the car.
    /// </summary>
    public void SetEngineState(bool engine_state)
    {
        if (engine_state)
        {
            for (int i = 0; i < TpopUp.tInfopercentage.Length; i++)
            {
                if (TpopUp.tInfopercentage[i] < 1)
                {
                    return;
                }
            }
        }
        Player_CarData.engineState = engine_state;
        if (engine_state)
        {
            Player_CarData.engine_Text.text = "熄火";
            PlayerCtr.Instance.car.GetComponent<Rigidbody>().isKinematic = false;
        }
        else
        {
            Player_CarData.engine_Text.text = "启动";
            PlayerCtr.Instance.car.GetComponent<Rigidbody>().isKinematic = true;
        }

        RCC_CarControllerV3.carInstance.SetEngine(engine_state);
    }

    /// <summary>
    /// type − 3 maps an emergency panel type to its gauge, so type 3 reads gauge 0. The panel opens
    /// only while that gauge is below 50.
    /// </summary>
    public void ShowPopADpanel(int type)
    {
        if (TpopUp.tInfopercentage[type - 3] < 50)
        {
            ShowPop_UpPanel(type);
        }
    }
    /// <summary>
    /// A time scale of 0 stalls every WaitForSeconds coroutine here until resume, and car audio is
    /// muted at the same time.
    /// </summary>
    public void PauseGame(bool ispause)
    {
        if (ispause)
        {
            TpopUp.Pop_Up.GetChild(4).gameObject.SetActive(ispause);
            Time.timeScale = 0;
            Debug.Log("进入后台");
            PlayerCtr.Instance.CarSoundSet(false);
        }
        else
        {
            TpopUp.Pop_Up.GetChild(4).gameObject.SetActive(ispause);
            PlayerCtr.Instance.CarSoundSet(true);
            Time.timeScale = 1f;
        }
    }

    /// <summary>
    /// Restores a saved run: the position, rotation and GameState, plus a tank filled to gauge 0's
    /// share (capacity 60 at 75 gives 45). If passengers were already aboard, it prepares the
    /// waiting passengers and fills the empty seats, but does not add them to carPeoples.
    /// </summary>
    public void LoadLastScene()
    {
        GameTempDate.isLoadLaetScnen = false;
        GameTempDate.carPos = GameDataManager.GetFloatArray("carPos");
        GameTempDate.carRos = GameDataManager.GetFloatArray("carRos");
        GameState = GameDataManager.GetInt("GameState");
        PlayerCtr.Instance.car.transform.position = new Vector3(GameTempDate.carPos[0], GameTempDate.carPos[1], GameTempDate.carPos[2]);
        PlayerCtr.Instance.car.transform.localEulerAngles = new Vector3(GameTempDate.carRos[0], GameTempDate.carRos[1], GameTempDate.carRos[2]);
        RCC_CarControllerV3.carInstance.fuelTank = RCC_CarControllerV3.carInstance.fuelTankCapacity * TpopUp.tInfopercentage[0]*0.01f;

        if (GameState > 2)
        {
            for (int i = 0; i < wait_people.childCount; i++)
            {
                wait_people.GetChild(i).gameObject.AddComponent<PeopleAniCtr>();
                wait_people.GetChild(i).GetComponent<PeopleAniCtr>().endpath = i;
            }
            for (int i = 0; i < PlayerCtr.Instance.Seats.childCount; i++)
            {
                for (int j = 0; j < PlayerCtr.Instance.Seats.GetChild(i).childCount; j++)
                {
                    if (PlayerCtr.Instance.Seats.GetChild(i).GetChild(j).childCount < 1)
                    {
                        Component t = Instantiate(Instance.peoples[Random.Range(0, 100) % Instance.peoples.Length], Vector3.zero, Quaternion.identity, PlayerCtr.Instance.Seats.GetChild(i).GetChild(j));
                        t.transform.localPosition = Vector3.zero;
                        t.transform.localEulerAngles = Vector3.zero;
                        t.GetComponent<Animator>().Play("Sitting");
                    }
                }
            }

        }
    }

    /// <summary>
    /// Saves the bus pose, state and scene, then leaves. The "hasScave" true flag is written after
    /// ReturnToMainScene, which sets it false, so the saved run stays marked as resumable.
    /// </summary>
    public void SaveAndExit()
    {
        Transform car = PlayerCtr.Instance.car.transform;
        GameDataManager.SetFloatArray("carPos", new[] { car.position.x, car.position.y, car.position.z });
        GameDataManager.SetFloatArray("carRos", new[] { car.localEulerAngles.x, car.localEulerAngles.y, car.localEulerAngles.z });
        GameDataManager.SetInt("GameState", GameState);
        GameDataManager.SetInt("SceneIndex", GameTempDate.SceneIndex);
        ReturnToMainScene();
        GameDataManager.SetBool("hasScave", true);
    }
    /// <summary>
    /// Plays a clip from sounds on the car's audio source, replacing anything already playing on
    /// it.
    /// </summary>
    public void PlaySound(int _index)
    {
        PlayerCtr.Instance.soundplay.clip = sounds[_index];
        PlayerCtr.Instance.soundplay.Play();
    }

    /// <summary>
    /// Animates lights 1 to 8 whose index parity equals lightType: 1 selects the odd indices and 0
    /// the even ones. Entry 0 is never touched, and any other lightType matches nothing.
    /// </summary>
    public void LightChange(int lightType, bool isActive)
    {
        for (int i = 1; i < 9; i++)
        {
            if (i % 2 == lightType)
            {
                if (isActive)
                {
                    Instance.lights[i].Play("lightChange");
                }
                else
                {
                    Instance.lights[i].Play("lightIdel");
                }

            }
        }
    }
    public GameObject ads;
    public void BobaoSound(int bobaType, int SoundIndex)//1 开始播报  2 结束播报   3 整车状态播报
    {
        // Each announcement gets its own instance of the ads prefab, destroyed after 10 s. Start
        // and end announcements use column 8 of the level row; SoundIndex is read only for
        // GameStrt.
        if (!GameTempDate.peopleSound) return;

        GameObject tobj = Instantiate(ads);
        tobj.transform.parent = this.transform;
        AudioSource tAudioSource = tobj.GetComponent<AudioSource>();

        switch (bobaType)
        {
            case (int)GameTempDate.BoType.StartBobao:
                tAudioSource.clip = BobaoPath[int.Parse(GameTempDate.curUseLvinfo[GameTempDate.curUseLvIndex, 8])];
                break;
            case (int)GameTempDate.BoType.EndBobao:
                tAudioSource.clip = BobaoEndPath[int.Parse(GameTempDate.curUseLvinfo[GameTempDate.curUseLvIndex, 8])];
                break;
            case (int)GameTempDate.BoType.GameStrt:
                tAudioSource.clip = BobaoRoad[SoundIndex];
                break;
        }
        tAudioSource.Play();
        Destroy(tobj, 10);
    }


    /// <summary>
    /// Leaves the level. It removes the coin listener, stores the gauges, destroys the cloned
    /// prefabs, stops every coroutine, and starts loading the main UI scene. Because the load is
    /// asynchronous, the remaining lines still run.
    /// </summary>
    public void ReturnToMainScene()
    {
        EventCtrl.Instance.PopListener(EventCtrlType.UpdateCoin, UpdateCoin);
        SaveCarThreeInfo();
        PrefabsClone.Instance.DestroySelf();
        StopAllCoroutines();
        SceneManager.LoadSceneAsync("Scenes/MainUIScene");
        GameDataManager.SetBool("hasScave", false);
        GameTempDate.SaveAllDate();
    }

    private void UpdateCoin()
    {
        // The label may already be gone when the event arrives, so it is checked before use.
        if (diamondNum != null)
        {
            diamondNum.text = GameTempDate.diamond.ToString() ?? "";
        }
    }
    private void OnDestroy()
    {
        // Removing the listener again here covers exits that do not go through ReturnToMainScene.
        EventCtrl.Instance.PopListener(EventCtrlType.UpdateCoin, UpdateCoin);
    }
    #endregion
    #region 游戏设置


    /// <summary>
    /// Graphics presets 0–2 for shadows, anti-aliasing and anisotropic filtering. Any other value
    /// changes nothing.
    /// </summary>
    public void GameQualitySettings(int Type)
    {
        switch (Type)
        {
            case 0:
                QualitySettings.shadows = ShadowQuality.Disable;
                QualitySettings.shadowDistance = 0;
                QualitySettings.antiAliasing = 0;
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
                break;
            case 1:
                QualitySettings.shadows = ShadowQuality.HardOnly;
                QualitySettings.shadowDistance = 60;
                QualitySettings.antiAliasing = 2;
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
                break;
            case 2:
                QualitySettings.shadows = ShadowQuality.All;
                QualitySettings.shadowDistance = 60;
                QualitySettings.antiAliasing = 4;
                QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
                break;
        }
    }
    #endregion
    /// <summary>
    /// Restarting CloseToast gives each new message a full 3 seconds on screen.
    /// </summary>
    public void ShowToast(string str)
    {
        Toast.text = str;
        Toast.transform.parent.gameObject.SetActive(true);
        StopCoroutine("CloseToast");
        StartCoroutine("CloseToast");
    }
    /// <summary>
    /// Scales traffic density, spawn zones and camera draw distance by GameTempDate.Qualityvalue
    /// 0–5; other values leave them unchanged. CarInit calls it only when a traffic controller
    /// exists.
    /// </summary>
    public void QualityvalueSetting()
    {
        switch (GameTempDate.Qualityvalue)
        {
            case 0:
                AITrafficController.Instance.carsInPool = 8;
                AITrafficController.Instance.density = 8;
                Player_CarData.m_camera.farClipPlane = 450;
                AITrafficController.Instance.spawnRate = 4;
                AITrafficController.Instance.minSpawnZone = 40;
                AITrafficController.Instance.cullHeadLight = 100;
                AITrafficController.Instance.actizeZone = 150;
                AITrafficController.Instance.spawnZone = 200;
                break;
            case 1:
                AITrafficController.Instance.carsInPool = 10;
                AITrafficController.Instance.density = 10;
                Player_CarData.m_camera.farClipPlane = 500;
                AITrafficController.Instance.spawnRate = 4;
                AITrafficController.Instance.minSpawnZone = 40;
                AITrafficController.Instance.cullHeadLight = 100;
                AITrafficController.Instance.actizeZone = 180;
                AITrafficController.Instance.spawnZone = 300;
                break;
            case 2:
                AITrafficController.Instance.carsInPool = 15;
                AITrafficController.Instance.density = 15;
                Player_CarData.m_camera.farClipPlane = 600;
                AITrafficController.Instance.spawnRate = 3;
                AITrafficController.Instance.minSpawnZone = 40;
                AITrafficController.Instance.cullHeadLight = 100;
                AITrafficController.Instance.actizeZone = 180;
                AITrafficController.Instance.spawnZone = 350;
                break;
            case 3:
                AITrafficController.Instance.carsInPool = 20;
                AITrafficController.Instance.density = 20;
                Player_CarData.m_camera.farClipPlane = 700;
                AITrafficController.Instance.spawnRate = 3;
                AITrafficController.Instance.minSpawnZone = 40;
                AITrafficController.Instance.cullHeadLight = 100;
                AITrafficController.Instance.actizeZone = 180;
                AITrafficController.Instance.spawnZone = 400;
                break;
            case 4:
                AITrafficController.Instance.carsInPool = 25;
                AITrafficController.Instance.density = 25;
                Player_CarData.m_camera.farClipPlane = 800;
                AITrafficController.Instance.spawnRate = 2;
                AITrafficController.Instance.minSpawnZone = 40;
                AITrafficController.Instance.cullHeadLight = 100;
                AITrafficController.Instance.actizeZone = 200;
                AITrafficController.Instance.spawnZone = 400;
                break;
            case 5:
                AITrafficController.Instance.carsInPool = 25;
                AITrafficController.Instance.density = 25;
                Player_CarData.m_camera.farClipPlane = 1000;
                AITrafficController.Instance.spawnRate = 2;
                AITrafficController.Instance.minSpawnZone = 40;
                AITrafficController.Instance.cullHeadLight = 100;
                AITrafficController.Instance.actizeZone = 200;
                AITrafficController.Instance.spawnZone = 400;
                break;
        }
    }

    IEnumerator CloseToast ()
    {
        yield return new WaitForSeconds(3);
        Toast.transform.parent.gameObject.SetActive(false);
    }
    #region 测试状态
    public int peopleMoveSpeed = 1;
    public bool gaoshu = true;
    #endregion
    /// <summary>
    /// Complaint lines picked at random by ShowPop_UpHint(7).
    /// </summary>
    string[] peopletext = new string[] { "司机的驾照从烤肉店考的吧?", "嚯!您驾驶技术有待提升啊", "幸好我系了安全带!", "怎么回事儿?这都能撞上啊"};
    /// <summary>
    /// Seconds left in the open countdown panel. It is set from Dtime in ShowPop_UpPanel and
    /// lowered by PopCountDown.
    /// </summary>
    private int popCurtime = 8;

    /// <summary>
    /// True during the complaint cooldown started in ShowPop_UpHint(7).
    /// </summary>
    bool showHintCD = false;
    /// <summary>
    /// Set once the toll has been charged, so it is charged only once per level.
    /// </summary>
    bool hasShowetc = false;
    /// <summary>
    /// Service type remembered between the confirmation dialog and ShowPop_UpPanelCheckCtn.
    /// </summary>
    private int tpanelType = 0;
}
