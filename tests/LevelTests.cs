// A level started from the map and played as a player would, then the rules its play rests on:
// the densified route, the distance left, damage by speed, the stat floors saved at the end,
// the star bonus, XP and level.
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class LevelTests
{
    const string Map = Play.Map;
    /// <summary>
    /// Go starts the level and drives to the stop bay; the pick-up test shows that pressing
    /// Dashboard_2 there opens the door and the boarding countdown.
    /// </summary>
    const string Go = "click ctngame;goto StopBay;wait 1;click Dashboard_2;";
    /// <summary>
    /// Boarded waits 13 s, longer than the 00:00:07 that the boarding countdown shows, then presses
    /// Dashboard_2 again; the guidance test reads the drive-to-destination hint after it.
    /// </summary>
    const string Boarded = Go + "wait 13;click Dashboard_2;";
    /// <summary>
    /// Finish presses Dashboard_2 at the end bay and waits 3 s; the tests that use it read the
    /// result panel straight after.
    /// </summary>
    const string Finish = "goto EndBay;wait 2;click Dashboard_2;wait 3;";

    // A first launch that goes straight from the consent to the map's first level.
    static string Level(string cmds, params (string, string)[] env) => Play.Run(Play.NewSave(), "click Agree;wait 3;" + Map + cmds, env);

    // A later launch of a player whose save holds these values.
    static string Later(string save, string values, string cmds, params (string, string)[] env)
    {
        // WriteAllText replaces the whole save, so nothing NewSave wrote survives; Later scripts
        // never click Agree or create a company, so the two lines stand for a launch past both.
        // Each ';' in values starts a new key=value line, so a value can't hold one.
        File.WriteAllText(save, "hasCreateCmp3=1\nARGEEYSZC=1\n" + values.Replace(';', '\n'));
        return Play.Run(save, "wait 3;" + cmds, env);
    }

    /// <summary>
    /// The pattern is a regex and its first match wins; with no match Groups[1].Value is empty and
    /// int.Parse throws, failing the test.
    /// </summary>
    static int Num(string output, string pattern) => int.Parse(Regex.Match(output, pattern + @"(\d+)").Groups[1].Value);

    [Fact]
    public void LevelStart_HintTimerArrowsAndReadyPanel()
    {
        // show runs before ctngame, so the asserts read the level as it opens, start panel still
        // up.
        string o = Level("wait 1;show;click ctngame");
        Assert.Contains("HUD/PlayHint/Text: 前往指定位置接客", o);
        Assert.Contains("HUD/Time: 00:00:0", o);
        Assert.Contains("/Arrows/a1/busSjt(Clone): ↑", o);
        Assert.Contains("Pop_Up/StartPanel/Text: 准备出发", o);
        Assert.Contains("HUD/lightUI/Type0: 触屏", o);
    }

    [Fact]
    public void PickUp_StopDoorCountdown_FailingAdThenCoupon()
    {
        // With AD_FAIL the ad skip only toasts, so the diamond skip is what ends boarding.
        string o = Level(Go + "wait 2;click PeopleskipByAD;click PeopleskipDiamond;wait 1", ("AD_FAIL", "1"));
        Assert.Contains("PlayHint/Text: 打开车门，等待乘客", o);
        Assert.Contains("Boarding/Time: 00:00:07", o);
        Assert.Contains("Boarding/PeopleskipDiamond/Num: x2", o);
        Assert.Contains("Toast/Text: 暂无广告", o);
        // (  .*\n)* passes only lines indented by two spaces, so the match stays inside the block
        // printed for that one command and can't run on past the next '> ' line.
        Assert.Matches(@"> clicked PeopleskipDiamond\n(  .*\n)*  \+ \S+/SetEngine/Text: 熄火", o);
        Assert.Contains("- LevelCtr/PlayUI(Clone)/Pop_Up/Boarding/Time", o);
    }

    [Fact]
    public void Guidance_DistanceLeftAtTheTollGateAndTheEnd_ResetPosition()
    {
        // The second RePosition finds no active button, so the reset can't be pressed twice in a
        // row.
        string o = Level(Boarded + "goto TollGate;wait 2;click RePosition;click RePosition;goto EndBay;wait 2");
        Assert.Contains("PlayHint/Text: 驾驶车辆至目的地", o);
        Assert.Contains("HUD/Distance: 2.00Km", o);
        Assert.Contains("? no active Button named RePosition", o);
        Assert.Contains("HUD/Distance: 0.00Km", o);
    }

    [Fact]
    public void DropOff_ResultPanel_DoubleAdFails_CollectGoesBackToMenu()
    {
        // dmoneybtn's ad fails, so ctnGame collects the single amount: a result of 120 coins shows
        // 240 on dmoneybtn and takes the bar from 10000 to 10120.
        string o = Level(Boarded + Finish + "click dmoneybtn;click ctnGame;wait 2", ("AD_FAIL", "1"));
        Assert.Contains("Result/Panel/Title/Text: 任务完成", o);
        Assert.Contains("Toast/Text: 暂无广告", o);
        int coins = Num(o, "Result/Panel/ctnGame/Text: ");
        Assert.Contains("dmoneybtn/Text: " + coins * 2, o);
        Assert.Contains("Canvas/TopBar/money_btn/num: " + (10000 + coins), o);
    }

    [Fact]
    public void Condition_FuelRunsOut_EngineRefused_ItemThenAdRefill()
    {
        // With the frame rate fixed at 10, the 250 s of waiting empty the tank before SetEngine,
        // ReCarDiamond and the ad refill are tried.
        string o = Level("click ctngame;wait 150;wait 100;click SetEngine;click ReCarDiamond;wait 2;click popBtn_3;click ReCarByAD;wait 1", ("FPS", "10"));
        Assert.Contains("Stats/Fuel/Warn: !", o);
        Assert.Contains("StatPanel/Card/Info: 油量已耗尽，是否进行临时补充。", o);
        // No indented line between the two commands means the engine click changed nothing on
        // screen, which is how the refusal is checked.
        Assert.Contains("> clicked SetEngine\n> clicked ReCarDiamond", o);
        Assert.Matches(@"> clicked ReCarDiamond\n(  .*\n)*  \+ \S+/Stats/Fuel/Text: 50%", o);
        Assert.Contains("ReCarDiamond/Num: x2", o);
        Assert.Contains("Toast/Text: 额外获得: 油霸x1", o);
    }

    [Fact]
    public void Condition_LowFuelPanel_GiveUpFailsTheRun()
    {
        // 130 s at 10 fps leave the tank at 46%; giving up on the refill panel fails the run, and
        // a failed run adds no XP.
        string o = Level("click ctngame;wait 130;click popBtn_3;click ReCargiveUp", ("FPS", "10"));
        Assert.Contains("Stats/Fuel/Text: 46%", o);
        Assert.Contains("Result/Panel/Title/Text: 任务失败", o);
        Assert.Contains("XpBar/Xp: 经验： 0/100", o);
    }

    [Fact]
    public void ServiceStops_WaitItOut_Ad_GiveUp_AndPayWithTooFewCoins()
    {
        // Waiting 15 s outlasts the fuel station's 14-s countdown, so its card closes by itself;
        // the rest area is skipped by ad and the repair card closed by giving up.
        string o = Level("click ctngame;goto jiayouzhan;wait 1;wait 15;goto xiuxiqu;click skipByAD;wait 1;goto weixiu;click giveUp");
        Assert.Contains("ServicePanel/Card/Info: 消耗15金币或关卡视频加油至100%", o);
        Assert.Contains("ServicePanel/Card/Time: 00:00:14", o);
        Assert.Matches(@"> waited 15 s\n(  .*\n)*  - \S+/ServicePanel/Card/Name", o);
        Assert.Contains("ServicePanel/Card/Name: 休息区", o);
        Assert.Contains("ServicePanel/Card/Name: 维修站", o);
        Assert.Matches(@"> clicked giveUp\n(  .*\n)*  - \S+/ServicePanel/Card/Name", o);
        // With 5 coins, below the 15 the card asks, skipDiamond opens the coins panel; after the
        // 5000 claim the same click pays and the card closes.
        o = Later(Play.NewSave(), "money=5", Map + "click ctngame;goto jiayouzhan;click skipDiamond;click getcoin;click closeGetCoins;click skipDiamond");
        Assert.Contains("GetCoins/Panel/Coins/Counts: 今日剩余领取次数：X5", o);
        Assert.Contains("Toast/Text: 金币+5000", o);
        Assert.Matches(@"> clicked closeGetCoins\n(  .*\n)*> clicked skipDiamond\n(  .*\n)*  - \S+/ServicePanel/Card/Name", o);
    }

    [Fact]
    public void TrafficRules_RedLight_WrongWay_Toll_Signs()
    {
        // show after F_zuo reads the lights as they stand; the later gotos reach the red light,
        // the wrong-way marker, the toll gate, the stop sign and the wall in turn.
        string o = Level("click ctngame;goto F_zuo;wait 2;show;goto RedA;goto RedB;goto F_you;goto F_nixing;goto C;wait 1;goto TollGate;goto stop;goto Door;goto Changcheng");
        Assert.Contains("- LevelCtr/F_zuo/Sign", o);
        Assert.Contains("LevelCtr/TrafficLight/XRed: 红灯", o);
        Assert.Contains("Hint/Text: 闯红灯  扣除100金币", o);
        Assert.Contains("- LevelCtr/F_you/Sign", o);
        Assert.Contains("Hint/Text: 逆行  金币-50", o);
        Assert.Contains("Hint/Text: 高速费用  金币-20", o);
        Assert.Contains("+ LevelCtr/stop/Sign: 停", o);
        Assert.Contains("OuterWall/Text: 城墙", o);
    }

    [Fact]
    public void Driving_EngineOffGearsBrakeAndCruiseIntoTheBay()
    {
        // Cruise set by upCseppd carries the bus on through the 8-s wait after gas and brake are
        // released; the door hint coming after that click shows the bus reached the bay by cruise
        // alone.
        string o = Level("click ctngame;click SetEngine;slide Gas 1;wait 3;click SetEngine;click GearChange;wait 3;slide Brake 1;wait 2;release Brake;release Gas;"
            + "click GearChange;click CControl;click upCseppd;wait 8;click horn;click changePlay;click Dashboard_0");
        Assert.Contains("SetEngine/Text: 启动", o);
        Assert.Contains("GearChange/Reverse: 倒车", o);
        Assert.Contains("CruisePanel/Speed: 85", o);
        Assert.True(o.IndexOf("打开车门，等待乘客") > o.IndexOf("clicked upCseppd"));
        Assert.Contains("lightUI/Type1: 重力", o);
    }

    [Fact]
    public void Cameras_FirstPersonMirror_Minimap()
    {
        // Entering and leaving the first-person view, the mirror and the big map, including zoom
        // and reset, must log no error.
        string o = Level("click ctngame;toggle FirstPerson;click RightBack;toggle FirstPerson;click miniMap;click miniMapplus;click miniMapsub;click resetPos;click ExitminiMap");
        Assert.Contains("HUD/FpsDrag/Text: 拖动环视", o);
        Assert.Contains("- LevelCtr/PlayUI(Clone)/HUD/SpeedPanel/Unit", o);
        Assert.Contains("HUD/RightBack/Mirror: 后视镜", o);
        Assert.Contains("HUD/BigMiniMap/Title: 地图", o);
        Assert.Contains("- LevelCtr/PlayUI(Clone)/HUD/BigMiniMap/Title", o);
        Assert.DoesNotContain("Error", o);
    }

    [Fact]
    public void Pause_StopsTheClock_ResumeAndExit()
    {
        // While paused, the 3-s wait prints nothing: the next line is already the exitpause
        // command.
        string o = Level("wait 1;click Pause;wait 3;click exitpause;wait 2;click Pause;click ExitGame");
        Assert.Contains("PausePanel/Title: 暂停", o);
        Assert.Contains("> waited 3 s\n> clicked exitpause", o);
        // After resuming, the first line printed for the 2-s wait is a new HUD/Time, so the clock
        // runs again.
        Assert.Matches(@"> waited 2 s\n  \+ \S+/HUD/Time: ", o);
        Assert.Contains("Application.Quit", o);
    }

    [Fact]
    public void Fps_LabelAndQualityDropUnder30()
    {
        string save = Play.NewSave();
        // show comes 5 s in, before Agree; with FPS at 20 the label reads 1000 / 20 = 50 ms a
        // frame, and the save written on exit holds quality 1.
        string o = Play.Run(save, "wait 5;show;click Agree;wait 3;" + Map + "click ctngame;wait 5;click Pause;click ExitGame", ("FPS", "20"));
        Assert.Contains("label 0: 50.0 ms (20 fps)", o);
        Assert.Contains("Qualityvalue=1", File.ReadAllText(save));
    }

    [Fact]
    public void DensifiedRoute_LeadsToItsFirstAuxiliaryPoint()
    {
        // 350 + 250 + 150 to go, plus the first of the two points inserted in the 350 leg, 116.67 away.
        Assert.Contains("HUD/Distance: 4.33Km", Level(Go + "wait 2"));
    }

    [Fact]
    public void CollisionDamage_BySpeed_WithAComplaint()
    {
        // The first hit comes right after boarding, at a crawl, and costs 5%; the second follows 7
        // s of full gas from the stop bay and takes 15 to 19 points more, down to 76–80%.
        string o = Level(Boarded + "goto Barrier;wait 1;goto StopBay;slide Gas 1;wait 7;goto Barrier;wait 1");
        Assert.Contains("Stats/Condition/Text: 95%", o);
        // Any one of the four complaints may be shown, so the regex accepts each.
        Assert.Matches("Pop_Up/Hint/Text: (司机的驾照从烤肉店考的吧|嚯!您驾驶技术有待提升啊|幸好我系了安全带!|怎么回事儿)", o);
        Assert.Matches(@"Stats/Condition/Text: (7[6-9]|80)%", o);
    }

    [Fact]
    public void Restore_TheNextLevelStartsWithTheSavedFloors_ItemRestores_PerfectBusRefused()
    {
        // 70 s at 10 fps use fuel before boarding; the next level's start panel then shows fuel at
        // 80% and condition at 100%. The first restore fills the HUD fuel and switches the button
        // to its ad label, the second only toasts that nothing needs restoring.
        string o = Level("wait 70;" + Boarded + Finish + "click ctnGame;wait 2;" + Map + "show;click restore;click restore", ("FPS", "10"));
        Assert.Contains("StartPanel/carState/stats/油量/pct: 80%", o);
        Assert.Contains("StartPanel/carState/stats/车况/pct: 100%", o);
        // Both 100% lines must follow the same restore click, the HUD one before the start
        // panel's.
        Assert.Matches(@"> clicked restore\n(  .*\n)*  \+ \S+/HUD/Stats/Fuel/Text: 100%\n(  .*\n)*  \+ \S+/StartPanel/carState/stats/油量/pct: 100%", o);
        Assert.Contains("+ LevelCtr/PlayUI(Clone)/HUD/Toast/Text: 车辆状态已完全恢复", o);
        Assert.Contains("+ LevelCtr/PlayUI(Clone)/Pop_Up/StartPanel/carState/restore/ad: 看视频恢复", o);
        Assert.Contains("+ LevelCtr/PlayUI(Clone)/HUD/Toast/Text: 车辆状态完好，无需使用该物品", o);
    }

    [Fact]
    public void Restore_WithNoItemLeftByAd_NothingWhenTheAdFails()
    {
        // Worn stats sit below 100, and the test reads this save as one with no restore item left,
        // so restore goes to an ad.
        const string Worn = "porpsNum=2,2,1,2,2,0;tInfopercentage=40,50,60";
        string failed = Later(Play.NewSave(), Worn, Map + "click restore;wait 1", ("AD_FAIL", "1"));
        Assert.Contains("Toast/Text: 暂无广告", failed);
        Assert.DoesNotContain("pct: 100%", failed);
        string o = Later(Play.NewSave(), Worn, Map + "click restore;wait 1");
        Assert.Contains("[ABU] reward video played", o);
        Assert.Contains("+ LevelCtr/PlayUI(Clone)/Pop_Up/StartPanel/carState/stats/体力/pct: 100%", o);
    }

    [Fact]
    public void Settings_InTheMenuKept_InALevelAppliedToTheBus_SeatCameraSaved()
    {
        string save = Play.NewPlayer();
        // Sensitivity 22 set in the menu must show in the level's own panel; resetCarInfo there
        // brings it to 15 before linearHelper is slid to 0.5, and seat_1 is held for 0.5 s on the
        // camera tab.
        string o = Play.Run(save, "wait 2;click closeSign;click SettingPanel;click musicSwitch;click SoundSwitch;click setbtn_2;slide sensitivity 22;click reslast;click ExitSetPanel;" + Map
            + "click ctngame;click SettingPanel;click upCtr;click peopleSound;toggle setbtn_1;select quality 0;toggle setbtn_0;click setbtn_2;click resetCarInfo;slide linearHelper 0.5;"
            + "click reslast;click ExitSetPanel;click SettingPanel;click setbtn_3;click fpsCamSet;press seat_1;wait 0.5;release seat_1;click reslast;click ExitSetPanel;"
            + "click SettingPanel;click ExitSetPanel;click Pause;click ExitGame");
        Assert.Contains("+ Canvas/Settings/setPanel/carInfoView/sensitivity/value: 22", o);
        Assert.Contains("+ LevelCtr/PlayUI(Clone)/Settings/setPanel/carInfoView/sensitivity/value: 22", o);
        Assert.Contains("+ LevelCtr/PlayUI(Clone)/Settings/setPanel/carInfoView/sensitivity/value: 15", o);
        Assert.Contains("+ LevelCtr/PlayUI(Clone)/HUD/lightUI/Type1: 重力", o);
        // The handling values reach the bus only in a level.
        Assert.True(o.IndexOf("\nout\n") > o.IndexOf("> clicked ctngame"));
        string saved = File.ReadAllText(save);
        Assert.Contains("cmusic=0", saved);
        Assert.Contains("csound=0", saved);
        Assert.Contains("peopleSound=0", saved);
        Assert.Contains("Qualityvalue=0", saved);
        // Saved values are URL-escaped, %2C being a comma: 0.5 from linearHelper first and the
        // reset sensitivity 15 last.
        Assert.Contains("carCtrInfo=0.5%2C0.1%2C0.1%2C15", saved);
        // Holding seat_1 moves the saved first-person camera, so its middle coordinate is matched
        // as 0.1 followed by any digits.
        Assert.Matches(@"fpsCameraPos=0%2C0\.1\d*%2C0", saved);
    }

    [Fact]
    public void StarLevel_TheMapShowsTheDiamondsThatTheResultPays()
    {
        // SEED fixes the shuffle, so the map shown in one launch and the level played in another
        // agree on which entry is the star level.
        var seed = ("SEED", "10");
        string map = Later(Play.NewSave(), "", "click type1;wait 1;show", seed);
        // The first star entry in city1 gives its load_ name, used for both the coin line and the
        // click.
        var star = Regex.Match(map, @"\nCanvas/MapChoose/city1/lvInfos/(load_\d+)/star: 星级关卡").Groups[1].Value;
        Assert.Contains("Canvas/MapChoose/city1/lvInfos/" + star + "/info/coin: + 30", map);
        string o = Later(Play.NewSave(), "", "click type1;wait 1;click " + star + ";click startLevel;wait 2;" + Boarded + Finish, seed);
        Assert.Contains("星选奖励, 钻石+ 30", o);
    }

    [Fact]
    public void Xp_LevelsUpAt100_DoubleByAd()
    {
        string save = Play.NewSave();
        // lvxp=90 plus one level's XP passes 100: with 25 XP the bar shows 15/100 at level 2 and
        // the save holds lvxp=15, which is xp - 10.
        string o = Later(save, "lvxp=90", Map + Boarded + Finish + "click dmoneybtn;wait 2");
        int xp = Num(o, "Reward/Xp/Text: XP");
        Assert.Contains("XpBar/Lv: 等级 2", o);
        Assert.Contains("XpBar/Xp: 经验： " + (90 + xp - 100) + "/100", o);
        Assert.Contains("Canvas/MainUI/lv: Lv 2", o);
        // The double ad works here, so the result's coins are added twice to the starting 10000.
        Assert.Contains("Canvas/TopBar/money_btn/num: " + (10000 + 2 * Num(o, "ctnGame/Text: ")), o);
        Assert.Contains("lvxp=" + (xp - 10), File.ReadAllText(save));
    }
}
