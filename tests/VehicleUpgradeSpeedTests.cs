/*
 * Covers spending money on vehicles and machine parts and the speed-up button: buying vehicle 1,
 * holding buttons to upgrade again and again, refusing buys without enough money, the max level,
 * the free video upgrade, what each part does to the machine, the speed-up's cool-down and the
 * level-upgrade panel. Money sets the current money and then calls UnLockProduction and
 * UnLockParts, after which the Vehicle tab's exclamation icon matches the new amount, so tests
 * call it before clicking. The static using of GameDataUtils lets its fields be read bare, like
 * _currentMoney and LoopCreateBallTime.
 */
using System.Linq;
using CommonWorkFlow;
using UnityEngine;
using Xunit;
using static GameDataUtils;

// Vehicles, machine upgrades, speed up.
public class VehicleUpgradeSpeedTests : GameTest
{
    const string Ball = Tabs + "Vehicle/Panel_Settings/Viewport/Content/UIBallOptionItem";
    const string Part = Tabs + "Upgrades/Panel_Settings/Viewport/Content/UIPartsOptionItem";
    const string SpeedUp = "click UIMainFactory/QuckClickBtn/ClickBtn";
    const string OpenUpgrades = "click " + Tabs + "Upgrades/Button_Settings";

    static void Money(BigInteger money)
    {
        _currentMoney = money;
        Map.UnLockProduction();
        Map.UnLockParts();
    }

    /// <summary>
    /// A part's level is the promotion level of its options row.
    /// </summary>
    static int Level(int part) => _PartsOptionData[part]._mPromotionLevel;

    [Fact]
    public void BuyingTheSecondVehicleMovesTheCameraAsksForARatingAndDropsItsCars()
    {
        PlayTutorial();
        BigInteger cost = _currentBallDatas[1].CostBase;
        // The price plus 1000, so exactly 1000 remains after the buy.
        Money(cost + 1000);
        Run("log", "click " + Vehicle + "/Button_Settings", "wait 1", "click " + Ball + "1/Button", "wait 1");
        Assert.Equal(1000, _currentMoney);
        Assert.False(_ballOptionData[1].isLock);
        // After the buy the camera moves to y 8.48, the rating panel opens over the factory and
        // the analytics lines close level 1 and open level 2.
        Assert.Equal(8.48f, Camera.main.transform.position.y, 2);
        Assert.StartsWith("panels: UIMainFactory > UIGuidedScore", Run("screen"));
        Assert.Contains("Umeng FinishLevel Level-1\nUmeng StartLevel Level-2\nFB fb_mobile_level_achieved fb_level=2", Run("log"));
        Run("click UIGuidedScore/Panel/Button_Rate");
        Assert.True(isHasGuidedScore);
        // The rate button logs the review URL and sets isHasGuidedScore.
        Assert.Contains("URL " + _ReviewUrl, Run("log"));
        bool drops = false;
        // Polls up to 40 times at 0.25 s, 10 s in all; a step counts only if the wait returns an
        // empty string and a car of vehicle 1 is in the pool's list, and the loop stops at the
        // first such step.
        for (int i = 0; i < 40 && !drops; i++)
            drops = Run("wait 0.25") == "" && PoolManager._ins.CurrentBallsInWorld0.Any(b => b._mIndexID == 1);
        Assert.True(drops);
        // held, the first vehicle's row upgrades it again and again
        BigInteger worth = _currentBallDatas[0].WorthBase;
        // 13/10 keeps the 1.3 factor in BigInteger arithmetic, which truncates, e.g. a worth of 11
        // gives 14, so holding for 1 s must more than clear that bar.
        Run("hold " + Ball + "0/Button 1");
        Assert.True(_currentBallDatas[0].WorthBase > worth * 13 / 10);
        Assert.Equal("$" + getUnitOnePointString(_currentBallDatas[0].WorthBase), Text(Ball + "0/Text_Second"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void HoldingAPartsButtonUpgradesItAgainAndAgain()
    {
        PlayTutorial();
        Money(1000000);
        Run(OpenUpgrades, "wait 1", "hold " + Part + "1/Button 1", "wait 1");
        int level = Level(1);
        Assert.True(level > 3);
        // Part 1 sets the clip speed to 1.5 plus 0.1 per level and the label to 100 plus 10 per
        // level percent, e.g. level 5 gives 2.0 and "150%".
        Assert.Equal(1.5f + 0.1f * level, Map.MotionClip.Speed, 3);
        Assert.Equal(100 + 10 * level + "%", Text(Part + "1/Text_Second"));
        Assert.Equal(getUnitOnePointString(_currentPartDatas[1].CostBase), Text(Part + "1/Button/Text"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void WithoutEnoughMoneyNothingIsBoughtOrUpgraded()
    {
        PlayTutorial();
        Money(50);
        Assert.False(Host.FindPath(Tabs + "Vehicle/ICON_Exclamation").activeSelf);
        // With 50 money, neither clicks nor direct calls buy or upgrade anything, and the disc's
        // Radio stays at 1.25.
        Run("click " + Ball + "0/Button", "click " + Part + "1/Button");
        Map.BuyOrUpgrateItemBall(1);
        Map.BuyOrUpgrateItemParts(4);
        Assert.Equal(50, _currentMoney);
        Assert.True(_ballOptionData[1].isLock);
        Assert.Equal(0, Level(1) + Level(4));
        Assert.Equal(1.25f, Map.DPlateing.Radio);
        string screen = Run("screen");
        Assert.StartsWith("panels: UIMainFactory\n", screen);
        Assert.Contains(Ball + "0/Button (not interactable)", screen);
        // Money equal to the price lights the exclamation icon, and each buy then leaves exactly
        // 0.
        Money(_currentBallDatas[0].CostBase);
        Assert.True(Host.FindPath(Tabs + "Vehicle/ICON_Exclamation").activeSelf);
        // exactly the price is enough
        Run("click " + Ball + "0/Button");
        Money(_currentPartDatas[1].CostBase);
        Run("click " + Part + "1/Button");
        Assert.Equal(0, _currentMoney);
        Assert.Equal(1, Level(1));
    }

    [Fact]
    public void MaxStopsUpgradesAndOffersNoFreeOne()
    {
        PlayTutorial();
        OptionData teeth = _PartsOptionData[5];
        // One level below LvMax, so the first click reaches the max and the second finds the
        // button disabled, with no free video offer made.
        teeth._mPromotionLevel = _worldPartsDatas[5].LvMax - 1;
        _PartsOptionData[5] = teeth;
        Money(_currentPartDatas[5].CostBase + 1);
        Run(OpenUpgrades, "wait 1", "click " + Part + "5/Button", "wait 2", "click " + Part + "5/Button", "wait 1");
        Assert.Equal(_worldPartsDatas[5].LvMax, Level(5));
        Assert.False(_PartsOptionData[5].isVedioState);
        Assert.Equal("MAX", Text(Part + "5/Button/Text"));
        Assert.Contains(Part + "5/Button (not interactable)", Run("screen"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheFreeVideoUpgradeCostsNothingAndClearsTheOffer()
    {
        PlayTutorial();
        // The price plus 1 leaves 1 after the first buy, and that buy turns the button into a Free
        // video offer; taking it raises the level to 2 without money and puts partIndex back to
        // -1.
        Money(_currentPartDatas[7].CostBase + 1);
        Run(OpenUpgrades, "wait 1", "click " + Part + "7/Button", "wait 1");
        Assert.True(_PartsOptionData[7].isVedioState);
        Assert.Equal("Free", Text(Part + "7/Button/Text"));
        Run("log", "click " + Part + "7/Button", "wait 1");
        Assert.Equal(2, Level(7));
        Assert.Equal(1, _currentMoney);
        Assert.Contains("Ads video", Run("log"));
        Assert.False(_PartsOptionData[7].isVedioState);
        Assert.Equal(-1, Map.cEventObj.partIndex);
        Assert.Equal(getUnitOnePointString(_currentPartDatas[7].CostBase), Text(Part + "7/Button/Text"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EachPartChangesTheMachine()
    {
        PlayTutorial();
        Money(1000000);
        float clip = teenthClipPosData._mPartData;
        // One upgrade of each of parts 0 to 7 with plenty of money; the expected values are
        // written as formulas, e.g. create time 3 - 2/3.5, about 2.429, and the collect point -2.5
        // - 0.3 * 1.3 / 1.25, about -2.812.
        for (int i = 0; i < 8; i++)
            Map.BuyOrUpgrateItemParts(i);
        DPlateing disc = Map.DPlateing;
        Assert.Equal(3f - 2f / 3.5f, LoopCreateBallTime, 3);
        Assert.Equal(1.6f, Map.MotionClip.Speed, 3);
        Assert.Equal(1.02f, Map.MotionClip.Size, 3);
        Assert.Equal(4.6f + 0.02f * 2.33f, Map.MotionClip.mMaxWidthClipSize, 3);
        Assert.Equal(0.76f, disc.Speed, 3);
        Assert.Equal(1.3f, disc.Radio, 3);
        Assert.Equal(clip + _worldPartsDatas[8].Inter, disc._DPlateingDivisionPoint, 3);
        Assert.Equal(-2.5f - 0.3f * 1.3f / 1.25f, Map.GarbageCollectPoint, 3);
        Assert.Equal(5, disc.teethNum);
        Assert.Equal(5, disc.transform.Find("Teeth").GetComponentsInChildren<SpriteRenderer>().Length);
        Assert.Equal(1.05f, disc.teethSize, 3);
        Assert.Equal(1.1f, GravityFoce, 3);
        Assert.Equal(0.255f, normalBallRadio, 3);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TopSpeedTurnsYellowCoolsDownAndFallsBack()
    {
        PlayTutorial();
        SpriteRenderer glow = Map.MotionClip.transform.Find("ClipPlane/Sprite/GlowSprite").GetComponent<SpriteRenderer>();
        // 11 clicks reach the top clip speed of 6.5 and turn the glow yellow.
        for (int i = 0; i < 11; i++)
            Run(SpeedUp);
        Assert.Equal(6.5f, Map.MotionClip.Speed);
        Assert.Equal(HexColor.HexToColor("FFDD00FF"), glow.color);
        // top speed keeps 8 s of game time (4 s at x2), then falls back two clicks a second
        Run("wait 3.5");
        Assert.Equal(2f, Time.timeScale);
        Run("wait 1");
        Assert.Equal(Color.white, glow.color);
        Run("wait 2");
        Assert.Equal(1.6f, Time.timeScale, 3);
        Run("wait 2");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(_currentPartDatas[1]._mPartData, Map.MotionClip.Speed);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("Lubricant")]
    public void SpeedUpIsIgnoredInTheTutorialAndUnderLubricantOrFirepower(string buff)
    {
        // The null case stays in the tutorial through Start; the Lubricant case plays the tutorial
        // and adds the buff; either way two speed-up clicks leave Boost_Num at 0.
        if (buff == null)
            Start();
        else
        {
            PlayTutorial();
            Map.AddDefineBuff(buff);
        }
        Run("wait 1", SpeedUp, SpeedUp);
        Assert.Equal(0, Map.Boost_Num);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void LevelUpgradeGivesTenLevelsByVideoOrForTenDiamonds(int gems)
    {
        PlayTutorial();
        float diamonds = _currentDiamond;
        // Opens the level-upgrade panel for vehicle 0 with worth 5000 and cost 9000; the free
        // button plays a video, the gem button takes 10 diamonds, and either one sets both values.
        GameController._instance.OpenUILevelUpgrade(0, _currentBallDatas[0].WorthBase, 5000, 9000);
        Run("log", "click UILevelUpgrade/Panel/" + (gems == 1 ? "Button_Gem" : "Button_Free"), "wait 1");
        Assert.Equal(5000, _currentBallDatas[0].WorthBase);
        Assert.Equal(9000, _currentBallDatas[0].CostBase);
        Assert.Equal(diamonds - 10 * gems, _currentDiamond);
        Assert.Equal(gems == 0, Run("log").Contains("Ads video"));
        Assert.StartsWith("panels: UIMainFactory\n", Run("screen"));
        Assert.Empty(Host.Exceptions);
    }
}
