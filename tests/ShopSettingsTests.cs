/*
 * Checks the shop, settings and boost tabs and the setting plane by clicking scene paths, while
 * purchases and ads are played out by Services objects whose flags the tests set, such as
 * Store.Paying and Ads.VideoReady. The path constants build on Tabs, so a row is reached by
 * appending its index, as ShopRow does. The diamond and boost tests compare GameDataUtils fields
 * with the labels that show them, and the sound and language tests use Restart to see that a
 * choice survives a new start, reading the saved language back from PlayerPrefs.
 */
using CommonWorkFlow;
using CommonWorkFlow.SoundManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopSettingsTests : GameTest
{
    const string ShopRows = Tabs + "Shop/Panel_Settings/Viewport/Content/UIShopOptionItem";
    const string NoAds = Tabs + "Settings/Panel_Settings/Viewport/Content/UISettingsOptionItem0/Button";
    const string BoostRows = Tabs + "Boost/Panel_Settings/Viewport/Content/UIBoostOptionItem";
    const string Gems = "UIMainFactory/UITop/TopPanle/GemCount/Panel_Count/Text_Count";
    const string Plane = "UI_SettingPlane/";

    /// <summary>
    /// The purchase tests call OnBtnClick on the row's component directly, which also reaches rows
    /// the shop keeps inactive.
    /// </summary>
    static UIShopOptionItem ShopRow(int i) => Host.FindPath(ShopRows + i).GetComponent<UIShopOptionItem>();

    [Fact]
    public void FreeGemRowGivesTwentyDiamondsByVideoWithTheGemAnimation()
    {
        PlayTutorial();
        float before = GameDataUtils._currentDiamond;
        // Row 1 is the free twenty-gem row; the asserts follow the click with no wait, so the
        // reward and the label change happen within the click.
        Run("click " + Tabs + "Shop/Button_Settings", "wait 1", "click " + ShopRows + "1/Button");
        Assert.Empty(Host.Exceptions);
        Assert.Equal(before + 20, GameDataUtils._currentDiamond);
        // before is a float, so its ToString form matches the whole-number label, e.g. 40 shows as
        // "40".
        Assert.Equal((before + 20).ToString(), Text(Gems));
        Assert.True(Host.FindPath("UIMainFactory/CoinAnimation/Gems").activeSelf);
        Assert.Contains("Ads video", Run("log"));
    }

    [Fact]
    public void PaidPurchasesDeliverNoAdsAndTheStarterPack()
    {
        PlayTutorial();
        // With Paying set, the store completes purchases; without it, as in the next test, each
        // one is logged as unpaid and nothing is given.
        Services.Store.Paying = true;
        Run("click " + Tabs + "Settings/Button_Settings", "wait 1", "click " + NoAds, "wait 1");
        Assert.True(GameDataUtils.removeAds);
        Assert.Equal("Gained", Text(NoAds + "/Text"));
        Assert.False(Interactable(NoAds));
        // The bare log read just before the two ShowADS calls makes the following read cover only
        // those calls, and neither may log an Ads entry once ads are removed.
        SDKSupervisorDemo._ins.UnlockForADS("3");
        Run("log");
        SDKSupervisorDemo._ins.ShowADS(ADType.Custom, 0, null);
        SDKSupervisorDemo._ins.ShowADS(ADType.Banner, 0, null);
        Assert.DoesNotContain("Ads", Run("log"));
        Assert.False(Services.Ads.BannerShowing);

        float before = GameDataUtils._currentDiamond;
        // The income is taken before the buy: 7200 s, two hours of CalculateIncomePerSecond, at 1
        // place, must appear in the UIGather panel that the starter pack opens.
        string income = GameDataUtils.getUnitOnePointString(GameController._instance.CalculateIncomePerSecond() * 7200, 1);
        ShopRow(2).OnBtnClick();
        Run("wait 1");
        Assert.Empty(Host.Exceptions);
        Assert.Equal(before + 100, GameDataUtils._currentDiamond);
        Assert.True(GameDataUtils.SpecitalBuy);
        // The first line of the screen dump is the panel stack, where UIGather must be listed.
        Assert.Contains("UIGather", Run("screen").Split('\n')[0]);
        Assert.Contains("= \"" + income + "\"", Run("screen"));
    }

    [Fact]
    public void UnpaidPurchasesChangeNothing()
    {
        PlayTutorial();
        float before = GameDataUtils._currentDiamond;
        Run("click " + Tabs + "Settings/Button_Settings", "wait 1", "click " + NoAds, "wait 1");
        // Row 1 is left out; the NoAds click plus these nine rows make the ten unpaid entries
        // counted below.
        foreach (int row in new[] { 0, 2, 3, 4, 5, 6, 7, 8, 9 })
            ShopRow(row).OnBtnClick();
        string log = Run("wait 1", "log");
        Assert.Empty(Host.Exceptions);
        // Splitting on the marker gives one more piece than there are matches, hence the minus 1.
        Assert.Equal(10, log.Split("-> unpaid").Length - 1);
        Assert.Equal(before, GameDataUtils._currentDiamond);
        Assert.False(GameDataUtils.removeAds || GameDataUtils.SpecitalBuy);
        // The NoAds button still shows its price instead of "Gained".
        Assert.Equal("$2.99", Text(NoAds + "/Text"));
        Assert.StartsWith("panels: UIMainFactory\n", Run("screen"));
    }

    [Fact]
    public void ShopShowsOnlyTheTwentyRowWhichWaitsForAVideo()
    {
        PlayTutorial();
        // Only the row whose _mlebel is "20" is active, and every other row is hidden.
        for (int i = 0; i < GameDataUtils._ShopOptionData.Count; i++)
            Assert.Equal(GameDataUtils._ShopOptionData[i]._mlebel == "20", Host.FindPath(ShopRows + i).activeSelf);
        Services.Ads.VideoReady = false;
        // With no video ready, dispatching ShopCustonScrollCtrl disables the row's button; once
        // VideoReady is set back, the button is enabled again within 2.1 s with no further
        // dispatch.
        CEventMonitor<CEventObj>.DisPatchEvent("ShopCustonScrollCtrl");
        Assert.False(Interactable(ShopRows + "1/Button"));
        Services.Ads.VideoReady = true;
        Run("wait 2.1");
        Assert.True(Interactable(ShopRows + "1/Button"));
    }

    [Fact]
    public void BoostBoughtWithDiamondsShowsInBuffSlotOne()
    {
        PlayTutorial();
        // Row 0 costs 300 diamonds, 1000 - 300 = 700, and puts an x4 buff with no time limit in
        // slot 1.
        GameDataUtils._currentDiamond = 1000;
        Run("wait 2.1", "click " + Tabs + "Boost/Button_Settings", "wait 1", "click " + BoostRows + "0/Button", "wait 1");
        Assert.Empty(Host.Exceptions);
        Assert.Equal(700, GameDataUtils._currentDiamond);
        Assert.Equal("700", Text(Gems));
        Assert.Equal(4, GameDataUtils._AllBuffsList[1].Multi);
        Assert.Equal("X4", Text("UIMainFactory/MultipleList/Buff1/MultipleText"));
        Assert.Equal("Infinite", Text("UIMainFactory/MultipleList/Buff1/Time"));
    }

    [Fact]
    public void BoostsAddUp()
    {
        PlayTutorial();
        // 1100 is row 1's 800 plus row 0's 300, which leaves 0; the multipliers add, 4 from row 0
        // and 8 from row 1 giving 12.
        GameDataUtils._currentDiamond = 1100;
        Run("wait 2.1", "click " + Tabs + "Boost/Button_Settings", "wait 1",
            "click " + BoostRows + "1/Button", "click " + BoostRows + "0/Button", "wait 1");
        Assert.Equal(0, GameDataUtils._currentDiamond);
        Assert.Equal(12, GameDataUtils._AllBuffsList[1].Multi);
    }

    [Fact]
    public void BoostNeedsTheDiamonds()
    {
        PlayTutorial();
        // 290 is 10 short of row 0's 300, so the click changes nothing and the button is disabled;
        // the free 20 gems from shop row 1 bring it to 310, which enables the button again.
        GameDataUtils._currentDiamond = 290;
        Run("wait 2.1", "click " + Tabs + "Boost/Button_Settings", "wait 1", "click " + BoostRows + "0/Button");
        Assert.Equal(290, GameDataUtils._currentDiamond);
        Assert.Equal(0, GameDataUtils._AllBuffsList[1].Multi);
        Assert.False(Interactable(BoostRows + "0/Button"));
        Run("click " + Tabs + "Shop/Button_Settings", "wait 1", "click " + ShopRows + "1/Button");
        Assert.True(Interactable(BoostRows + "0/Button"));
    }

    [Fact]
    public void SoundOffStaysOffAfterARestart()
    {
        PlayTutorial();
        // The click turns all sound off and shows the Icon_1 child; after Restart the sound is
        // still off and the Icon child stays hidden, so the off state was saved.
        Run("click UIMainFactory/UITop/TopPanle/Button_Setting", "wait 1", "click " + Plane + "Panel_Setting/Button_Sound");
        Assert.False(MSoundManager.isAllVolumeOn());
        Assert.True(Host.FindPath(Plane + "Panel_Setting/Button_Sound/Icon_1").activeSelf);
        Restart();
        Run("wait 1", "click UIMainFactory/UITop/TopPanle/Button_Setting", "wait 1");
        Assert.Empty(Host.Exceptions);
        Assert.False(MSoundManager.isAllVolumeOn());
        Assert.False(Host.FindPath(Plane + "Panel_Setting/Button_Sound/Icon").activeSelf);
    }

    [Fact]
    public void FrenchRelabelsTheHudAndListsAndIsOnWhenThePlaneReopens()
    {
        PlayTutorial();
        Run("click UIMainFactory/UITop/TopPanle/Button_Setting", "wait 1");
        Assert.True(Host.FindPath(Plane + "Panel_Language/SelectArea/Toggle_EN").GetComponent<Toggle>().isOn);
        // Picking FR and closing the plane relabels the tab titles, the Collect button and the
        // boost rows, and stores "FR" under mLanguage.
        Run("click " + Plane + "Panel_Setting/Button_Language", "click " + Plane + "Panel_Language/SelectArea/Toggle_FR", "wait 1", "click " + Plane + "Button_Close", "wait 1");
        Assert.Empty(Host.Exceptions);
        Assert.Equal("FR", PlayerPrefs.GetString("mLanguage"));
        Assert.Equal("Boutique", Text(Tabs + "Shop/Button_Settings/Text_Title"));
        Assert.Equal("Véhicules", Text(Vehicle + "/Button_Settings/Text_Title"));
        Assert.Equal("Récolter", Text(Collect + "/Text_Collet"));
        Assert.Equal("Boost de revenus permanent", Text(BoostRows + "0/Text_Second"));
        Assert.StartsWith("panels: UIMainFactory\n", Run("screen"));
        // After a new start the FR toggle is on, the EN toggle is off and the plane's own title is
        // in French.
        Restart();
        Run("wait 1", "click UIMainFactory/UITop/TopPanle/Button_Setting", "wait 1");
        Assert.True(Host.FindPath(Plane + "Panel_Language/SelectArea/Toggle_FR").GetComponent<Toggle>().isOn);
        Assert.False(Host.FindPath(Plane + "Panel_Language/SelectArea/Toggle_EN").GetComponent<Toggle>().isOn);
        Assert.Equal("Paramètres", Text(Plane + "Panel_Setting/Title"));
    }
}
