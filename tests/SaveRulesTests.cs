using System;
using UnityEngine;
using Xunit;

// The rules of the game's own saved data, in-process on a save file of their own.
public class SaveRulesTests
{
    public SaveRulesTests()
    {
        Environment.SetEnvironmentVariable("PREFS_FILE", Play.NewSave());
        PlayerPrefs.Reload();
    }

    [Fact]
    public void ADayHasTurnedOnlyWhenTheStoredDayIsMissingOrEarlier()
    {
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
        PlayerPrefs.SetString("videoDay0", DateTime.Now.AddDays(-1).ToString());
        Assert.Equal(full, GameTempDate.GetVideoGetRewardCounts(0));
    }

    [Fact]
    public void SaveThenLoadKeepsEveryValue()
    {
        GameTempDate.money = 1234; GameTempDate.diamond = 56; GameTempDate.lv = 3; GameTempDate.lvxp = 40;
        GameTempDate.porpsNum = new[] { 1, 2, 3, 4, 5, 6 };
        GameTempDate.carUnlockNum[2] = 1; GameTempDate.carIndex = 2;
        GameTempDate.skinOrcolor[2] = 1; GameTempDate.colorCSNum[2] = 4; GameTempDate.skinCSNum[2] = 5;
        GameTempDate.SkinsNum_cs[2][5] = 1; GameTempDate.SColorNum_cs[2][4] = 1;
        GameTempDate.carCtrInfo = new[] { 0.2f, 0.3f, 0.4f, 20f };
        GameTempDate.tInfopercentage = new[] { 50, 60, 70 };
        GameTempDate.Qualityvalue = 0; GameTempDate.playCtrtype = 1;
        GameTempDate.cmusic = false; GameTempDate.csound = false; GameTempDate.peopleSound = false;
        GameTempDate.fpsCameraPos = new Vector3(1, 2, 3);
        GameTempDate.lotteryTime = 2;
        GameTempDate.SaveAllDate();

        GameTempDate.money = 0; GameTempDate.diamond = 0; GameTempDate.lv = 0; GameTempDate.lvxp = 0;
        GameTempDate.porpsNum = new int[6]; GameTempDate.carUnlockNum[2] = 0; GameTempDate.carIndex = 0;
        GameTempDate.skinOrcolor[2] = 0; GameTempDate.colorCSNum[2] = 0; GameTempDate.skinCSNum[2] = 0;
        GameTempDate.SkinsNum_cs[2][5] = 0; GameTempDate.SColorNum_cs[2][4] = 0;
        GameTempDate.carCtrInfo = new float[4]; GameTempDate.tInfopercentage = new int[3];
        GameTempDate.Qualityvalue = 2; GameTempDate.playCtrtype = 0;
        GameTempDate.cmusic = GameTempDate.csound = GameTempDate.peopleSound = true;
        GameTempDate.fpsCameraPos = Vector3.zero; GameTempDate.lotteryTime = 5;
        PlayerPrefs.Reload();
        GameTempDate.InitAllDate();

        Assert.Equal((1234, 56, 3, 40), (GameTempDate.money, GameTempDate.diamond, GameTempDate.lv, GameTempDate.lvxp));
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, GameTempDate.porpsNum);
        Assert.Equal((1, 2), (GameTempDate.carUnlockNum[2], GameTempDate.carIndex));
        Assert.Equal((1, 4, 5), (GameTempDate.skinOrcolor[2], GameTempDate.colorCSNum[2], GameTempDate.skinCSNum[2]));
        Assert.Equal((1, 1), (GameTempDate.SkinsNum_cs[2][5], GameTempDate.SColorNum_cs[2][4]));
        Assert.Equal(new[] { 0.2f, 0.3f, 0.4f, 20f }, GameTempDate.carCtrInfo);
        Assert.Equal(new[] { 50, 60, 70 }, GameTempDate.tInfopercentage);
        Assert.Equal((0, 1), (GameTempDate.Qualityvalue, GameTempDate.playCtrtype));
        Assert.False(GameTempDate.cmusic || GameTempDate.csound || GameTempDate.peopleSound);
        Assert.Equal(new Vector3(1, 2, 3), GameTempDate.fpsCameraPos);
        Assert.Equal(2, GameTempDate.lotteryTime);
    }
}
