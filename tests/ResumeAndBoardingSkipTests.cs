// Resuming the last run and the boarding skip.
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class ResumeAndBoardingSkipTests
{
    /// <summary>
    /// Script fragment used after Play.Map: it starts the run, moves to StopBay and clicks
    /// Dashboard_2 twice, 13 s apart.
    /// </summary>
    const string Boarded = "click ctngame;goto StopBay;wait 1;click Dashboard_2;wait 13;click Dashboard_2;";

    [Fact]
    public void SaveAndExit_NextLaunchResumesTheSameRowPlaceAndState_OrGivesItUp()
    {
        string save = Play.NewPlayer();
        string first = Play.Run(save, "wait 2;click closeSign;" + Play.Map + Boarded + "goto TollGate;wait 1;click Pause;click SaveAndExit;wait 2");
        Assert.Contains("+ Canvas/LastScene/box/text: 继续上次的运营?", first);
        // Copy the save before the resume run changes it, so the give-up run below starts from the
        // same saved state.
        string copy = Play.NewSave();
        File.Copy(save, copy);
        string resumed = Play.Run(save, "wait 3;show;click loadPlastScene;wait 3;click ctngame;goto EndBay;wait 2;click Dashboard_2;wait 3;show");
        Assert.Contains("Canvas/LastScene/box/text: 继续上次的运营?", resumed);
        // The toll hint shows that the resumed run is back at the toll gate where it was saved.
        Assert.Contains("Pop_Up/Hint/Text: 高速费用  金币-20", resumed);
        Assert.Contains("Result/Panel/Title/Text: 任务完成", resumed);
        // The same level row: the result's distance is the one the map showed for the saved scene.
        string scene = Regex.Match(File.ReadAllText(save), @"SceneIndex=(\d+)").Groups[1].Value;
        string entry = Regex.Match(first, @"(load_\d+)/info/name: 港城" + scene + "路").Groups[1].Value;
        string km = Regex.Match(first, entry + @"/info/distance: 全程 (\d+) 公里").Groups[1].Value;
        Assert.Contains("Result/Panel/Rows/Row0/Value: " + km + "KM", resumed);
        string gaveUp = Play.Run(copy, "wait 3;click giveUPlastScene");
        // A "- " line marks the prompt's removal after giving up.
        Assert.Contains("- Canvas/LastScene/box/text", gaveUp);
    }

    [Fact]
    public void SkipAnimation_BoardingPassengersWalkFaster()
    {
        string o = Play.Run(Play.NewPlayer(), "wait 2;click closeSign;" + Play.Map + "click ctngame;goto StopBay;wait 1;click Dashboard_2;wait 1.5;click skipAni;wait 1");
        // Between the skip click and the end of the following one-second wait, the
        // WaitPeople/People0 element must be removed, meaning the passenger finishes boarding
        // within that second.
        Assert.Matches(@"> clicked skipAni\n(  .*\n)*> waited 1 s\n(  .*\n)*  - \S+/WaitPeople/People0", o);
    }
}
