// The PlayUI prefab that LevelCtr puts in each level: Game_Manager with the in-game interface, and
// what it moves onto the route (the station routes, the stop bay, the waiting passengers).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the level's PlayUI prefab once: Game_Manager and UI_Button on the root, then the HUD,
/// cameras, settings, minimap, pop-ups, station routes and templates. The finished tree is handed
/// to EngineHost.Prefab.
/// </summary>
public static class PlayUI
{
    static Transform prefab;
    /// <summary>
    /// The first call builds and caches the prefab; later calls return the same one.
    /// </summary>
    public static Transform Prefab() => prefab ??= Build();

    static Transform Build()
    {
        var root = B.Go("PlayUI", null, true, true).transform;
        var gm = root.gameObject.AddComponent<Game_Manager>();
        var ui = root.gameObject.AddComponent<UI_Button>();
        var d = gm.Player_CarData = new Game_Manager.PlayerCarData();
        var p = gm.TpopUp = new Game_Manager.RePop_Up();
        // The game state starts at 0 and the FPS display off.
        gm.GameState = 0;
        gm.FpsCheck = root.gameObject.AddComponent<FPSDisplay>();
        gm.FpsCheck.enabled = false;
        // Every U button calls ui.ClickBottom; only the button's name, as Host selects it, tells
        // them apart.
        Button U(string n, Transform parent, bool on = true) => B.Btn(n, parent, ui.ClickBottom, on);
        void Us(Transform parent, params string[] names) { foreach (var n in names) U(n, parent); }
        // Stores arg in an IntArg on the button, so a click calls to(arg). For example, the
        // Condition cell's AdFill calls OnThreeInfoBtnDown(3).
        Button Call(string n, Transform parent, int arg, UnityAction<int> to)
        {
            var b = B.Btn(n, parent);
            var a = b.gameObject.AddComponent<IntArg>();
            a.n = arg;
            a.call.AddListener(to);
            b.onClick.AddListener(a.Fire);
            return b;
        }

        // Heads-up display: hint, timer, distance, diamonds, bus icon, the three stats.
        var hud = B.T("HUD", root);
        gm.playHint = B.Txt("Text", B.T("PlayHint", hud));
        gm.time = B.Txt("Time", hud);
        gm.Route_distance = B.Txt("Distance", hud);
        gm.diamondNum = B.Txt("Diamond", hud);
        gm.tbusIcon = B.Img("BusIcon", hud);
        gm.busIcon = B.Many(15, i => B.Sprite("busIcon" + i));
        var stats = B.T("Stats", hud);
        // Cell i is Fuel, Stamina or Condition. For i = 0 it adds popBtn_3, an AdFill button
        // calling OnThreeInfoBtnDown(1) and a Service button calling ShowPop_UpPanelCheck(0).
        // threeInfo keeps each cell's text.
        p.threeInfo = B.Many(3, i =>
        {
            var cell = B.Img(new[] { "Fuel", "Stamina", "Condition" }[i], stats).transform;
            var t = B.Txt("Text", cell);
            B.Txt("Warn", cell, "!", false);
            U("popBtn_" + (i + 3), cell);
            Call("AdFill", cell, i + 1, gm.OnThreeInfoBtnDown);
            Call("Service", cell, i, gm.ShowPop_UpPanelCheck);
            return t;
        });

        // Driving controls: dashboard switches, engine, cruise control, gears, pedals, horn, control type.
        var dash = B.T("Dashboard", hud);
        // Four dashboard buttons, Dashboard_0 to Dashboard_3, each with an Icon image.
        for (int i = 0; i < 4; i++) B.Img("Icon", U("Dashboard_" + i, dash).transform);
        d.tdoor = new[] { B.Img("DoorIcon", hud) };
        d.engine_Text = B.Txt("Text", U("SetEngine", hud).transform, "启动");
        var cruise = B.T("Cruise", hud);
        var cc = U("CControl", cruise).transform;
        B.Txt("Text", cc, "定速巡航");
        B.Img("Lamp", cc);
        // The cruise panel starts hidden, showing speed 80 with its up and down buttons.
        var cp = B.T("CruisePanel", cruise, false);
        d.CControlText = B.Txt("Speed", cp, "80");
        Us(cp, "upCseppd", "DownCseppd");
        // Forward is shown and Reverse hidden at start.
        var gear = U("GearChange", hud).transform;
        B.Txt("Text", gear, "换挡");
        B.Txt("Forward", gear, "前进");
        B.Txt("Reverse", gear, "倒车", false);
        gm.gearBar = B.Add<Scrollbar>("GearBar", hud);
        // The D, R and P buttons sit on the gear bar itself.
        Us(gm.gearBar.transform, "D", "R", "P");
        var gas = B.Add<ValueChange>("Gas", hud);
        gas.changeImage = B.Img("Fill", gas.transform);
        // The gas scrollbar's value is dropped: each change calls ChangeValue, and a release calls
        // HandUp.
        gas.gameObject.AddComponent<Scrollbar>().onValueChanged.AddListener(gas.Value);
        B.Pointer(gas.gameObject, up: gas.HandUp);
        var brake = B.Add<ValueChangeBreak>("Brake", hud);
        brake.changeImage = B.Img("Fill", brake.transform);
        brake.handbrakeSound = brake.gameObject.AddComponent<AudioSource>();
        brake.RCC_t = brake.gameObject.AddComponent<RCC_UIController>();
        brake.gameObject.AddComponent<Scrollbar>().onValueChanged.AddListener(brake.Value);
        // Both Pointer calls share one trigger, so a press runs c_int and a release runs HandUp
        // then c_out.
        B.Pointer(brake.gameObject, brake.c_int, brake.HandUp);
        B.Pointer(brake.gameObject, up: brake.c_out);
        Us(hud, "horn", "changePlay", "RePosition", "Pause");
        gm.lightUI = B.T("lightUI", hud);
        // Names come from the child count before each add, giving Type0 to Type3, all hidden.
        foreach (var n in new[] { "触屏", "重力", "方向盘", "摇杆" }) B.Txt("Type" + gm.lightUI.childCount, gm.lightUI, n, false);
        d.speedPanel = B.Go("SpeedPanel", hud);
        B.Txt("Unit", d.speedPanel.transform, "km/h");

        // Cameras: the driving camera, the first-person view with its drag look and mirror.
        d.m_camera = B.Add<Camera>("Main Camera", B.T("CameraRig", root));
        B.Add<Toggle>("FirstPerson", hud).onValueChanged.AddListener(gm.ChangeCameraView);
        gm.FpsDrag = B.Go("FpsDrag", hud, false);
        var look = gm.FpsDrag.AddComponent<ChangeFpsCamera>();
        // FpsDrag's look handler gets the driving camera's own transform as Ros.
        look.Ros = d.m_camera.transform;
        B.Pointer(gm.FpsDrag, look.MouseDown, look.MouseUp, look.MouseDrag);
        B.Txt("Text", gm.FpsDrag.transform, "拖动环视");
        // The mirror button starts hidden.
        gm.RightBack = U("RightBack", hud, false).gameObject;
        B.Txt("Mirror", gm.RightBack.transform, "后视镜", false);
        // The menu's settings panel; its seat buttons move the first-person camera's parent.
        MainMenu.Settings(root, hud, new AudioSource[2], d.m_camera.transform.parent, hud.gameObject);

        // Minimap: the rig that follows the bus with its camera and arrow, and the big map.
        d.miniMap = B.T("MiniMapRig", root);
        d.MiniMapCamera = B.Add<Camera>("MiniMapCamera", d.miniMap);
        // The minimap camera sits 200 above the rig, which also carries the bus arrow.
        d.MiniMapCamera.transform.localPosition = new Vector3(0, 200, 0);
        d.miniMap_carPOS = B.T("CarArrow", d.miniMap);
        U("miniMap", B.T("MiniMap", hud));
        d.BigMiniMap = B.Go("BigMiniMap", hud, false);
        var big = d.BigMiniMap.transform;
        B.Txt("Title", big, "地图");
        // Runs ClickBottom first, then outscalemap.
        U("ExitminiMap", big).onClick.AddListener(ui.outscalemap);
        Us(big, "miniMapplus", "miniMapsub", "resetPos");
        var move = B.Add<MiniMapMove>("MapDrag", big);
        B.Pointer(move.gameObject, move.OnMouseDown, move.OnMouseUp, move.OnMouseDrag);
        gm.Toast = B.Txt("Text", B.T("Toast", hud, false));

        // Pop-ups, in the order Game_Manager reads them.
        var pop = p.Pop_Up = B.T("Pop_Up", root);
        // 0: service stop, with the confirm card over it.
        var sv = B.T("ServicePanel", pop, false);
        var card = B.T("Card", sv);
        p.pName = B.Txt("Name", card);
        p.ttypename = B.Txt("Info", card);
        p.ptime = B.Txt("Time", card);
        p.pScrollbar = B.Add<Scrollbar>("Progress", card);
        // The three images share the name Img and differ only by their place in Pop1_img.
        p.Pop1_img = B.Many(3, i => B.Img("Img", card));
        p.Pop1_Images = B.Many(12, i => B.Sprite("pop" + i));
        // The diamond skip button holds the coin count text.
        p.coinNum = B.Txt("Coins", U("skipDiamond", card).transform);
        Us(card, "skipByAD", "giveUp");
        // The confirm card starts hidden over the service panel.
        var cf = B.Img("Confirm", sv, false).transform;
        B.Txt("Text", cf);
        B.Txt("Text", B.T("Title", cf));
        Us(cf, "pop1giveup", "pop1true");
        // 1: empty stat: item, ad or give up.
        var sc = B.T("Card", B.T("StatPanel", pop, false));
        p.carReinfo = B.Txt("Info", sc);
        U("ReCargiveUp", sc);
        var opts = B.T("Options", sc);
        var item = U("ReCarDiamond", opts).transform;
        B.Txt("Text", item);
        // The item button's count text.
        p.porpNum = B.Txt("Num", item);
        B.Txt("Text", U("ReCarByAD", opts).transform);
        // 2: hint.
        p.centerHint = B.Txt("Text", B.T("Hint", pop, false));
        // 3: result.
        var r = B.T("Panel", B.T("Result", pop, false));
        B.Txt("Text", B.T("Title", r), "任务完成");
        var stars = B.T("Stars", r);
        for (int i = 0; i < 3; i++) B.Txt("On", B.T("Star" + i, stars), "★", false);
        var xp = B.Add<Scrollbar>("XpBar", B.T("Level", r)).transform;
        B.Img("Handle", xp);
        foreach (var n in new[] { "Lv", "Xp", "Next" }) B.Txt(n, xp);
        var rows = B.T("Rows", r);
        // Six rows named Row0 to Row5 by child count, each with a label and an empty value.
        foreach (var n in new[] { "里程", "用时", "车损", "扣除", "金币", "疲劳" })
        {
            var row = B.T("Row" + rows.childCount, rows);
            B.Txt("Label", row, n);
            B.Txt("Value", row);
        }
        var reward = B.T("Reward", r);
        B.Txt("Text", B.T("Coins", reward));
        B.Txt("Text", B.T("Xp", reward));
        B.Txt("Text", U("ctnGame", r).transform);
        B.Txt("Text", U("dmoneybtn", r).transform);
        // The double-reward mark starts hidden.
        gm.GetDdImg = B.Img("GetDd", r, false).gameObject;
        B.Txt("Text", gm.GetDdImg.transform);
        // 4: pause.
        var pz = B.T("PausePanel", pop, false);
        B.Txt("Title", pz, "暂停");
        Us(pz, "exitpause", "mainScene", "ExitGame");
        B.Btn("SaveAndExit", pz, gm.SaveAndExit);
        // The quality dropdown has no options; a change calls GameQualitySettings with the index.
        B.Add<Dropdown>("Quality", pz).onValueChanged.AddListener(gm.GameQualitySettings);
        // 5: boarding countdown, skipped by coupon or ad.
        var bd = B.T("Boarding", pop, false);
        p.people_Scrollbar = B.Add<Scrollbar>("Progress", bd);
        p.people_time = B.Txt("Time", bd);
        p.people_porpNum = B.Txt("Num", U("PeopleskipDiamond", bd).transform);
        // Besides the coupon skip, boarding has ad, close and animation-skip buttons.
        Us(bd, "PeopleskipByAD", "PeopleskipByClose", "skipAni");
        // 6: ready to go.
        var go = B.T("StartPanel", pop);
        B.Txt("Text", go, "准备出发");
        // Runs ClickBottom, then HidePop_Up.
        U("ctngame", go).onClick.AddListener(gm.HidePop_Up);
        var st = B.Add<startInfoUpdate>("carState", go);
        st.realinfobtn = B.Btn("restore", st.transform, st.click).transform;
        B.Txt("num", B.T("item", st.realinfobtn));
        B.Txt("ad", st.realinfobtn, "看视频恢复");
        st.cartinfo = B.T("stats", st.transform);
        // One row per stat, each with an icon, a bar and a percentage text.
        foreach (var s in new[] { "油量", "体力", "车况" })
        {
            var row = B.T(s, st.cartinfo);
            B.T("icon", row);
            B.Add<Scrollbar>("bar", row);
            B.Txt("pct", row);
        }

        // The coins panel that a short purse opens.
        var coins = B.Add<GetCoins>("GetCoins", root);
        var cpanel = B.T("Panel", coins.transform, false);
        var cpart = B.Many(2, i => B.T(i == 0 ? "Coins" : "Diamonds", cpanel));
        coins.coinRewardText = B.Txt("Counts", cpart[0]);
        coins.diamondRewardText = B.Txt("Counts", cpart[1]);
        // Buttons alternate parents by i % 2: getcoin and getadcoin go under Coins, getdiamond and
        // getaddiamond under Diamonds. All call A_ClickBottom.
        coins.getbtn = B.Many(4, i => B.Btn(new[] { "getcoin", "getdiamond", "getadcoin", "getaddiamond" }[i], cpart[i % 2], coins.A_ClickBottom));
        // Hides only the panel; the GetCoins object stays active.
        B.Btn("closeGetCoins", cpanel, cpanel.gameObject.Hide);

        // Station routes (child 0 the bay, 1 the arrows' points, 2 the bus, 3 the waiting spots),
        // one per scene index, with the bay, the passengers and the outer wall that Game_Manager moves.
        gm.BusStationPaths = B.T("BusStationPaths", root);
        // Builds 41 routes, Route0 to Route40.
        for (int i = 0; i <= 40; i++)
        {
            var route = B.T("Route" + i, gm.BusStationPaths);
            // Child order gives the indexes named above: Start 0, Arrows 1, Spawn 2, Spots 3.
            Level.Pt("Start", route, Level.Bay);
            var arrows = B.T("Arrows", route);
            // Two arrow points, at one third and two thirds of the way from the route's origin to
            // the bay.
            for (int k = 1; k < 3; k++) Level.Pt("a" + k, arrows, Level.Bay * (k / 3f));
            Level.Pt("Spawn", route, Vector3.zero);
            var spots = B.T("Spots", route);
            // Four spots, all named s, sit 6 to the side of the bay at z offsets -3, -1, 1 and 3.
            for (int k = 0; k < 4; k++) Level.Pt("s", spots, Level.Bay + new Vector3(6, 0, 2 * k - 3));
        }
        var bay = gm.startCarPoint = B.T("StopBay", root);
        // A trigger box 8 wide, 4 high and 30 long marks the bay.
        B.Box(B.Go("FX_tc_tck_1", bay), new Vector3(8, 4, 30), true);
        B.Txt("Marker", bay, "站台").gameObject.AddComponent<MiniMapIconScale>();
        Level.Corners("StopCheckPoint", bay);
        gm.wait_people = B.T("WaitPeople", root);
        // Four waiting passengers, each an Animator object with a text shown on screen.
        for (int k = 0; k < 4; k++) B.Add<Animator>("People" + k, gm.wait_people).gameObject.AddComponent<Text>().text = "乘客";
        gm.Changcheng = B.T("OuterWall", root, false);
        B.Txt("Text", gm.Changcheng, "城墙");
        // pathline[0] is the guide line and pathline[1] the route line.
        gm.pathline = new[] { B.Add<LineRenderer>("GuideLine", root), B.Add<LineRenderer>("RouteLine", root) };

        // Templates it instantiates: seated passengers, the guide arrow, the announcer; and sounds.
        gm.peoples = B.Many(3, i =>
        {
            // Each passenger template is made without a parent and turned into a prefab of its
            // own.
            var t = B.Add<Animator>("Passenger" + i).transform;
            t.gameObject.AddComponent<PeopleAniCtr>();
            return EngineHost.Prefab(t);
        });
        gm.busSjt = EngineHost.Prefab(B.Txt("busSjt", null, "↑").transform);
        gm.ads = EngineHost.Prefab(B.Add<AudioSource>("ads")).gameObject;
        gm.sounds = B.Many(3, i => B.Clip("sound" + i));
        gm.BobaoPath = B.Many(3, i => B.Clip("BobaoPath" + i));
        gm.BobaoEndPath = B.Many(3, i => B.Clip("BobaoEndPath" + i));
        gm.BobaoRoad = B.Many(11, i => B.Clip("BobaoRoad" + i));
        // The whole root becomes the prefab that Prefab caches.
        return EngineHost.Prefab(root);
    }
}

// A control's saved call with a fixed argument, as the scene's events carry one.
public class IntArg : MonoBehaviour
{
    /// <summary>
    /// The fixed argument passed on every click.
    /// </summary>
    public int n;
    public UnityEvent<int> call = new UnityEvent<int>();
    /// <summary>
    /// Invokes every listener added to call, with n.
    /// </summary>
    public void Fire() => call.Invoke(n);
}

// Saved calls that drop the control's value or set an object (in)active; each is bound to an object of
// the prefab, so Instantiate points it at the copy.
static class Calls
{
    /// <summary>
    /// As an extension method, its method group fits a float listener; the value is ignored.
    /// </summary>
    public static void Value(this ValueChange v, float _) => v.ChangeValue();
    public static void Value(this ValueChangeBreak v, float _) => v.ChangeValue();
    /// <summary>
    /// Used as a zero-argument listener bound to the panel object, as closeGetCoins does.
    /// </summary>
    public static void Hide(this GameObject g) => g.SetActive(false);
    public static void Show(this GameObject g) => g.SetActive(true);
    public static void Value(this SettingPanelCrt s, bool _) => s.A_ClickBottom();
    public static void Value(this SettingPanelCrt s, int _) => s.QualityChange();
}
