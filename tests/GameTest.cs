// Starts the game as the host does, each test in its own save folder, one test at a time.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected const string Tabs = "UIMainFactory/UIRL/CommodityPanelGroup/";
    protected const string Vehicle = Tabs + "Vehicle";
    protected const string FirstVehicle = Vehicle + "/Panel_Settings/Viewport/Content/UIBallOptionItem0/Button";
    protected const string Collect = "UIMainFactory/UITop/TopPanle/Button_Collect";
    protected const string Gather = "UIGather/Panel_Gather/Button_Gather";
    /// <summary>
    /// A new folder for each test, so no test loads another's save.
    /// </summary>
    readonly string _saveFolder = Path.Combine(Path.GetTempPath(), "IdleFactoryTests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Application.persistentDataPath = _saveFolder;
        Application.systemLanguage = SystemLanguage.English;
        // Invariant culture, so number texts such as "/50.0" compare the same on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Host.Reset();
        Services.Ads.VideoReady = true;
        Services.Store.Paying = false;
        // Drops lines recorded by an earlier test.
        Services.ServiceLog.Take();
    }

    protected static MapRoot Map
    {
        get { return GameController._instance._mapRoot; }
    }

    protected static bool Interactable(string path)
    {
        return Host.FindPath(path).GetComponent<Button>().interactable;
    }

    protected void Start()
    {
        GameHost.Start();
    }

    // quits (the game saves), then starts again from the save
    protected void Restart()
    {
        // Quit comes first so the game saves before Reset reloads PlayerPrefs from the file.
        Host.Quit();
        Host.Reset();
        GameHost.Start();
    }

    // runs host commands, one a line; a command that can't find its object fails the test
    protected string Run(params string[] commands)
    {
        StringBuilder output = new StringBuilder();
        foreach (string command in commands)
        {
            string result = GameHost.Run(command);
            // GameHost.Run answers with a line starting "no " when it can't find the object.
            Assert.False(result.StartsWith("no "), command + ": " + result);
            output.Append(result);
        }
        return output.ToString();
    }

    protected string Text(string path)
    {
        // The trailing newline is trimmed so texts compare exactly.
        return Run("text " + path).TrimEnd('\n');
    }

    // a new game through its tutorial: Vehicle tab, the first vehicle, tap the car, collect, gather
    protected void PlayTutorial()
    {
        Start();
        Run("wait 2", "click " + Vehicle + "/Button_Settings", "wait 1", "click " + FirstVehicle, "wait 8",
            "tap BigProject(Clone)", "wait 5", "click " + Collect, "wait 1", "click " + Gather, "wait 3");
    }

    public void Dispose()
    {
        Host.Reset();
        if (Directory.Exists(_saveFolder)) Directory.Delete(_saveFolder, true);
    }
}
