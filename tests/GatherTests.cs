// The gather panel, the offline gather and the save.
using System.Numerics;
using System.Text.Json.Nodes;
using CommonWorkFlow.SoundManager;
using UnityEngine;
using Xunit;

public class GatherTests : GameTest
{
    const string Panel = "UIGather/Panel_Gather";
    const string Double = Panel + "/Button_Double";
    const string Money = "UIMainFactory/UITop/TopPanle/Text_CurrentMoney";

    // quits (the game saves), moves the save's quit time `seconds` back, then starts again
    void RestartAfter(long seconds)
    {
        // Quitting makes the game write GameSave through PlayerPrefs; SetString saves the file at
        // once, so the edited quit time survives Host.Reset, which reloads preferences from disk.
        Host.Quit();
        JsonObject save = JsonNode.Parse(PlayerPrefs.GetString("GameSave")).AsObject();
        // Moving the quit time back by seconds makes the next start see that much time away.
        save["quitTime"] = (long)save["quitTime"] - seconds;
        PlayerPrefs.SetString("GameSave", save.ToJsonString());
        Host.Reset();
        GameHost.Start();
    }

    [Theory]
    [InlineData("Button_Gather", 1, "Ads interstitial")]
    [InlineData("Button_Double", 2, "Ads video")]
    public void GatherAddsTheCollectedMoney(string button, int times, string ad)
    {
        PlayTutorial();
        // Enough cash for the purchase on the next line.
        GameDataUtils._currentMoney = 100000;
        Map.BuyOrUpgrateItemBall(2); //the third vehicle lets interstitials in
        // Set after the purchase so the collected sum is a known amount; both values are read
        // again after the wait, since the running game keeps changing them.
        GameDataUtils._collectMoney = 5000;
        Run("wait 1");
        BigInteger money = GameDataUtils._currentMoney, sum = GameDataUtils._collectMoney;
        // Collect opens the gather panel; the log command runs before the button so that the log
        // read afterwards is checked for this click's ads.
        Run("click " + Collect, "wait 2", "log", "click " + Panel + "/" + button);
        Assert.Equal(money + sum * times, GameDataUtils._currentMoney);
        Assert.Equal(0, GameDataUtils._collectMoney);
        Assert.Equal("+$" + GameDataUtils.getUnitOnePointString(sum * times), Text("UIMainFactory/UITop/TopPanle/CollectTipsText"));
        Assert.True(Host.FindPath("UIMainFactory/CoinAnimation/Coins").activeSelf);
        string log = Run("wait 1", "log");
        Assert.Contains(ad, log);
        // Only the plain Gather button shows an interstitial; the doubling button shows a video
        // instead.
        Assert.Equal(times == 1, log.Contains("Ads interstitial"));
        Assert.Equal(GameDataUtils.getUnitOnePointString(GameDataUtils._currentMoney), Text(Money));
        // The first line of screen lists the open panels; UIGather must have closed.
        Assert.DoesNotContain("UIGather", Run("screen").Split('\n')[0]);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void NewPlayerGetsNoInterstitialBeforeTheThirdVehicle()
    {
        PlayTutorial();
        GameDataUtils._collectMoney = 5000;
        // The tutorial alone buys only the first vehicle, so no interstitial yet, though the click
        // is still logged.
        string log = Run("wait 1", "click " + Collect, "wait 2", "click " + Gather, "wait 1", "log");
        Assert.DoesNotContain("Ads interstitial", log);
        Assert.Contains("Gather_x1Click_Ads:1", log);
    }

    [Fact]
    public void OfflineGatherPaysTheIncomeOfTheTimeAway()
    {
        PlayTutorial();
        // Starts a timed buff at index 0 so the restart can show its duration shrinking by the
        // time away.
        Map.AddDefineBuff("4Multi");
        long buff = GameDataUtils._AllBuffsList[0].duration;
        RestartAfter(100);
        // The expected payout is a full second's income for every second the game counted as away.
        BigInteger sum = GameController._instance.CalculateIncomePerSecond() * GameDataUtils.timeD_value;
        // A 100 s shift, plus the seconds quitting and starting take, gives 100 to 102.
        Assert.InRange(GameDataUtils.timeD_value, 100, 102);
        Assert.Equal(buff - GameDataUtils.timeD_value - 4, GameDataUtils._AllBuffsList[0].duration); //less the time away and the host's 3.1 s start (ticks at 0, 1, 2 and 3 s)
        Assert.StartsWith("panels: UIMainFactory > UIGather", Run("wait 2", "screen"));
        Assert.Equal(GameDataUtils.GetUnitLanguageStr("UIGather_1"), Text(Panel + "/Text"));
        // Gathering must add the same sum to experience as to money.
        BigInteger money = GameDataUtils._currentMoney, exp = GameDataUtils._currentExp; //pieces add exp too
        Run("click " + Gather);
        Assert.Equal(money + sum, GameDataUtils._currentMoney);
        Assert.Equal(exp + sum, GameDataUtils._currentExp);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void QuitAndStartKeepTheGame()
    {
        PlayTutorial();
        GameDataUtils._currentMoney = 10000000;
        Map.BuyOrUpgrateItemBall(1);
        Map.BuyOrUpgrateItemParts(1);
        Map.AddDefineBuff("8Multi");
        // Sound and language are changed too, so the restart shows settings kept as well as
        // progress.
        MSoundManager.StopAllSound();
        GameController._instance.OpenUISetting();
        Run("click UI_SettingPlane/Panel_Setting/Button_Language", "click UI_SettingPlane/Panel_Language/SelectArea/Toggle_FR");
        BigInteger money = GameDataUtils._currentMoney;
        CurrentPartData part = GameDataUtils._currentPartDatas[1];
        // Quits, which saves, then starts again from the save.
        Restart();
        Assert.Equal(money, GameDataUtils._currentMoney);
        Assert.False(GameDataUtils._ballOptionData[1].isLock);
        Assert.Equal(part, GameDataUtils._currentPartDatas[1]);
        Assert.Equal(1, GameDataUtils._PartsOptionData[1]._mPromotionLevel);
        Assert.Equal(8, GameDataUtils._AllBuffsList[0].Multi);
        // A restored game is past the tutorial.
        Assert.False(GameDataUtils.IsinGuidance);
        Assert.False(MSoundManager.isAllVolumeOn());
        Run("wait 1");
        // The wait lets the interface redraw in the French chosen before the restart.
        Assert.Equal("Véhicules", Text(Vehicle + "/Button_Settings/Text_Title"));
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(false, true)]
    [InlineData(true, false)]
    public void PauseSavesUnlessForAPurchase(bool purchase, bool saved)
    {
        PlayTutorial();
        GameDataUtils.isShowStop = purchase;
        // Each test has its own save folder, so an empty GameSave means this pause wrote nothing.
        Host.Pause(true);
        Assert.Equal(saved, PlayerPrefs.GetString("GameSave") != "");
    }

    [Fact]
    public void VideoButtonWaitsForAVideo()
    {
        PlayTutorial();
        // With no video ready the doubling button is disabled and reads Loading...
        Services.Ads.VideoReady = false;
        GameDataUtils._collectMoney = 5000;
        Run("wait 1", "click " + Collect, "wait 1");
        Assert.False(Interactable(Double));
        Assert.Equal("Loading...", Text(Double + "/com/Text"));
        Services.Ads.VideoReady = true;
        // Half a second is enough for the button to notice the video and switch on.
        Run("wait 0.5");
        Assert.True(Interactable(Double));
        Assert.Equal("Gather X2", Text(Double + "/com/Text"));
    }

    //after X2 the sum shows doubled; Gather then pays x2, X5 pays x5 (each with as much exp)
    [Theory]
    [InlineData("Button_Gather", 2)]
    [InlineData("Button_Double", 5)]
    public void OfflineX2ThenX5(string button, int times)
    {
        PlayTutorial();
        // Three seconds away is enough to open the offline gather panel with a sum above zero.
        RestartAfter(3); //a few seconds away are enough
        BigInteger sum = GameController._instance.CalculateIncomePerSecond() * GameDataUtils.timeD_value;
        BigInteger money = GameDataUtils._currentMoney;
        Run("wait 2", "click " + Double, "wait 2");
        Assert.Equal(GameDataUtils.GetUnitLanguageStr("UIGather_2"), Text(Panel + "/Text"));
        // After the X2 video the panel's text changes and the same button now offers X5; money is
        // unchanged until a button pays.
        Assert.Equal("Gather X5", Text(Double + "/com/Text"));
        Assert.Equal(money, GameDataUtils._currentMoney);
        BigInteger exp = GameDataUtils._currentExp; //pieces add exp too
        Run("click " + Panel + "/" + button);
        Assert.Equal(money + sum * times, GameDataUtils._currentMoney);
        Assert.Equal(exp + sum * times, GameDataUtils._currentExp);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void FastCashPaysWithoutAds()
    {
        Start();
        BigInteger money = GameDataUtils._currentMoney;
        // Opens the panel for a fixed 7200 with no time away, showing only the fast button.
        GameController._instance.OpenUIGather(7200);
        Assert.Equal("7.2K", Text(Panel + "/Money"));
        Assert.False(Host.FindPath(Gather).activeSelf);
        Assert.Equal("Done!", Text(Panel + "/Button_GatherFastOnly/com/Text"));
        Run("log", "click " + Panel + "/Button_GatherFastOnly", "wait 1");
        // It pays the exact amount, and no ad is logged.
        Assert.Equal(money + 7200, GameDataUtils._currentMoney);
        Assert.DoesNotContain("Ads", Run("log"));
        Assert.Empty(Host.Exceptions);
    }

    //the number animation ends on the sum, after X2 on twice it
    [Theory]
    [InlineData(1500, false, "1.5K")]
    [InlineData(1500, true, "3.0K")]
    public void GatherNumberEndsOnTheSum(int sum, bool x2, string figure)
    {
        Start();
        GameController._instance.OpenUIGather(sum, false);
        // wait 0 stands in the click's place when there is no X2.
        Run("wait 2", x2 ? "click " + Double : "wait 0", "wait 2");
        Assert.Equal(figure, Text(Panel + "/Money"));
    }
}
