// The host: starts the game as Unity's scene would (one GameObject with GameController), then reads
// commands, one a line, from standard input: wait S, click PATH, hold PATH S, drag PATH DY, tap NAME,
// text PATH, screen, log, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using CommonWorkFlow.UIBase;
using UnityEngine;
using UnityEngine.UI;

public static class GameHost
{
    public static void Start()
    {
        // Registers the prefabs and the layer settings first, so they are in place when the
        // GameController component is added on the next line.
        SceneStandIn.Register();
        new GameObject("GameController").AddComponent<GameController>();
        // the start settles before the first command, as a player's first look would let it: MapRoot's Start opens a
        // new game's tutorial on the third frame and, 3 s later, holds the press for the tutorial's car
        Host.Advance(3.1f);
    }

    public static string Run(string line)
    {
        // Splits at the first space into at most two parts, so "hold UI/Btn 1.5" gives "hold" and
        // "UI/Btn 1.5"; an empty or all-space line gives no parts and no output.
        string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return "";
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "wait":
                Host.Advance(Number(arg));
                return "";
            case "click":
                return WithObject(arg, Host.Click);
            case "hold":
                // Head and Tail split at the last space, so a path may hold spaces: "hold
                // Canvas/My Button 2" targets "Canvas/My Button" for 2 s. The number is parsed
                // only once the object is found.
                return WithObject(Head(arg), go => Host.Hold(go, Number(Tail(arg))));
            case "drag":
                return WithObject(Head(arg), go => Host.Drag(go, Number(Tail(arg))));
            case "tap":
                // Only active objects below y 500 match, so pooled copies parked at y 1000 are
                // skipped; the DropContent lookup has no height limit and may be null.
                GameObject target = FindLive(arg, true);
                if (target == null) return "no live object named " + arg + "\n";
                Host.Tap(target, FindLive("DropContent", false));
                return "";
            case "text":
                GameObject textObject = Host.FindPath(arg);
                // Null both when the path finds nothing and when the object has no Text.
                Text text = textObject == null ? null : textObject.GetComponent<Text>();
                return text == null ? "no text at " + arg + "\n" : text.text + "\n";
            case "screen":
                return Screen();
            case "log":
                // The log lines are joined with newlines; an empty log prints one blank line.
                return string.Join("\n", Services.ServiceLog.Take()) + "\n";
            default:
                // Any unknown word prints the command list; "quit" is handled in Main before Run
                // is called.
                return "commands: wait S, click PATH, hold PATH S, drag PATH DY, tap NAME, text PATH, screen, log, quit\n";
        }
    }

    static string Screen()
    {
        // The first line lists the panels from the list's first entry to its last, e.g. "panels:
        // UIMainFactory > UIBattery".
        StringBuilder sb = new StringBuilder("panels: UIMainFactory");
        List<BaseView> stack = PanelManager.instance.Stack;
        foreach (BaseView view in stack) sb.Append(" > ").Append(view.name);
        sb.Append('\n');
        // the speed-up (and the Lubricant and Firepower buffs) run the game faster
        if (Time.timeScale != 1f) sb.Append("time x").Append(Time.timeScale.ToString("0.0", CultureInfo.InvariantCulture)).Append('\n');
        // Panels are described from the last stack entry back to the first, and the main panel
        // comes last; a GuidanceUICtrl with a target also prints the full path of what it points
        // at.
        for (int i = stack.Count - 1; i >= 0; i--)
        {
            Describe(stack[i].transform, sb);
            GuidanceUICtrl guidance = stack[i] as GuidanceUICtrl;
            if (guidance != null && guidance.Target != null) sb.Append("  points at ").Append(PathOf(guidance.Target.transform)).Append('\n');
        }
        GameObject main = Host.FindPath("UIMainFactory");
        if (main != null) Describe(main.transform, sb);
        return sb.ToString();
    }

    static void Describe(Transform root, StringBuilder sb)
    {
        sb.Append('[').Append(root.name).Append("]\n");
        // GetComponentsInChildren without includeInactive skips inactive objects. Empty texts are
        // left out, but every active button is listed, with a mark when it is not interactable.
        foreach (Text text in root.GetComponentsInChildren<Text>())
        {
            if (text.text != "") sb.Append("  ").Append(PathOf(text.transform)).Append(" = \"").Append(text.text).Append("\"\n");
        }
        foreach (Button button in root.GetComponentsInChildren<Button>())
        {
            sb.Append("  button ").Append(PathOf(button.transform)).Append(button.interactable ? "" : " (not interactable)").Append('\n');
        }
    }

    static string PathOf(Transform t)
    {
        // Builds the path from the root down, e.g. "UIMainFactory/UITop/TopPanle".
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    // inWorld: skips the pooled objects parked far off at (1000, 1000, 1000)
    static GameObject FindLive(string name, bool inWorld)
    {
        // Searches each root depth first and returns the first match, so among same-named objects
        // the earlier root and earlier child win.
        foreach (GameObject root in Host.Roots())
        {
            GameObject found = FindIn(root.transform, name, inWorld);
            if (found != null) return found;
        }
        return null;
    }

    static GameObject FindIn(Transform t, string name, bool inWorld)
    {
        // An inactive object hides its whole subtree, even active children.
        if (!t.gameObject.activeInHierarchy) return null;
        // A name match that fails the height test does not stop the search; its children are still
        // checked.
        if (t.name == name && (!inWorld || t.position.y < 500f)) return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject found = FindIn(t.GetChild(i), name, inWorld);
            if (found != null) return found;
        }
        return null;
    }

    static string WithObject(string path, Action<GameObject> action)
    {
        GameObject go = Host.FindPath(path);
        // The action runs only on an object that is found and active in the hierarchy.
        if (go == null || !go.activeInHierarchy) return "no active object at " + path + "\n";
        action(go);
        return "";
    }

    static string Head(string arg)
    {
        // With no space, Head and Tail both return the whole argument, so "hold Button" reads
        // "Button" as the number and float.Parse throws; Main prints that as an error.
        int space = arg.LastIndexOf(' ');
        return space < 0 ? arg : arg.Substring(0, space);
    }

    static string Tail(string arg)
    {
        return arg.Substring(arg.LastIndexOf(' ') + 1);
    }

    static float Number(string s)
    {
        // Invariant culture makes "0.5" parse the same everywhere; empty or non-numeric text
        // throws FormatException.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}

public static class Program
{
    public static void Main()
    {
        GameHost.Start();
        string line;
        // ReadLine returns null at the end of input, and the game is then shut down the same way
        // as on "quit".
        while ((line = Console.ReadLine()) != null)
        {
            // Checked before Run, so Host.Quit runs and the loop ends.
            if (line.Trim() == "quit")
            {
                Host.Quit();
                return;
            }
            // An exception from one command is printed and the loop carries on with the next line.
            try
            {
                Console.Write(GameHost.Run(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e);
            }
        }
        Host.Quit();
    }
}
