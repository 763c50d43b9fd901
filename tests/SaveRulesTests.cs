/*
 * Checks GameTempDate's day-based rules in process. PlayerPrefs is written to a new save file for
 * each test, so stored days and claim counts never carry over between tests.
 */
using System;
using UnityEngine;
using Xunit;

// The rules of the game's own saved data, in-process on a save file of their own.
public class SaveRulesTests
{
    public SaveRulesTests()
    {
        Environment.SetEnvironmentVariable("PREFS_FILE", Play.NewSave());
    }

    [Fact]
    public void ADayHasTurnedOnlyWhenTheStoredDayIsMissingOrEarlier()
    {
        // A key that was never stored counts as a new day.
        Assert.True(GameTempDate.CheckTodyIsOneDay("everydayGift"));
        PlayerPrefs.SetString("everydayGift", DateTime.Now.AddDays(-1).ToString());
        Assert.True(GameTempDate.CheckTodyIsOneDay("everydayGift"));
        PlayerPrefs.SetString("everydayGift", DateTime.Now.ToString());
        Assert.False(GameTempDate.CheckTodyIsOneDay("everydayGift"));
    }

    [Fact]
    public void ClaimsLeftAreKeptPerTypeAndRestoredOnANewDay()
    {
        int full = GameTempDate.GetVideoGetRewardCounts(0);
        GameTempDate.SetVideoGetRewardCounts(0, full - 1);
        Assert.Equal(full - 1, GameTempDate.GetVideoGetRewardCounts(0));
        Assert.Equal(full, GameTempDate.GetVideoGetRewardCounts(1));
        // Setting type 0's stored day to yesterday brings its count back to full.
        PlayerPrefs.SetString("videoDay0", DateTime.Now.AddDays(-1).ToString());
        Assert.Equal(full, GameTempDate.GetVideoGetRewardCounts(0));
    }
}
