// Build index 41, "Scenes/MainUIScene": the main menu, its panels, PrefabsClone and the show camera.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the menu scene in order: PrefabsClone first, then MainUICtr with its cameras and art
/// arrays, then the canvas panels, the shared settings panel and the level loader's menu. Along the
/// way it wires each button to the controllers' methods.
/// </summary>
public static class MainMenu
{
    /// <summary>
    /// Listeners are added in argument order, so a button given a panel action and then click runs
    /// the panel action first.
    /// </summary>
    static Button Btn(string name, Transform parent, params UnityAction[] calls)
    {
        var b = B.Btn(name, parent);
        foreach (var c in calls) b.onClick.AddListener(c);
        return b;
    }
    /// <summary>
    /// The button is named "close" plus the panel's name, such as "closeSign", and only hides its
    /// panel.
    /// </summary>
    static Button Close(GameObject panel) => Btn("close" + panel.name, panel.transform, () => panel.SetActive(false));

    public static void Build()
    {
        Cars.Build(); // first: PrefabsClone.Start sets Instance before MainUICtr.Start uses it
        var pivot = B.T("CameraPivot");
        var m = B.Add<MainUICtr>("MainUICtr");
        // The show camera hangs under CameraPivot, the same transform ShowDrag's ShowChangeCamera
        // gets as Ros.
        m.showCamera = B.Add<Camera>("ShowCamera", pivot);
        B.Add<RCC_Camera>("RCCCamera");
        var seatCam = B.T("SeatCamera");
        m.gameObject.AddComponent<AudioSource>();
        // Sounds[0] is the music source and Sounds[1] the click source.
        m.Sounds = new[] { B.Add<AudioSource>("music", m.transform), B.Add<AudioSource>("click", m.transform) };
        m.levelBimg = B.Many(3, i => B.Sprite("levelBg" + i));
        m.SkinSprite = B.Many(195, i => B.Sprite("skin" + i));
        // Thirteen colours run from green to red with blue fixed at 0.5. i = 0 gives (0, 1, 0.5),
        // i = 6 gives (0.5, 0.5, 0.5) and i = 12 gives (1, 0, 0.5).
        m.busSkincolor = B.Many(13, i => new Color(i / 12f, 1 - i / 12f, 0.5f));
        m.CmpImg = B.Many(6, i => B.Sprite("cmpIcon" + i));
        m.PeopleImg = B.Many(6, i => B.Sprite("playerIcon" + i));
        m.carIcon = B.Many(15, i => B.Sprite("carIcon" + i));
        m.DefCarColors = B.Many(15, i => Color.white);
        m.twoIconsImgs = new int[2];
        // Most buttons here share this one delegate. Because every one of them makes the same
        // call, only the object Host selects before a click tells them apart, so button names
        // carry meaning.
        UnityAction click = m.A_ClickBottom;
        // The canvas is a UI object, so every panel and control built under it gets a
        // RectTransform.
        var ui = B.Go("Canvas", null, true, true).transform;
        // Panels start hidden unless told otherwise; of those built here, only MainUI and TopBar
        // are shown at start.
        GameObject Panel(string name, bool active = false) => B.Go(name, ui, active);

        // Main screen.
        m.MainUI = Panel("MainUI", true);
        var mt = m.MainUI.transform;
        m.UIIcon = new[] { B.Img("playerIcon", mt), B.Img("cmpIcon", mt) };
        m.CmpName = new[] { B.Txt("playerName", mt), B.Txt("driverName", mt) };
        // This level text also serves as the third hint, hint[2].
        var lvText = B.Txt("lv", mt);
        Btn("type1", mt, click);
        Btn("carChange", mt, click);
        // Both Pointer calls land on one trigger. A press runs scc.MouseDown then m.MoudeDown, a
        // release runs scc.MouseUp then m.MoudeUp, and a drag runs only scc.MouseDrag.
        var drag = B.Go("ShowDrag", mt);
        var scc = drag.AddComponent<ShowChangeCamera>();
        scc.Ros = pivot;
        B.Pointer(drag, scc.MouseDown, scc.MouseUp, scc.MouseDrag);
        B.Pointer(drag, m.MoudeDown, m.MoudeUp);
        // UI_Button sits on the MainUICtr object and handles ExitGame.
        Btn("ExitGame", mt, m.gameObject.AddComponent<UI_Button>().ClickBottom);

        // Company creation (form, then welcome) and the icon choice.
        m.CreateCmpPlane = Panel("CreateCmpPlane");
        var form = B.T("form", m.CreateCmpPlane.transform);
        B.Txt("title", form, "创建你的客运公司");
        m.Cmpnames = new[] { B.Txt("cmpNameInput", form), B.Txt("playerNameInput", form) };
        // Releasing the pointer on an input text calls its hint method: A_TextHint1 for the
        // company name and A_TextHint2 for the player name.
        B.Pointer(m.Cmpnames[0].gameObject, up: m.A_TextHint1);
        B.Pointer(m.Cmpnames[1].gameObject, up: m.A_TextHint2);
        m.hint = new[] { B.Txt("cmpHint", form), B.Txt("playerHint", form), lvText };
        // twoIcons holds the Images of the two icon buttons, cicon1 then cicon2.
        m.twoIcons = new[] { Btn("cicon1", form, click).GetComponent<Image>(), Btn("cicon2", form, click).GetComponent<Image>() };
        Btn("CreateCMP", form, click);
        // The welcome part starts hidden beside the form, inside the creation panel.
        var welcome = B.T("welcome", m.CreateCmpPlane.transform, false);
        B.Txt("text", welcome, "公司创建成功!");
        // Hides the creation panel before CheckShowPanel(1) runs.
        Btn("enterGame", welcome, () => { m.CreateCmpPlane.SetActive(false); m.CheckShowPanel(1); });
        m.IconPanel = Panel("IconPanel");
        var icv = m.IconPanel.AddComponent<Mui_IconChooseView>();
        icv.infotext = B.Txt("title", m.IconPanel.transform);
        icv.Content = B.T("Content", m.IconPanel.transform);
        // Content holds one template entry, Icon_0, with an img child.
        B.Img("img", Btn("Icon_0", icv.Content, click).transform);
        Btn("changIcon", m.IconPanel.transform, click);

        // Level map: city toggles 1, 2, 3, each city's list with one template entry.
        m.MapChoose = Panel("MapChoose");
        var mp = m.MapChoose.transform;
        m.toggleGroup = m.MapChoose.AddComponent<ToggleGroup>();
        m.MapTime = B.Txt("mapTime", mp);
        m.resetTimeBtn = Btn("resetTime", mp, click);
        var lists = new Transform[3];
        var masks = new GameObject[3];
        // City k has its list, lock text and tab label at index k. The first city's lock text is
        // empty, so Host.Screen leaves it out.
        string[] cities = { "港城", "广州", "上海" }, locks = { "", "拥有4辆车解锁", "拥有7辆车解锁" };
        for (int k = 0; k < 3; k++)
        {
            // Only the first city is shown at start, matching its toggle being on.
            var city = B.Go("city" + (k + 1), mp, k == 0);
            lists[k] = B.T(new[] { "lvInfos", "guangzhoulvInfos", "shanghailvInfos" }[k], city.transform);
            Entry(lists[k], click);
            masks[k] = B.Txt("lockMask", city.transform, locks[k]).gameObject;
            // Only the second and third cities' masks block taps. Each is created after its city's
            // list, so Host.Covered stops clicks on that list's entries while the mask is active.
            if (k > 0) masks[k].AddComponent<Overlay>();
            // Toggles are named "1", "2" and "3" and sit beside the city objects under MapChoose.
            var tg = B.Add<Toggle>(k + 1 + "", mp);
            B.Txt("label", tg.transform, cities[k]);
            tg.group = m.toggleGroup;
            // Set before the listener is added, so this first value runs no listener.
            tg.isOn = k == 0;
            // A fresh copy each pass, so each lambda reports its own city number, 1 to 3, instead
            // of the loop's last k.
            int n = k + 1;
            // Turning a toggle on shows its city and passes its number to showResetTimeBtn;
            // turning it off hides that city.
            tg.onValueChanged.AddListener(on => { city.SetActive(on); if (on) m.showResetTimeBtn(n); });
        }
        (m.lvInfos, m.guangzhoulvInfos, m.shanghailvInfos) = (lists[0], lists[1], lists[2]);
        (m.guangzhouLevelMask, m.shanghaiLevelMask) = (masks[1], masks[2]);
        // The star-level choice panel, with StarLvCheck on it.
        m.startLevel = Panel("StarLevel");
        m.startLevel.AddComponent<StarLvCheck>();
        B.Txt("ticket", m.startLevel.transform, "使用星选券");
        B.Txt("title", m.startLevel.transform, "星级关卡: 奖励翻倍");
        Btn("nomalLeve", m.startLevel.transform, click);
        Btn("startLevel", m.startLevel.transform, click);
        Close(m.startLevel);

        // Car choice, and the paint shop with skins, colours and the colour circle.
        var carPanel = Panel("CarChoose");
        var cp = carPanel.transform;
        Btn("carTup", cp, click);
        Btn("carDown", cp, click);
        var sel = B.T("carSelect", cp);
        Btn("cars", sel, click);
        // Car entries go into carList, inside carListView, which starts hidden.
        m.ChooseCarPanel = B.T("carList", B.T("carListView", sel, false));
        // One template entry, carc_0, with selected, icon, lock and name children. Its icon is the
        // first car icon and its name the first of GameTempDate.carName.
        var c0 = Btn("carc_0", m.ChooseCarPanel, click).transform;
        B.Txt("on", c0, "已选");
        B.Img("icon", c0).sprite = m.carIcon[0];
        B.Txt("lock", c0, "未解锁");
        B.Txt("name", c0, GameTempDate.carName[0]);
        var ub = Btn("unlockCarBtn", cp, click);
        m.unlockCarBtn = ub.gameObject;
        // The coin price comes first and the diamond price second. Both are named price, so Host
        // finds them as coin/price and diamond/price.
        m.unlockCarBtnText = new[] { B.Txt("price", B.T("coin", ub.transform)), B.Txt("price", B.T("diamond", ub.transform)) };
        m.exitChoosePanel = Panel("exitChoosePanel");
        // Hides the car panel, then runs click.
        Btn("exitToMainUI", m.exitChoosePanel.transform, () => carPanel.SetActive(false), click);
        // Opens the car panel from the main screen before click runs.
        Btn("carChoose", mt, () => carPanel.SetActive(true), click);

        m.PaintIn3D = Panel("PaintIn3D");
        var pt = m.PaintIn3D.transform;
        Btn("tuanPanel", pt, click);
        Btn("colorpanel", pt, click);
        // ColorPanel is the skins object and SkinPanel its transform, while tyBtn is the colours
        // object; both start hidden.
        m.ColorPanel = B.Go("skins", pt, false);
        m.SkinPanel = m.ColorPanel.transform;
        m.tyBtn = B.Go("colors", pt, false);
        // Builds scroll/viewport/list under the panel plus one entry named NAME wired to click,
        // and returns the entry's img. The in-use text starts hidden and the lock text shown.
        Image Diy(string name, Transform panel)
        {
            var e = Btn(name, B.T("list", B.T("viewport", B.T("scroll", panel))), click).transform;
            var img = B.Img("img", e);
            B.Txt("on", e, "使用中", false);
            B.Txt("lock", e, "未解锁");
            return img;
        }
        Diy("Skin_0", m.SkinPanel);
        // The first colour entry is tinted with the first bus skin colour.
        Diy("Color_0", m.tyBtn.transform).color = m.busSkincolor[0];
        // The painting asset that reads the picked spot is not here; the host prints it.
        var circle = B.Add<ColorCircle>("colorCircle", m.tyBtn.transform);
        circle.getPos += p => Debug.Log("取色位置 " + p);
        // A Button is added to the circle so that a click calls setShowColor.
        circle.gameObject.AddComponent<Button>().onClick.AddListener(circle.setShowColor);
        var unlock = Btn("unlockBtn", pt, click);
        m.unlockBtn = unlock.gameObject;
        B.Txt("price", B.T("coin", unlock.transform), "2000");
        B.Txt("ad", unlock.transform, "看视频解锁");
        // The unlock button is filled in while shown and hidden only at the end. The same button
        // is also everyBtns[6].
        m.unlockBtn.SetActive(false);

        // Start-up popups: sign-in, lottery, daily gift.
        m.signPanel = Panel("Sign");
        var sp = m.signPanel.AddComponent<SignPanelUI>();
        sp.sevenDay = B.T("days", m.signPanel.transform);
        // Day d+1 shows rewards[d], so the seven entries must keep this order.
        string[] rewards = { "金币x2000", "金币x3000", "钻石x10", "金币x5000", "钻石x10", "金币x10000", "钻石x30" };
        for (int d = 0; d < 7; d++)
        {
            // Each day holds reward, icon and bg, plus the hidden got and today marks.
            var day = B.T("day" + (d + 1), sp.sevenDay);
            B.Txt("reward", day, "第" + (d + 1) + "天 " + rewards[d]);
            B.T("icon", day);
            B.T("bg", day);
            B.Txt("got", day, "已领取", false);
            B.Txt("today", day, "今日", false);
        }
        // signBtns[0] is the normal sign-in and signBtns[1] the doubled one.
        sp.signBtns = new[] { Btn("signIn", m.signPanel.transform, sp.OnSignClick).gameObject, Btn("doubleSign", m.signPanel.transform, sp.OnDoubleSignClick).gameObject };
        sp.reviceText = B.Txt("countdown", m.signPanel.transform);
        Close(m.signPanel);
        Btn("sign", mt, () => m.signPanel.SetActive(true));

        m.lotteryPanel = Panel("Lottery");
        var lc = m.lotteryPanel.AddComponent<LotteryCtr>();
        lc.rotatePanel = B.T("wheel", m.lotteryPanel.transform);
        // The remaining-count text is a child of its label text.
        lc.lotteryTime = B.Txt("times", B.Txt("timesLabel", m.lotteryPanel.transform, "今日剩余次数").transform);
        // Btns holds free spin, ad spin and close, in that order.
        lc.Btns = new[] { Btn("freeSpin", m.lotteryPanel.transform, lc.OnGetClick), Btn("adSpin", m.lotteryPanel.transform, lc.OnDoubleGetClick), Close(m.lotteryPanel) };
        Btn("lottery", mt, () => m.lotteryPanel.SetActive(true));

        m.JlPanel = Panel("Gift");
        B.Txt("text", m.JlPanel.transform, "每日礼包: 金币+5000 钻石+30");
        // Seven slots: slot 0 is set here, slot 6 to the paint-shop unlock button, and slots 4 and
        // 5 to the coin panel's ad buttons below.
        m.everyBtns = new Button[7];
        m.everyBtns[0] = Btn("edGet", m.JlPanel.transform, click);
        m.everyBtns[6] = unlock;
        Close(m.JlPanel);
        Btn("jl", mt, () => m.JlPanel.SetActive(true), click);

        // Coins and diamonds (shown on every screen), prop shop, redeem code.
        var bar = Panel("TopBar", true).transform;
        // The number text sits under its button, so Find reaches it as money_btn/num or
        // diamond_btn/num.
        m.money = B.Txt("num", Btn("money_btn", bar, click).transform);
        m.diamond = B.Txt("num", Btn("diamond_btn", bar, click).transform);
        var gc = B.Add<GetCoins>("GetCoins", ui);
        // The coins panel starts hidden under GetCoins, and Close names its button closeCoins.
        var gp = B.Go("Coins", gc.transform, false);
        Transform cv = B.T("coinsView", gp.transform), dv = B.T("diamondsView", gp.transform);
        UnityAction gclick = gc.A_ClickBottom;
        // The order is coin, diamond, ad coin, ad diamond. The two ad buttons are reused as
        // everyBtns 4 and 5.
        gc.getbtn = new[] { Btn("getcoin", cv, gclick), Btn("getdiamond", dv, gclick), Btn("getadcoin", cv, gclick), Btn("getaddiamond", dv, gclick) };
        gc.coinRewardText = B.Txt("counts", cv);
        gc.diamondRewardText = B.Txt("counts", dv);
        Close(gp);
        m.everyBtns[4] = gc.getbtn[2];
        m.everyBtns[5] = gc.getbtn[3];

        var shop = Panel("Shop");
        var pp = shop.AddComponent<PorpPanelCtr>();
        pp.porppanel = B.T("props", shop.transform);
        string[] props = { "红牛", "快速上车券", "星选券", "修理箱", "油霸", "全面恢复" };
        // Prop k gets an entry propk with icon, name and count texts, and a buy button porp_k that
        // calls pp.ClickBottom.
        for (int k = 0; k < 6; k++)
        {
            var it = B.T("prop" + k, pp.porppanel);
            B.T("icon", it);
            var info = B.T("info", it);
            B.Txt("name", info, props[k]);
            B.Txt("count", info);
            Btn("porp_" + k, it, pp.ClickBottom);
        }
        Close(shop);
        Btn("shop", mt, () => shop.SetActive(true));

        var cdk = Panel("Cdk");
        B.Txt("title", cdk.transform, "输入兑换码");
        m.cdk_Text = B.Txt("cdkInput", cdk.transform);
        Btn("CDkbtn", cdk.transform, click);
        Close(cdk);
        Btn("cdk", mt, () => cdk.SetActive(true));

        // Builds the shared settings panel with its button on the main screen, the menu sounds and
        // the seat camera; closing it returns to MainUI.
        Settings(ui, mt, m.Sounds, seatCam, m.MainUI);

        // Other panels: last run, update, loading, toast.
        m.LastScene = Panel("LastScene");
        var box = B.T("box", m.LastScene.transform);
        B.Txt("text", box, "继续上次的运营?");
        Btn("giveUPlastScene", box, click);
        Btn("loadPlastScene", box, click);
        m.UpdateGmPanel = Panel("UpdateGmPanel");
        B.Txt("text", m.UpdateGmPanel.transform, "发现新版本,请前往更新");
        Close(m.UpdateGmPanel);
        m.LoadView = Panel("LoadView");
        B.Txt("text", m.LoadView.transform, "加载中...");
        // The toast text sits in its own panel, hidden at start.
        m.Toast = B.Txt("msg", Panel("Toast").transform);

        // The vehicle asset's level menu: a level load with its progress bar.
        var aio = B.Add<RCC_AIO>("RCC_AIO");
        aio.levels = B.Go("levels", aio.transform);
        aio.back = B.Go("back", aio.transform, false);
        aio.slider = B.Add<Slider>("progress", aio.transform, false);
        B.Txt("label", aio.slider.transform, "加载中");
        // The menu scene keeps no PrefabsClone across its reload, as Game_Manager's return does.
        Btn("LoadMainMenu", aio.levels.transform, () => PrefabsClone.Instance.DestroySelf(), () => aio.LoadLevel("Scenes/MainUIScene"));
        B.Btn("Quit", aio.levels.transform, aio.Quit);
        // levelsMenu toggles the levels menu through the loader.
        B.Btn("levelsMenu", aio.transform, () => aio.ToggleMenu(aio.levels));
    }

    // Settings: control type and sounds, quality, handling sliders, seat camera; the same panel in
    // the menu and in a level, opened by a SettingPanel button under buttons, closing back to main.
    public static void Settings(Transform ui, Transform buttons, AudioSource[] sounds, Transform cameraParent, GameObject main)
    {
        // The panel root and its inner setPanel both start hidden; the SettingPanel button shows
        // the root.
        var setRoot = B.Go("Settings", ui, false);
        var set = setRoot.AddComponent<SettingPanelCrt>();
        UnityAction sc = set.A_ClickBottom;
        var sp0 = B.T("setPanel", setRoot.transform, false);
        set.Sounds = sounds;
        set.cameraParent = cameraParent;
        set.SetImg = B.Many(6, i => B.Sprite("setting" + i));
        var tabs = B.T("tabs", sp0);
        set.leftBtn = tabs.gameObject;
        var tabGroup = tabs.gameObject.AddComponent<ToggleGroup>();
        // Tabs 0 and 1 are toggles in one group, with the first on, and both call A_ClickBottom
        // through Calls.Value. Tabs 2 to 4 are plain buttons on the same call.
        for (int k = 0; k < 5; k++)
        {
            if (k > 1) { Btn("setbtn_" + k, tabs, sc); continue; }
            var t = B.Add<Toggle>("setbtn_" + k, tabs);
            t.group = tabGroup;
            t.isOn = k == 0;
            t.onValueChanged.AddListener(set.Value);
        }
        Btn("ExitSetPanel", sp0, sc);
        var v0 = B.T("ctrlView", sp0);
        Btn("downCtr", v0, sc);
        Btn("upCtr", v0, sc);
        // setPanelImg order: the control type image, then the music, sound and passenger-voice
        // switch images.
        set.setPanelImg = new[] { B.Img("ctrlType", v0), Btn("musicSwitch", v0, sc).GetComponent<Image>(), Btn("SoundSwitch", v0, sc).GetComponent<Image>(), Btn("peopleSound", v0, sc).GetComponent<Image>() };
        var v1 = B.T("qualityView", sp0, false);
        set.QualitySet = B.Add<Dropdown>("quality", v1);
        // Three quality options, indices 0 to 2; a change calls QualityChange through Calls.Value.
        foreach (var q in new[] { "低", "中", "高" }) set.QualitySet.options.Add(new Dropdown.OptionData(q));
        set.QualitySet.onValueChanged.AddListener(set.Value);
        var v2 = B.T("carInfoView", sp0, false);
        var ci = v2.gameObject.AddComponent<CarInfoChange>();
        string[] sliders = { "linearHelper", "angularHelper", "suspension", "sensitivity" };
        // Each slider's maximum, by index, is 1, 1, 0.5 and 30. Each slider also gets a value text
        // through carInfoSliderVlueChange.
        float[] max = { 1, 1, 0.5f, 30 };
        ci.infoSlider = B.Many(4, k =>
        {
            var s = B.Add<Slider>(sliders[k], v2);
            s.maxValue = max[k];
            var label = s.gameObject.AddComponent<carInfoSliderVlueChange>();
            label.tSlider = s;
            label.infoText = B.Txt("value", s.transform);
            return s;
        });
        Btn("resetCarInfo", v2, ci.Reset);
        Btn("reslast", v2, sc);
        var v3 = B.T("seatView", sp0, false);
        var fc = v3.gameObject.AddComponent<FpsCameraInfoChange>();
        // The seat view has no sliders; its array is empty, not null.
        fc.infoSlider = new Slider[0];
        Btn("fpsCamSet", v3, fc.openOrCloseView);
        fc.setPanel = B.Go("seatPanel", v3, false);
        // Four seat spots, seat_1 to seat_4: a press runs A_ClickBottom and a release runs
        // seatCdown.
        for (int k = 1; k <= 4; k++) B.Pointer(B.Go("seat_" + k, fc.setPanel.transform), sc, set.seatCdown);
        Btn("resetCma", fc.setPanel.transform, sc);
        Btn("reslast", v3, sc);
        // Views by tab index: control, quality, car handling, seat. Only the control view starts
        // shown.
        set.setViews = new[] { v0.gameObject, v1.gameObject, v2.gameObject, v3.gameObject };
        // Holds the settings panel and the screen it returns to: MainUI in the menu, the HUD in a
        // level.
        set.changeViews = new[] { sp0.gameObject, main };
        // Shows the settings root, then runs A_ClickBottom.
        Btn("SettingPanel", buttons, setRoot.Show, sc);
    }

    // A level entry, as MainUICtr.UpdateLvInfos reads it by child index.
    static void Entry(Transform list, UnityAction click)
    {
        // Every entry is named load_1. Its children must keep this order, since the reader counts
        // on it: bg, stars, info, star, limit, lock.
        var e = B.Btn("load_1", list, click).transform;
        B.T("bg", e);
        var stars = B.T("stars", e);
        // Three hidden star marks, one "on" text under each of star0 to star2.
        for (int j = 0; j < 3; j++) B.Txt("on", B.T("star" + j, stars), "★", false);
        // Info's children in order: name, icon, route, distance, people, reward, coin, xp, car.
        var info = B.T("info", e);
        B.Txt("name", info);
        B.T("icon", info);
        B.Txt("route", info);
        B.Txt("distance", info);
        B.Txt("people", info);
        B.T("reward", info);
        var coin = B.Txt("coin", info).transform;
        B.Txt("x2", coin, "双倍", false);
        B.Txt("diamond", coin, "钻石", false);
        B.Txt("xp", info);
        B.Img("car", info);
        B.Txt("star", e, "星级关卡", false);
        B.Txt("limit", e);
        B.Img("car", B.Txt("lock", e, "未解锁", false).transform);
    }
}
