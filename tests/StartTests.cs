using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void NewGameShowsMoneyAndDiamondsAndStartsTheTutorial()
    {
        Start();
        string screen = Run("wait 10", "screen");
        Assert.Empty(Host.Exceptions);
        Assert.Contains("Text_CurrentMoney = \"" + GameDataUtils.getUnitOnePointString(GameDataUtils._currentMoney, 1) + "\"", screen);
        Assert.Contains("GemCount/Panel_Count/Text_Count = \"" + GameDataUtils._currentDiamond + "\"", screen);
        Assert.Contains("Vehicle/Button_Settings/Text_Title = \"Vehicle\"", screen);
        Assert.True(GameDataUtils.IsinGuidance);
        Assert.False(Host.FindPath("UIMainFactory/RandomEventSP").activeSelf);
        Assert.StartsWith("panels: UIMainFactory > GuidanceUICtrl", screen);
    }
}
