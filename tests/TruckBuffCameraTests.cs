/*
 * Plays out the timed features once the tutorial is done: the truck's five loads and its awards,
 * the random SP buff and its undoing, the gift car and its x4 or x8 buff, and dragging the camera
 * within its bounds. Timers are cut short either by lowering a buff's duration, as Arrive does, or
 * by long Run waits. The tests read GameDataUtils._AllBuffsList, where slot 4 holds the truck's
 * load level and timer, slot 3 the SP buff and slot 0 the gift car's buff, together with Map flags
 * and label texts.
 */
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TruckBuffCameraTests : GameTest
{
    const string Truck = "UIMainFactory/TruckButton/Window/Text";
    const string Load = "click UITruckPanel/Panel/Button_Load";
    const string SpIcon = "UIMainFactory/RandomEventSP";

    // the truck's 8-hour trip, cut short
    static void Arrive()
    {
        // Lowering the duration to 2 and advancing 3 s lets the truck's timer run out at once.
        GameDataUtils._AllBuffsList[4].duration = 2;
        Host.Advance(3f);
    }

    [Fact]
    public void TruckTakesFiveLoadsArrivesAndAllFiveAwardsAreClaimed()
    {
        PlayTutorial();
        float diamonds = GameDataUtils._currentDiamond;
        int carLevel = GameDataUtils._ballOptionData[0]._mPromotionLevel;
        // After two loads the button reads 2/5 and the truck window shows a green timer just under
        // 8 hours, 7:59:5x.
        Run("click UIMainFactory/TruckButton", "wait 1", Load, "wait 0.1", Load, "wait 2");
        Assert.Equal("2/5", Text("UITruckPanel/Panel/Button_Load/Text"));
        Assert.StartsWith("<color=#06F338>7:59:5", Text(Truck));
        Assert.EndsWith("GreenCar_2", Host.FindPath("UIMainFactory/TruckButton/Window/status0").GetComponent<Image>().sprite.name);
        // Four more clicks make six in all, but the level stops at 5 and the load button is
        // disabled.
        for (int i = 0; i < 4; i++) Run(Load, "wait 0.1");
        Assert.Equal(5, GameDataUtils._AllBuffsList[4].mlevel);
        Assert.Equal("5/5", Text("UITruckPanel/Panel/Button_Load/Text"));
        Assert.False(Interactable("UITruckPanel/Panel/Button_Load"));

        Arrive();
        Assert.True(Map.isGainTruck);
        Assert.Equal("ARRIVED", Text("UITruckPanel/Panel/TimeText"));
        Assert.Equal("<color=#06F338>ARRIVED</color>", Text(Truck));
        Run("click UITruckPanel/Panel/Button_Claim", "click UITruckPanel/Panel/Button_Close", "wait 2");
        // Claiming gives 85 diamonds and 3 promotion levels to vehicle 0, resets the truck's level
        // and flag, and starts an x4 buff with just under 2 hours left.
        Assert.Equal(diamonds + 85, GameDataUtils._currentDiamond);
        Assert.Equal(carLevel + 3, GameDataUtils._ballOptionData[0]._mPromotionLevel);
        Assert.Equal(0, GameDataUtils._AllBuffsList[4].mlevel);
        Assert.False(Map.isGainTruck);
        Assert.Equal("<color=#FEB102>TRUCK</color>", Text(Truck));
        Assert.Equal("X4", Text("UIMainFactory/MultipleList/Buff3/MultipleText"));
        Assert.StartsWith("1:59:5", Text("UIMainFactory/MultipleList/Buff3/Time"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void SpBuffAppliedAndRecovered()
    {
        PlayTutorial();
        // With Firepower the only weight, the random pick has one outcome, and randomFreetime 2
        // plus a 60 s wait lets the SP icon appear.
        GameDataUtils._randomContentSP.AllWeight = new System.Collections.Generic.Dictionary<string, float> { { "Firepower", 1f } };
        GameDataUtils.randomFreetime = 2;
        Run("wait 60");
        Assert.True(Host.FindPath(SpIcon).activeSelf);
        Run("log", "click " + SpIcon, "wait 1");
        // The bare log read before the click leaves the video entry for ServiceLog.Take to find.
        Assert.Contains("Ads video", Services.ServiceLog.Take());
        Assert.Equal("Firepower", Text("UIRandomEventSP/Panel/Title"));

        Run("click UIRandomEventSP/Panel/Button", "wait 2");
        Assert.Equal("Firepower", GameDataUtils._AllBuffsList[3].StrID);
        // While Firepower runs, the time scale is 2 and the disc speed 0.1, and the Buff2 row
        // shows whole seconds, between 20 and 29 left.
        Assert.Equal(2f, Time.timeScale);
        Assert.Equal(0.1f, Map.DPlateing.Speed);
        int left = int.Parse(Text("UIMainFactory/MultipleList/Buff2/Time"));
        Assert.InRange(left, 20, 29);

        // After 35 s more the buff has ended, the time scale is 1, and the create time and disc
        // speed are back to part data 0 and 3.
        Run("wait 35");
        Assert.Equal(0, GameDataUtils._AllBuffsList[3].duration);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(GameDataUtils._currentPartDatas[0]._mPartData, GameDataUtils.LoopCreateBallTime);
        Assert.Equal(GameDataUtils._currentPartDatas[3]._mPartData, Map.DPlateing.Speed);
        Assert.False(Host.FindPath("UIMainFactory/MultipleList/Buff2").activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void SpWeightsPickEveryKind()
    {
        PlayTutorial();
        Run("log");
        // 200 dispatches of AppearSpBUff; each pick logs RandomBuffN_Appear, and all four kinds
        // must turn up.
        for (int i = 0; i < 200; i++) CEventMonitor<CEventObj>.DisPatchEvent("AppearSpBUff");
        string log = Run("log");
        for (int kind = 1; kind <= 4; kind++) Assert.Contains("RandomBuff" + kind + "_Appear", log);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void GiftCarTappedGivesX4OrX8()
    {
        PlayTutorial();
        // 22 s in, the gift car is out; tapping it hides it and fills buff slot 0.
        Run("wait 22", "tap BigProjectSpecific", "wait 1");
        string multi = Text("UIMainFactory/MultipleList/Buff0/MultipleText");
        Assert.Contains(multi, new[] { "X4", "X8" });
        // The labels read h:m:s, so x4 has just under 2 minutes left, 0:1:5x, and x8 just under 1
        // minute, 0:0:5x.
        Assert.StartsWith(multi == "X4" ? "0:1:5" : "0:0:5", Text("UIMainFactory/MultipleList/Buff0/Time"));
        Assert.False(Host.FindPath("MapRoot/WorldBallList/BigProjectSpecific").activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void GiftCarNotTappedLeavesAndComesAgain()
    {
        PlayTutorial();
        GameObject car = Host.FindPath("MapRoot/WorldBallList/BigProjectSpecific");
        // The gift car is shown at 22 s, gone by 35 s with buff slot 0 still at 0, and back by 126
        // s.
        Run("wait 22");
        Assert.True(car.activeSelf);
        Run("wait 13");
        Assert.False(car.activeSelf);
        Assert.Equal(0, GameDataUtils._AllBuffsList[0].Multi);
        Run("wait 91");
        Assert.True(car.activeSelf);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DragMovesTheCameraAndATapBreaksACar()
    {
        PlayTutorial();
        float y = Camera.main.transform.position.y;
        // A drag of -200 on the drop image raises the camera by more than one unit.
        Run("drag UIMainFactory/DropImage -200");
        Assert.True(Camera.main.transform.position.y > y + 1f);

        long taps = GameDataUtils._achievementBuriedPoint._TapAndBreak;
        // Tapping a car adds one to the _TapAndBreak count.
        Run("tap BigProject(Clone)");
        Assert.Equal(taps + 1, GameDataUtils._achievementBuriedPoint._TapAndBreak);
        Assert.Empty(Host.Exceptions);
    }

    // at the bottom (content 13665) the camera goes no lower; at the top (0) no higher
    [Theory]
    [InlineData(13665f, 200f)]
    [InlineData(0f, -200f)]
    public void DragStopsAtTheBounds(float content, float dy)
    {
        PlayTutorial();
        // SetPos puts the content at one end, 13665 at the bottom and 0 at the top, so a drag
        // further that way must leave the camera's y equal to 3 places.
        Map.DropCtrl.SetPos(content);
        float y = Camera.main.transform.position.y;
        Run("drag UIMainFactory/DropImage " + dy);
        Assert.Equal(y, Camera.main.transform.position.y, 3);
        Assert.Empty(Host.Exceptions);
    }
}
