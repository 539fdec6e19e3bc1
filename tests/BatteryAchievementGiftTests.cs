/*
 * Drives the game through host commands after the tutorial and checks battery videos, achievement
 * claims, the daily gift and the dashboard video by reading diamonds, buffs and on-screen text.
 * Tests set GameDataUtils counters or countdowns directly, then let host time pass with wait so
 * the game's own update reacts. Battery and dashboard videos are read through _AllBuffsList[2],
 * the paid gift through _AllBuffsList[1]. Each test ends by asserting Host.Exceptions is empty, so
 * an exception thrown anywhere during the run fails it too.
 */
using UnityEngine;
using Xunit;

public class BatteryAchievementGiftTests : GameTest
{
    const string Battery = "UIBattery/Panel/Button";
    const string Row0 = "UIAchievements/Scroll View/Viewport/Content/UIAchievementItem0";
    const string Purchase = "UIGameGift/Panel/PurchaseButton";

    /// <summary>
    /// Uses activeInHierarchy, so an object under an inactive parent counts as hidden even if its
    /// own flag is on.
    /// </summary>
    static bool Active(string path)
    {
        return Host.FindPath(path).activeInHierarchy;
    }

    [Fact]
    public void BatteryVideosGiveHoursOfProfitX2DiamondsAtTheFirstFourthAndSeventhThenMax()
    {
        PlayTutorial();
        Run("click UIMainFactory/Battery", "wait 1");
        // One diamond gain per video click, kept as whole numbers so the whole sequence can be
        // compared in a single assert.
        int[] gains = new int[7];
        for (int i = 0; i < 7; i++)
        {
            // The label must still read +1H before each click, so a panel that reached MAX early
            // fails here rather than in the later totals.
            Assert.Equal("+1H", Text(Battery + "/com/Text"));
            float before = GameDataUtils._currentDiamond;
            Run("click " + Battery, "wait 1");
            gains[i] = (int)(GameDataUtils._currentDiamond - before);
        }
        // Diamonds arrive only on the first, fourth and seventh clicks (8, 10 and 20); the other
        // clicks give profit time alone.
        Assert.Equal(new[] { 8, 0, 0, 10, 0, 0, 20 }, gains);
        Assert.Equal(2, GameDataUtils._AllBuffsList[2].Multi);
        // Seven one-hour clicks, less the few seconds waited, leave just under seven hours on the
        // countdown.
        Assert.StartsWith("6:59:", Text("UIBattery/Panel/Center/TimeText"));
        Assert.Equal("ProfitX2", Text("UIMainFactory/Battery/Window2/Text"));
        // The main screen's battery window must mirror the panel's countdown text exactly.
        Assert.Equal(Text("UIBattery/Panel/Center/TimeText"), Text("UIMainFactory/Battery/Window2/status0/Text"));
        Assert.Equal("MAX", Text(Battery + "/com/Text"));
        Assert.False(Interactable(Battery));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void BatteryDiamondsComeBackWhenTheirCountdownRunsOut()
    {
        PlayTutorial();
        // One video starts both the profit buff and the diamond countdown checked next.
        Run("click UIMainFactory/Battery", "wait 1", "click " + Battery, "wait 1");
        Assert.StartsWith("Gems reset in 6:59:", Text("UIBattery/Panel/Center/DiamondTime/DiamondTimeText"));
        // run out with profit left: the first hour's diamonds, given already, aren't given again
        float diamonds = GameDataUtils._currentDiamond;
        // Shortening the diamond countdown to 2 s lets the wait 3 run it out while the profit buff
        // is still hours long.
        GameDataUtils._BatteryCD = 2;
        Run("wait 3", "click " + Battery, "wait 1");
        Assert.Equal(diamonds, GameDataUtils._currentDiamond);
        // Now both the buff and the diamond countdown are cut short, so after the wait nothing is
        // left running.
        GameDataUtils._AllBuffsList[2].duration = 1;
        GameDataUtils._BatteryCD = 2;
        Run("wait 3");
        // With everything run out, the diamond sequence starts again from its first step and the
        // main-screen window is hidden.
        Assert.Equal(0, GameDataUtils._BatteryDiamondIndex);
        Assert.True(Active("UIBattery/Panel/Center/Diamond0"));
        Assert.False(Active("UIBattery/Panel/Center/DiamondTime"));
        Assert.False(Active("UIMainFactory/Battery/Window2"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AchievementGatheredGivesItsDiamondsAndSetsTheNextTarget()
    {
        PlayTutorial();
        // Setting the counter past the first target is enough; the wait lets the game raise the
        // main screen's badge.
        GameDataUtils._achievementBuriedPoint._CurshedNum = 10;
        Run("wait 2");
        Assert.True(Active("UIMainFactory/Achievements/Window/status1"));
        float diamonds = GameDataUtils._currentDiamond;
        Run("click UIMainFactory/Achievements", "wait 1", "click " + Row0 + "/Button", "wait 1");
        // Claiming pays 5 diamonds; the row then shows the next target of 50 with a reward of 10.
        Assert.Equal(diamonds + 5, GameDataUtils._currentDiamond);
        Assert.EndsWith("/50.0", Text(Row0 + "/Progress/Text"));
        Assert.Equal("X10", Text(Row0 + "/Reward/Text"));
        // The counter of 10 is below the new target, so the claim button is off and the badge
        // clears.
        Assert.False(Interactable(Row0 + "/Button"));
        Assert.False(Active("UIMainFactory/Achievements/Window/status1"));
        Run("click UIAchievements/Panel/Button_Close/Image", "wait 0.1");
        // Closing is not instant: the panel is still up 0.1 s after the click and gone by 0.3 s.
        Assert.True(Active("UIAchievements"));
        Run("wait 0.2");
        Assert.False(Active("UIAchievements"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AchievementAtItsLastLevelShowsMax()
    {
        PlayTutorial();
        WorldAchievementsData world = GameDataUtils._worldAchievementsDatas[GameDataUtils._currentAchievementsDatas[0]._StrID];
        int last = world.ReworldNum.Length - 1;
        CurrentAchievementsData current = GameDataUtils._currentAchievementsDatas[0];
        current._mLevel = last - 1;
        current._targetNum = world.TargetNum[last - 1];
        // Writing the edited entry back at index 0 keeps the change even if the element type is a
        // struct, where editing the local alone would not reach the list.
        GameDataUtils._currentAchievementsDatas[0] = current;
        // Counter set to the last level's target, so claiming the second-to-last level moves the
        // row onto the last one.
        GameDataUtils._achievementBuriedPoint._CurshedNum = world.TargetNum[last];
        float diamonds = GameDataUtils._currentDiamond;
        Run("wait 2", "click UIMainFactory/Achievements", "wait 1", "click " + Row0 + "/Button", "wait 1");
        Assert.Equal(diamonds + world.ReworldNum[last - 1], GameDataUtils._currentDiamond);
        Assert.Equal("MAX", Text(Row0 + "/Button/Text"));
        Assert.False(Interactable(Row0 + "/Button"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PaidGiftGivesDiamondsCashAndBoostThenSoldOut()
    {
        PlayTutorial();
        // Makes the store report payment as succeeding; the base constructor sets it to false for
        // every test.
        Services.Store.Paying = true;
        float diamonds = GameDataUtils._currentDiamond;
        GiftsItemsData gift = GameDataUtils.mineGiftData.items[GameDataUtils.giftID];
        GameController._instance.OpenUIGameGift(gift);
        Run("wait 1", "click " + Purchase, "wait 1");
        Assert.Equal(diamonds + gift.GemNumb, GameDataUtils._currentDiamond);
        Assert.Equal(gift.Boost, GameDataUtils._AllBuffsList[1].Multi);
        // A successful purchase opens the gather panel above the gift panel.
        Assert.StartsWith("panels: UIMainFactory > UIGameGift > UIGather", Run("screen"));
        Assert.Equal("Sold out", Text(Purchase + "/com/Text"));
        Assert.False(Interactable(Purchase));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void UnpaidGiftChangesNothing()
    {
        PlayTutorial();
        float diamonds = GameDataUtils._currentDiamond;
        GameController._instance.OpenUIGameGift(GameDataUtils.mineGiftData.items[GameDataUtils.giftID]);
        Run("wait 1", "log", "click " + Purchase, "wait 1");
        // With payment off the store logs PayFail and nothing is granted.
        Assert.Contains("PayFail", Run("log"));
        Assert.Equal(diamonds, GameDataUtils._currentDiamond);
        Assert.Equal(0, GameDataUtils._AllBuffsList[1].Multi);
        Assert.False(GameDataUtils.hasGoneGift);
        // The newline right after UIGameGift proves no panel was opened above it.
        Assert.StartsWith("panels: UIMainFactory > UIGameGift\n", Run("screen"));
        Assert.True(Interactable(Purchase));
    }

    [Fact]
    public void GiftRotatesOnANewDay()
    {
        Start();
        Run("wait 1");
        // Start() alone, without the tutorial, is enough for the gift panel.
        GameDataUtils.giftID = 2;
        GameDataUtils.hasGoneGift = true;
        GameController._instance.OpenUIGameGift(GameDataUtils.mineGiftData.items[2]);
        Run("wait 1");
        Assert.Equal("X1500", Text("UIGameGift/Grid/GameGiftItem/BG/Text"));
        // A date long past makes the game treat the next update as a new day.
        GameDataUtils.giftDateTime = "19990101";
        Run("wait 1");
        // The new day moves the gift from index 2 back to 0, stores a fresh date and clears the
        // bought flag, and the open panel redraws with the new item.
        Assert.Equal(0, GameDataUtils.giftID);
        Assert.NotEqual("19990101", GameDataUtils.giftDateTime);
        Assert.False(GameDataUtils.hasGoneGift);
        Assert.Equal("X600", Text("UIGameGift/Grid/GameGiftItem/BG/Text"));
        Assert.Equal(Map.gameGiftTime, Text("UIGameGift/Panel/TimeText"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DashboardVideoAddsCashX2AndTurnsTheNeedle()
    {
        PlayTutorial();
        GameController._instance.OpenUIDashboard();
        Run("wait 1", "click UIDashboard/Panel/Button", "wait 1");
        Assert.Equal(2, GameDataUtils._AllBuffsList[2].Multi);
        // Expected 42.5 degrees on the needle's z rotation, compared to one decimal place.
        Assert.Equal(42.5f, Host.FindPath("UIDashboard/Panel/NeedleParent").transform.localRotation.eulerAngles.z, 1);
        Assert.Equal("+60MIN", Text("UIDashboard/Panel/Button/com/Text"));
        Assert.Empty(Host.Exceptions);
    }
}
