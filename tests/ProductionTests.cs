/*
 * Drives a running game through the GameTest helpers and checks the factory's production loop: the
 * opening tutorial, money piling into collect money, the jam alarm, which vehicles drop cars, the
 * crusher's teeth and how conveyor pieces are paid. Each test starts with Start or PlayTutorial,
 * moves time with Run("wait ..."), reads the panel stack and labels with Run("screen"), then
 * asserts on GameDataUtils fields, Map and scene objects found by path. Cars and UntilDrop both
 * read the pool's CurrentBallsInWorld0 list. Every test here ends by asserting Host.Exceptions is
 * empty, so any exception the host recorded fails it.
 */
using System.Collections.Generic;
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProductionTests : GameTest
{
    // the cars in play (the pooled ones wait far off)
    static List<ProductsBall> Cars()
    {
        // FindAll builds a new list on each call, so the result is a snapshot that callers can
        // walk while the game keeps changing the pool; a car whose y is 500 or more is left out.
        return PoolManager._ins.CurrentBallsInWorld0.FindAll(car => car.transform.position.y < 500f);
    }

    // seconds until a car leaves an output (all sit above y 10), looked at every 0.1 s; -1 when none does in time
    float UntilDrop(float limit)
    {
        // limit * 10 checks of 0.1 s each; for limit 10 that is 100 checks, so the largest answer
        // is 10.0, and i / 10f turns the check count back into seconds, e.g. a car first seen at
        // check 30 gives 3.0.
        for (int i = 1; i <= limit * 10; i++)
        {
            Run("wait 0.1");
            // A car counts as soon as it is higher than 9.6, so a car that is already that high
            // when UntilDrop is called makes it return 0.1 at the first check.
            if (Cars().Exists(car => car.transform.position.y > 9.6f)) return i / 10f;
        }
        return -1f;
    }

    [Fact]
    public void NewGameShowsMoneyAndDiamondsAndPlaysItsTutorialToTheEnd()
    {
        Start();
        string screen = Run("screen");
        // The expected label is built from the current money with getUnitOnePointString at 1
        // place, so the check holds whatever the starting amount is.
        Assert.Contains("Text_CurrentMoney = \"" + GameDataUtils.getUnitOnePointString(GameDataUtils._currentMoney, 1) + "\"", screen);
        Assert.Contains("GemCount/Panel_Count/Text_Count = \"" + GameDataUtils._currentDiamond + "\"", screen);
        Assert.Contains("Vehicle/Button_Settings/Text_Title = \"Vehicle\"", screen);
        // The first line of the screen dump is the panel stack, and the tutorial overlay must come
        // right after the main factory panel.
        Assert.StartsWith("panels: UIMainFactory > GuidanceUICtrl", screen);
        Assert.Contains("points at " + Vehicle + "/Button_Settings", screen);
        Assert.True(GameDataUtils.IsinGuidance);
        Assert.False(Host.FindPath("UIMainFactory/RandomEventSP").activeSelf);
        Run("click " + Vehicle + "/Button_Settings", "wait 1");
        // A second after the click, the Vehicle tab's panel sits at anchoredPosition zero.
        Assert.Equal(Vector2.zero, Host.FindPath(Vehicle).GetComponent<RectTransform>().anchoredPosition);
        Assert.Contains("points at " + FirstVehicle, Run("screen"));

        // After 30 s the unlocked first vehicle has dropped exactly one car, which rests with y
        // between 4 and 4.2.
        Run("click " + FirstVehicle, "wait 30");
        Assert.False(GameDataUtils._ballOptionData[0].isLock);
        Assert.Equal(50, (int)GameDataUtils._currentMoney);
        ProductsBall car = Assert.Single(Cars());
        Assert.InRange(car.transform.position.y, 4f, 4.2f);

        // Tapping the big car breaks it, which empties the list of cars in play; the tutorial then
        // needs the 5 s wait before it points at Collect.
        Run("tap BigProject(Clone)");
        Assert.Empty(Cars());
        Run("wait 5");
        Assert.Contains("points at " + Collect, Run("screen"));
        Run("click " + Collect, "wait 0.5");
        Assert.Contains("points at " + Gather, Run("screen"));
        Run("click " + Gather, "wait 1");

        Assert.False(GameDataUtils.IsinGuidance);
        // 149 is the 50 left after the unlock plus 99 paid out by the collect and gather steps;
        // the int cast drops any fraction.
        Assert.Equal(149, (int)GameDataUtils._currentMoney);
        Assert.StartsWith("panels: UIMainFactory\n", Run("screen"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AfterTheTutorialTheFactoryPaysIntoCollectMoney()
    {
        PlayTutorial();
        Run("wait 60");
        BigInteger collected = GameDataUtils._collectMoney;
        // a car each 3 s, nine pieces of 11
        Assert.InRange((int)collected, 18 * 99, 20 * 99);
        // The Collect button shows the amount at 2 places, unlike the 1 place of the money label.
        Assert.Equal(GameDataUtils.getUnitOnePointString(collected, 2), Text(Collect + "/Text_Money"));
        Assert.True(Interactable(Collect));
        Run("wait 60");
        Assert.True(GameDataUtils._collectMoney > collected);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AJamRaisesTheAlarmPausesTheDropsAndLooksAgainAfterThreeSeconds()
    {
        PlayTutorial();
        // Stopping the MotionClip holds the line, so the cars pile up, and after 8 s the map
        // reports ExtrusionBlock, the alarm image turns red and the first warning point shows.
        Map.MotionClip.Speed = 0f;
        Run("wait 8");
        Image alarm = Host.FindPath("UIMainFactory/UITop/TopPanle/ICON_Alarm/Image").GetComponent<Image>();
        Assert.Equal(MapRoot.FactoryFlowState.ExtrusionBlock, Map.MfactoryFlowState);
        Assert.Equal(HexColor.HexToColor("F33D3DFF"), alarm.color);
        Assert.True(Host.FindPath("MapRoot/WarningLines/WarningPoint0/Warning").activeSelf);
        // -1 means no car rose above 9.6 in 10 s of checks, so drops stay paused for as long as
        // the jam lasts.
        Assert.Equal(-1f, UntilDrop(10f));

        // looked at now, still jammed; then the piled cars go
        Map.ReStartGameLoop();
        // Every car in play goes back to the pool as Bingger, which clears the pile that
        // ReStartGameLoop found.
        Cars().ForEach(car => PoolManager._ins.EnQueueProductToPool(ProductsBallType.Bingger, car));
        // The 2.9 to 3.2 range brackets the 3 s recheck, allowing for the 0.1 s sampling step;
        // once drops resume, the alarm image is clear again.
        Assert.InRange(UntilDrop(5f), 2.9f, 3.2f);
        Assert.Equal(Color.clear, alarm.color);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void OnlyUnlockedVehiclesDropCars()
    {
        PlayTutorial();
        // A set, so the many sightings of the same vehicle's cars collapse to its one index.
        HashSet<int> dropped = new HashSet<int>();
        // 40 waits of 0.3 s make 12 s of play, recording the _mIndexID of every car in play at
        // each step.
        for (int i = 0; i < 40; i++)
        {
            Run("wait 0.3");
            Cars().ForEach(car => dropped.Add(car._mIndexID));
        }
        // Only index 0, the vehicle the tutorial unlocked, may appear.
        Assert.Equal(new[] { 0 }, dropped);

        // With money far above any price, BuyOrUpgrateItemBall(1) unlocks vehicle 1, and a further
        // 12 s of play must show a car of index 1.
        GameDataUtils._currentMoney = 100000;
        Map.BuyOrUpgrateItemBall(1);
        for (int i = 0; i < 40; i++)
        {
            Run("wait 0.3");
            Cars().ForEach(car => dropped.Add(car._mIndexID));
        }
        Assert.Contains(1, dropped);
        Assert.Empty(Host.Exceptions);
    }

    // the disc at rest: a half product on a tooth is marked; one on the teeth's circle halfway between two is not
    [Fact]
    public void OnlyTheCrushersTeethMarkHalfProducts()
    {
        Start();
        DPlateing disc = Map.DPlateing;
        // The speed is set to 0 and then CallSpeedChangeOnly is called, so the disc stands still
        // before the two products are placed.
        disc.Speed = 0f;
        disc.CallSpeedChangeOnly();
        Vector3 centre = disc.transform.position;
        Vector3 tooth = disc.transform.Find("Teeth").GetChild(0).position;
        // Turns the centre-to-tooth vector about z by 180 / teethNum degrees at the same distance
        // from the centre; with 5 teeth, 72 degrees apart, that is 36 degrees, halfway to the next
        // tooth.
        Vector3 between = centre + Quaternion.Euler(0f, 0f, 180f / disc.teethNum) * (tooth - centre);
        ProductsBall onTooth = PoolManager._ins.DequeueProductForPool(ProductsBallType.Normal, tooth, false);
        ProductsBall offTooth = PoolManager._ins.DequeueProductForPool(ProductsBallType.Normal, between, false);
        // A short run lets the game record the contacts before isHasTrigger is read.
        Run("wait 0.05");
        Assert.True(onTooth.isHasTrigger);
        Assert.False(offTooth.isHasTrigger);
        Assert.Empty(Host.Exceptions);
    }

    // a piece past x 2.5 on the conveyor pays its vehicle's worth x the sum of the buffs' multipliers (1 without), x3 when rare
    [Theory]
    [InlineData(new string[0], false, 1)]
    [InlineData(new[] { "4Multi", "CashX4" }, false, 8)]
    [InlineData(new[] { "4Multi" }, true, 12)]
    public void APiecePaysItsWorthTimesTheBuffs(string[] buffs, bool rare, int multiple)
    {
        Start();
        // Worked cases: with no buffs the piece pays its worth x 1; 4Multi and CashX4 each add 4,
        // making 8; 4Multi alone on a rare piece gives 4 x 3 = 12.
        foreach (string buff in buffs) Map.AddDefineBuff(buff);
        // The piece starts at x 1.5, short of the 2.5 line, so it pays only once it has moved past
        // the line during the 1 s wait.
        ProductsBall piece = PoolManager._ins.DequeueProductForPool(ProductsBallType.Smaller, new Vector3(1.5f, -2.9f, 0f), false);
        piece.SetDataAndSpriteSm(GameDataUtils._currentBallDatas[0], rare);
        Run("wait 1");
        // An exact match, because in a game just started by Start this piece is the only thing
        // that pays into collect money.
        Assert.Equal(GameDataUtils._currentBallDatas[0].WorthBase * multiple, GameDataUtils._collectMoney);
        Assert.Empty(Host.Exceptions);
    }

    // a piece that falls out below y -5 pays nothing; the break effects come from the pool
    [Fact]
    public void AFallenPiecePaysNothingAndThePoolHandsOutEffects()
    {
        Start();
        // At y -6 the piece already starts below the -5 cut-off, so collect money stays at 0.
        ProductsBall piece = PoolManager._ins.DequeueProductForPool(ProductsBallType.Smaller, new Vector3(0f, -6f, 0f), false);
        piece.SetDataAndSpriteSm(GameDataUtils._currentBallDatas[0]);
        Run("wait 1");
        Assert.Equal(0, GameDataUtils._collectMoney);
        // The pool hands out effect 1 active and placed at the given position.
        DivisionEffect effect = PoolManager._ins.DequeueEffectForPool(1, Vector3.up);
        Assert.True(effect.gameObject.activeSelf);
        Assert.Equal(Vector3.up, effect.transform.position);
        Assert.Empty(Host.Exceptions);
    }
}
