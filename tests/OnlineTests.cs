// Remote settings online: the launch reads them from stubs/web's server and the menu builds on them.
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

public class OnlineTests
{
    /// <summary>
    /// Extra setting handed to Play.Run; every online run adds it, while the offline run in the
    /// first test and the server-down test leave it out.
    /// </summary>
    static readonly (string, string) Online = ("ONLINE", "1");

    [Fact]
    public void Launch_BuildsTheMapFromTheServedCounts()
    {
        string o = Play.Run(Play.NewPlayer(), "wait 2;click closeSign;click type1;wait 1;show", Online);
        Assert.Contains("Canvas/MapChoose/city1/lvInfos/load_10/info/name", o);
        // The online map stops before load_11, but the offline run below reaches load_16, so the
        // level rows must come from the served counts and not from local defaults.
        Assert.DoesNotContain("Canvas/MapChoose/city1/lvInfos/load_11/", o);
        Assert.DoesNotContain("发现新版本", o);
        string offline = Play.Run(Play.NewPlayer(), "wait 2;click closeSign;click type1;wait 1;show");
        Assert.Contains("Canvas/MapChoose/city1/lvInfos/load_16/info/name", offline);
    }

    [Fact]
    public void Launch_ShowsTheUpdatePanelWhenTheServedVersionDiffers()
    {
        string config = Path.GetTempFileName();
        // The temporary copy differs from the shipped config.json only in its version string, so
        // any update panel can only come from that version.
        File.WriteAllText(config, File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "config.json")).Replace("\"1.0.0\"", "\"1.1.0\""));
        string o = Play.Run(Play.NewPlayer(), "wait 2;show", Online, ("CONFIG_FILE", config));
        Assert.Contains("Canvas/UpdateGmPanel/text: 发现新版本,请前往更新", o);
    }

    [Fact]
    public void RedeemCode_PaysOnce_RefusesWrongAndUsedCodes()
    {
        // The same input box is reused: a wrong code, then a valid one, then a second click on the
        // still-filled valid code to check that it is refused as already used.
        string o = Play.Run(Play.NewPlayer(), "wait 2;click closeSign;click cdk;type cdkInput WRONG;click CDkbtn;"
            + "type cdkInput BUS2026;click CDkbtn;wait 1;click CDkbtn", Online);
        Assert.Contains("+ Canvas/Toast/msg: 兑换码错误", o);
        Assert.Contains("+ Canvas/Toast/msg: 兑换成功! 金币: 3000  钻石: 100", o);
        // The top bar shows 13000 coins after the single 3000 payment.
        Assert.Contains("+ Canvas/TopBar/money_btn/num: 13000", o);
        Assert.Contains("+ Canvas/Toast/msg: 已领取", o);
    }

    [Fact]
    public void SettingsServerDown_MenuRunsAsOffline_RedeemSaysNetworkError()
    {
        // Port 0 gets a free port from the OS, and stopping the listener at once leaves that
        // loopback endpoint with nothing listening, so every request to CONFIG_HOST is refused.
        var closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        closed.Stop();
        string o = Play.Run(Play.NewPlayer(), "wait 2;click closeSign;click cdk;type cdkInput BUS2026;click CDkbtn;wait 1;click CDkbtn;wait 1",
            ("CONFIG_HOST", "http://" + closed.LocalEndpoint));
        // The refused connection must be handled inside the game; no exception text may reach the
        // output.
        Assert.DoesNotContain("Exception", o);
        Assert.Contains("+ Canvas/Toast/msg: 网络错误无法兑换", o);
        Assert.DoesNotContain("兑换码错误", o);
    }
}
