// The main menu played through the start and menu scenes, then the rules it rests on: sign-in
// days, lottery prizes, claim counts, unlock prices, level marks.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Menu waits out the launch and closes the sign-in panel, which the startup test shows opens
    /// first on a day not yet signed.
    /// </summary>
    const string Menu = "wait 2;click closeSign;";

    // A rich player (the company-name cheat in MainUICtr) who bought cars 1-3: Guangzhou is open.
    static string CarOwner() => Play.NewPlayer("CHEAT_CODE_PLACEHOLDER", "click closeSign;click carChoose;" + string.Concat(Enumerable.Repeat("click carDown;click unlockCarBtn;", 3)) + "click exitToMainUI");

    // A day passes: every date kept in the save moves back one day.
    static void NextDay(string save) => File.WriteAllLines(save, File.ReadAllLines(save).Select(l =>
    {
        // Each line is key=value with a URL-escaped value; a line with no '=' gives -1 here, so
        // the whole line is taken as the value.
        int i = l.IndexOf('=');
        string v = Uri.UnescapeDataString(l[(i + 1)..]);
        // Only values holding ':' are tried as dates, so plain numbers stay; ToString and TryParse
        // both use the current culture, so a moved date parses again and the sign-in loop can move
        // it day after day.
        return v.Contains(':') && DateTime.TryParse(v, out var d) ? l[..(i + 1)] + Uri.EscapeDataString(d.AddDays(-1).ToString()) : l;
    }));

    // The lines of the last `show` that start with the path.
    static string[] Shown(string output, string path) => output.Split('\n').Where(l => l.StartsWith(path)).ToArray();

    [Fact]
    public void Launch_ConsentAsksPermissions_LaterLaunchSkipsIt_DeclineQuits()
    {
        string save = Play.NewSave();
        // show before Agree reads the consent screen itself.
        string first = Play.Run(save, "show;click Agree;wait 2");
        Assert.Contains("Canvas/YSZC/text", first);
        Assert.Contains("Canvas/The_lv: 当前版本1.0.0", first);
        Assert.Contains("[Android] currentActivity.Login()", first);
        Assert.Contains("permission android.permission.WRITE_EXTERNAL_STORAGE granted", first);
        Assert.Contains("+ Canvas/CreateCmpPlane/form/title: 创建你的客运公司", first);
        // The save keeps the consent, so a second launch on it goes straight to the loading view.
        string later = Play.Run(save, "show;wait 2");
        Assert.DoesNotContain("YSZC", later);
        Assert.Contains("Canvas/LoadingView/text: 加载中...", later);
        Assert.Contains("Application.Quit", Play.Run(Play.NewSave(), "click Decline"));
        // A device that granted the permissions before asks nothing, and the consent is kept too.
        string granted = Play.NewSave();
        Play.Run(granted, "click Agree;wait 2", ("PERMISSION_GRANTED", "1"));
        Assert.DoesNotContain("YSZC", Play.Run(granted, "show;wait 2", ("PERMISSION_GRANTED", "1")));
    }

    [Fact]
    public void CompanyCreation_RefusesShortNames_KeepsNamesAndIcons()
    {
        // The first CreateCMP runs with both names empty; after typing, the one-character company
        // name is still refused. cicon1 and cicon2 each open the icon panel, and the full name
        // then creates the company.
        string o = Play.Run(Play.NewSave(), "click Agree;wait 2;click CreateCMP;type cmpNameInput 顺;type playerNameInput 老王;release cmpNameInput;click CreateCMP;"
            + "click cicon1;click Icon_3;click changIcon;click cicon2;type cmpNameInput 顺风客运;click CreateCMP;show");
        Assert.Contains("+ Canvas/CreateCmpPlane/form/playerHint: 名字过短!", o);
        Assert.Contains("+ Canvas/CreateCmpPlane/form/cmpHint: 名字过短!", o);
        Assert.Contains("+ Canvas/IconPanel/title: 选择公司头像", o);
        Assert.Contains("+ Canvas/IconPanel/title: 选择玩家头像", o);
        Assert.Contains("Canvas/MainUI/playerName: 老王", o);
        Assert.Contains("PrefabsClone/Bus_0/Logo/cmpName: 顺风客运", o);
        Assert.Contains("Canvas/CreateCmpPlane/welcome/text: 公司创建成功!", o);
    }

    [Fact]
    public void StartupPopups_SignInElseGiftElseLottery()
    {
        string save = Play.NewPlayer();
        // The first launch signs in; on the second the day is signed, so the gift shows and is
        // claimed; on the third neither is left and the lottery opens with 5 spins.
        Play.Run(save, "wait 2;click signIn");
        Assert.Contains("Canvas/Gift/text", Play.Run(save, "wait 2;show;click edGet;wait 1"));
        string third = Play.Run(save, "wait 2;show");
        Assert.DoesNotContain("Canvas/Gift", third);
        Assert.DoesNotContain("Canvas/Sign", third);
        Assert.Contains("Canvas/Lottery/timesLabel/times: 5", third);
    }

    [Fact]
    public void SignIn_SevenDaysOfRewards_ThenStartsOver()
    {
        string save = Play.NewPlayer();
        // Eight runs for a seven-day cycle: the eighth reward repeats the first.
        string[] rewards = { "金币+ 2000", "金币+ 3000", "钻石+ 10", "金币+ 5000", "钻石+ 10", "金币+ 10000", "钻石+ 30", "金币+ 2000" };
        for (int d = 0; d < rewards.Length; d++)
        {
            // The second signIn finds no button, one sign-in a day; the highlighted day is d % 7 +
            // 1, so the eighth run (d = 7) lights day1 again.
            string o = Play.Run(save, "wait 2;click signIn;click signIn;show");
            // The day that the first opening of a launch offers is the one highlighted.
            Assert.Equal(new[] { "Canvas/Sign/days/day" + (d % 7 + 1) + "/today: 今日" }, Shown(o, "Canvas/Sign/days/").Where(l => l.Contains("/today")));
            Assert.Contains("Canvas/Toast/msg: " + rewards[d], o);
            Assert.Contains("? no active Button named signIn", o);
            Assert.Matches(@"Canvas/Sign/countdown: \d\d:\d\d:\d\d 后更新", o);
            // Moving every stored date back one day makes the next launch a new day.
            NextDay(save);
        }
    }

    [Fact]
    public void SignIn_DoubledByAd_OrToastWhenTheAdFails()
    {
        string save = Play.NewPlayer();
        // The buttons that the failed ad hid come back when the panel opens again.
        string failed = Play.Run(save, "wait 2;click doubleSign;wait 1;click closeSign;click sign;click doubleSign", ("AD_FAIL", "1"));
        Assert.Contains("+ Canvas/Toast/msg: 暂无广告", failed);
        Assert.DoesNotContain("? no active Button named doubleSign", failed);
        // The failed ad claimed nothing, so day 1's 2000 doubles to 4000 and the coins reach 10000
        // + 4000 = 14000.
        string o = Play.Run(save, "wait 2;click doubleSign;wait 1");
        Assert.Contains("+ Canvas/Toast/msg: 金币+ 4000", o);
        Assert.Contains("+ Canvas/TopBar/money_btn/num: 14000", o);
    }

    [Fact]
    public void Lottery_FreeSpinThenAdSpins_UntilNoneLeft()
    {
        // The free spin takes the count from 5 to 4 and its button is then off; four ad spins of 4
        // s use the rest, and the fifth ad click finds its button off.
        string o = Play.Run(Play.NewPlayer(), Menu + "click lottery;click freeSpin;wait 3.5;click freeSpin;" + string.Concat(Enumerable.Repeat("click adSpin;wait 4;", 4)) + "click adSpin");
        Assert.Contains("+ Canvas/Lottery/timesLabel/times: 4", o);
        Assert.Contains("? freeSpin is not interactable", o);
        Assert.Contains("+ Canvas/Lottery/timesLabel: 次数用尽，明日再来吧", o);
        Assert.Contains("额外获得礼包:钻石+20", o);
        Assert.Contains("? adSpin is not interactable", o);
        // The regex needs a space before the number, so the extra gift toast, written without one,
        // isn't taken as a prize; every other toast must be one of the six.
        var prizes = Regex.Matches(o, @"Toast/msg: (\S+ \d+)").Select(m => m.Groups[1].Value).ToList();
        Assert.NotEmpty(prizes);
        Assert.All(prizes, p => Assert.Contains(p, new[] { "金币+ 1000", "金币+ 2000", "金币+ 3000", "钻石+ 10", "钻石+ 20", "钻石+ 30" }));
    }

    [Fact]
    public void DailyGift_ByAd_OncePerDay()
    {
        // The gift's 30 diamonds take the starting 100 to 130, and a second claim the same day is
        // refused.
        string o = Play.Run(Play.NewPlayer(), Menu + "click jl;click edGet;wait 1;click closeGift;click jl;click edGet");
        Assert.Contains("+ Canvas/Toast/msg: 获得: 金币+  5000  钻石+  30", o);
        Assert.Contains("+ Canvas/TopBar/diamond_btn/num: 130", o);
        Assert.Contains("? edGet is not interactable", o);
    }

    [Fact]
    public void CoinsPanel_FreeClaimOnce_AdClaimsUntilTheCountRunsOut_NewDayRestores()
    {
        string save = Play.NewPlayer();
        // The free claim takes the coin count from X5 to X4 and turns its button off; the ad
        // claims run it down to X0, leaving the fifth ad click with no button.
        string o = Play.Run(save, Menu + "click money_btn;click getcoin;click getcoin;" + string.Concat(Enumerable.Repeat("click getadcoin;wait 0.5;", 5))
            + "click closeCoins;click diamond_btn;click getdiamond;click getaddiamond;wait 0.5");
        Assert.Contains("+ Canvas/GetCoins/Coins/coinsView/counts: 今日剩余领取次数：X4", o);
        Assert.Contains("? getcoin is not interactable", o);
        Assert.Contains("+ Canvas/GetCoins/Coins/coinsView/counts: 今日剩余领取次数：X0", o);
        Assert.Contains("? getadcoin is not interactable", o);
        Assert.Contains("+ Canvas/TopBar/money_btn/num: 55000", o);
        Assert.Contains("+ Canvas/GetCoins/Coins/diamondsView/counts: 今日剩余领取次数：X3", o);
        Assert.Contains("+ Canvas/TopBar/diamond_btn/num: 130", o);
        // A new day brings the coin count back to X5.
        NextDay(save);
        Assert.Contains("Canvas/GetCoins/Coins/coinsView/counts: 今日剩余领取次数：X5", Play.Run(save, Menu + "click money_btn;show"));
    }

    [Fact]
    public void CarChoice_TooPoorOpensTheWallet_BuysWithCoinsOrDiamonds_ExitKeepsAnOwnedCar()
    {
        // Car 1 costs 20000; after the ad claim the purchase leaves exactly 0, so the coins before
        // it were 20000. Car 2's 200 diamonds are too many and open the diamonds view, and car 3
        // at 50000 is left unbought.
        string o = Play.Run(Play.NewPlayer(), Menu + "click carChoose;click carDown;click unlockCarBtn;click getadcoin;wait 0.5;click closeCoins;click unlockCarBtn;"
            + "click carDown;click unlockCarBtn;click closeCoins;click carDown;click exitToMainUI;show");
        Assert.Contains("+ Canvas/CarChoose/unlockCarBtn/coin/price: 20000", o);
        Assert.Contains("+ Canvas/GetCoins/Coins/coinsView/counts", o);
        Assert.Contains("+ Canvas/TopBar/money_btn/num: 0", o);
        Assert.Contains("+ Canvas/CarChoose/unlockCarBtn/diamond/price: 200", o);
        Assert.Contains("+ Canvas/GetCoins/Coins/diamondsView/counts", o);
        Assert.Contains("+ Canvas/CarChoose/unlockCarBtn/coin/price: 50000", o);
        // Leaving while car 3 is shown keeps the bought car 1 as the bus, and no Bus_3 line is
        // shown.
        Assert.Contains("PrefabsClone/Bus_1/plateFront: 粤A·M3215", Shown(o, "PrefabsClone/Bus_1/plate"));
        Assert.Empty(Shown(o, "PrefabsClone/Bus_3"));
    }

    [Fact]
    public void Paint_PreviewBuyWithCoinsOrAd_KeptOnLeaving()
    {
        string save = Play.NewPlayer();
        // Color_2 unlocks by ad and Color_3 for 2000, leaving 8000; Skin_1 at 10000 is then too
        // dear, so the wallet opens and an ad claim pays for it; Skin_3 at 12000 is only looked
        // at.
        string o = Play.Run(save, Menu + "click carChange;click colorpanel;click Color_2;click unlockBtn;wait 0.5;click Color_3;click unlockBtn;"
            + "click tuanPanel;click Skin_1;click unlockBtn;click getadcoin;wait 0.5;click closeCoins;click unlockBtn;click Skin_3;click exitToMainUI");
        Assert.Contains("+ Canvas/PaintIn3D/unlockBtn/ad: 看视频解锁", o);
        // Cutting the output at the Color_3 click ties the reward video to the Color_2 unlock.
        Assert.Contains("[ABU] reward video played", o.Substring(0, o.IndexOf("clicked Color_3")));
        Assert.Contains("+ Canvas/PaintIn3D/unlockBtn/coin/price: 2000", o);
        Assert.Contains("+ Canvas/PaintIn3D/unlockBtn/coin/price: 10000", o);
        Assert.Contains("+ Canvas/GetCoins/Coins/coinsView/counts", o);
        Assert.Contains("+ Canvas/TopBar/money_btn/num: 8000", o);
        Assert.Contains("+ Canvas/PaintIn3D/unlockBtn/coin/price: 12000", o);
        // A later launch keeps the unlocks and Skin_1 in use, while Color_4 stays locked.
        string later = Play.Run(save, Menu + "click carChange;click tuanPanel;show;click colorpanel;show");
        Assert.Contains("Canvas/PaintIn3D/skins/scroll/viewport/list/Skin_1/on: 使用中", later);
        Assert.DoesNotContain("Skin_1/lock", later);
        Assert.DoesNotContain("Color_2/lock", later);
        Assert.DoesNotContain("Color_3/lock", later);
        Assert.Contains("Color_4/lock", later);
    }

    [Fact]
    public void Map_GuangzhouOpensWithFourCars_EachCityHasFourStarAndFourCarLimitedLevels_ResetByAd()
    {
        // Three cars bought plus the first car make four, the count the test name gives for
        // Guangzhou.
        string save = CarOwner();
        // toggle 2 and toggle 3 switch to the other cities, each followed by a show.
        string o = Play.Run(save, Menu + "click type1;wait 1;show;toggle 2;show;toggle 3;show");
        Assert.Matches(@"mapTime: 00:29:5\d 后更新关卡", o);
        Assert.DoesNotContain("city2/lockMask", o);
        Assert.Contains("Canvas/MapChoose/city3/lockMask: 拥有7辆车解锁", o);
        foreach (var city in new[] { "Canvas/MapChoose/city1/", "Canvas/MapChoose/city2/", "Canvas/MapChoose/city3/" })
        {
            // Shown keeps unprefixed show lines, not the '+ ' and '- ' change lines, and takes
            // them from every show in the output.
            Assert.Equal(4, Shown(o, city).Count(l => l.EndsWith("/star: 星级关卡")));
            Assert.Equal(4, Shown(o, city).Count(l => l.Contains("/limit: 车型限制: ")));
        }
        // resetTime reshuffles the levels; the map is shown after it and again after reopening, so
        // the output is cut at the last type1 click to keep the two apart.
        string reset = Play.Run(save, Menu + "click type1;wait 1;click resetTime;wait 2;show;click type1;wait 1;show");
        // The reshuffle clears the car limits that it doesn't set: still four in the city.
        int reopened = reset.LastIndexOf("clicked type1");
        Assert.Equal(4, Shown(reset.Substring(reopened), "Canvas/MapChoose/city1/").Count(l => l.Contains("/limit: 车型限制: ")));
        reset = reset.Substring(0, reopened);
        // Only the part after resetTime is searched, and level names must appear anew there.
        Assert.Matches(@"\+ Canvas/MapChoose/city1/lvInfos/load_\d+/info/name: 港城\d+路", reset.Substring(reset.IndexOf("clicked resetTime")));
        // After the reshuffle each entry shows its own level's marks: 港城N路 has (N - 1) % 3 + 1
        // stars, and only a star level a reward icon.
        foreach (var entry in Shown(reset, "Canvas/MapChoose/city1/lvInfos/").GroupBy(l => l.Split('/')[4]))
        {
            // Grouping by Split('/')[4] takes the entry, load_7 in
            // Canvas/MapChoose/city1/lvInfos/load_7/info/name; for 港城5路 the formula gives 4 % 3 +
            // 1 = 2 stars.
            int n = int.Parse(Regex.Match(string.Join("\n", entry), @"/info/name: 港城(\d+)路").Groups[1].Value);
            Assert.Equal((n - 1) % 3 + 1, entry.Count(l => l.EndsWith("/on: ★")));
            // A star entry shows exactly one reward icon, any other entry none.
            Assert.Equal(entry.Any(l => l.EndsWith("/star: 星级关卡")) ? 1 : 0, entry.Count(l => l.Contains("/coin/x2: ") || l.Contains("/coin/diamond: ")));
        }
    }

    [Fact]
    public void StartLevel_Plain_CarLimited_Star()
    {
        string save = CarOwner();
        string map = Menu + "click type1;wait 1;toggle 2;";
        // Rows group Guangzhou's entries by their load_ name, as in the map test.
        var rows = Shown(Play.Run(save, map + "show"), "Canvas/MapChoose/city2/guangzhoulvInfos/").GroupBy(l => l.Split('/')[4]).ToList();
        // Pick takes the first entry with those three marks; First throws if the shuffle dealt
        // none.
        string Pick(bool star, bool limit, bool locked) => rows.First(g => g.Any(l => l.EndsWith("/star: 星级关卡")) == star && g.Any(l => l.Contains("/limit: ")) == limit && g.Any(l => l.Contains("/lock: ")) == locked).Key;

        // A car-limited entry still locked only sends the player to the shop.
        Assert.Contains("+ Canvas/Toast/msg: 请前往商城解锁当前关卡限制车型~", Play.Run(save, map + "click " + Pick(false, true, true)));
        // With one car the city's lock mask lies over its levels.
        Assert.Contains("? load_1 is under an overlay", Play.Run(Play.NewPlayer(), map + "click load_1"));
        // An open car-limited entry starts loading and logs its own start event.
        string limited = Play.Run(save, map + "click " + Pick(false, true, false) + ";wait 0.5");
        Assert.Contains("+ Canvas/LoadView/text: 加载中...", limited);
        Assert.Contains("[Umeng] event sj_start_XianDing_lv", limited);
        string plain = Play.Run(save, map + "click " + Pick(false, false, false) + ";wait 0.5");
        Assert.Matches(@"\[Umeng\] event sj_start_lv\d+", plain);

        // The star entry opens the star panel, shown before startLevel is pressed.
        string star = map + "click " + Pick(true, false, false) + ";show;click startLevel;wait 0.5";
        string withTicket = Play.Run(save, star);
        Assert.Contains("Canvas/StarLevel/ticket: 使用星选券", withTicket);
        Assert.Contains("[Umeng] event sj_start_star_lv", withTicket);
        // With AD_FAIL the panel offers no ticket, the start meets a failed ad, and no star-start
        // event is logged.
        string noTicket = Play.Run(save, star, ("AD_FAIL", "1"));
        Assert.Contains("Canvas/StarLevel/title: 星级关卡: 奖励翻倍", noTicket);
        Assert.DoesNotContain("StarLevel/ticket", noTicket);
        Assert.Contains("+ Canvas/Toast/msg: 暂无广告", noTicket);
        Assert.DoesNotContain("sj_start_star_lv", noTicket);
    }

    [Fact]
    public void RedeemCode_Offline_SaysNetworkError()
    {
        // With no network, redeeming only toasts an error.
        string o = Play.Run(Play.NewPlayer(), Menu + "click cdk;type cdkInput ABC123;click CDkbtn");
        Assert.Contains("+ Canvas/Cdk/title: 输入兑换码", o);
        Assert.Contains("+ Canvas/Toast/msg: 网络错误无法兑换", o);
    }

    [Fact]
    public void PropShop_BuysWithDiamonds_TooPoorOpensTheDiamondPanel()
    {
        // porp_2 costs 10 of the 100 diamonds; five porp_5 clicks bring them to 10 and, once too
        // few are left, open the diamonds view.
        string o = Play.Run(Play.NewPlayer(), Menu + "click shop;click porp_2;" + string.Concat(Enumerable.Repeat("click porp_5;", 5)));
        Assert.Contains("+ Canvas/Shop/props/prop2/info/count: 3", o);
        Assert.Contains("+ Canvas/TopBar/diamond_btn/num: 90", o);
        Assert.Contains("+ Canvas/Shop/props/prop5/info/count: 5", o);
        Assert.Contains("+ Canvas/TopBar/diamond_btn/num: 10", o);
        Assert.Contains("+ Canvas/GetCoins/Coins/diamondsView/counts", o);
    }

    [Fact]
    public void Plates_ColourCircle_AssetLevelMenuLeavesOneBus()
    {
        // The drag by 400, -50 logs the picked colour position just before the click; LoadMainMenu
        // then loads the asset level behind a progress label.
        string o = Play.Run(Play.NewPlayer(), Menu + "click carChange;click colorpanel;drag colorCircle 400 -50;click colorCircle;click exitToMainUI;"
            + "click LoadMainMenu;wait 1;" + Play.Map + "show;click Quit");
        Assert.Matches(@"取色位置 \(255.0, 0.0\)\n> clicked colorCircle", o);
        Assert.Contains("+ RCC_AIO/progress/label: 加载中", o);
        Assert.Contains("- RCC_AIO/progress/label", o);
        Assert.Contains("PrefabsClone/Bus_0/plateFront: 粤A·D1024", o);
        Assert.Matches(@"PrefabsClone/Bus_0/busNo: \d{5}", o);
        Assert.Contains("LevelCtr/Bus_0/plateFront: 粤A·D1024", Shown(o, "LevelCtr/Bus_0/plate"));
        // After the level loads, the show has no PrefabsClone line: only the level's Bus_0 is
        // left.
        Assert.Empty(Shown(o, "PrefabsClone/"));
        Assert.Contains("Application.Quit", o);
    }
}
