using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using com.unity3d.player;
using TMPro;
using UnityEngine;
using UnityEngine.PlayerLoop;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part. It builds the first scene, runs the frames and takes typed
/// commands, one a line; see README.md.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        try
        {
            Start(args);
        }
        catch (ArgumentException e)
        {
            Console.Error.WriteLine(e.Message + "; start: dotnet run --project run -- [--data DIR] [--cloud] [--no-ads] [--scene NAME] < commands.txt");
            return 2;
        }
        Run(Console.In);
        return 0;
    }

    /// <summary>Takes the commands till the input ends or the player quits; one the start can't take is reported and skipped.</summary>
    public static void Run(TextReader commands)
    {
        string line;
        while ((line = commands.ReadLine()) != null)
        {
            try
            {
                if (!Command(line))
                    break;
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                Console.WriteLine("cannot take \"" + line.Trim() + "\": " + (e is IndexOutOfRangeException ? "it needs more words" : e.Message));
            }
        }
        EngineLoop.Quit();
    }

    /// <summary>Applies the settings and builds the first scene.</summary>
    public static void Start(string[] args)
    {
        string data = "save", scene = Scenes.Entry;
        bool cloud = false, ads = true;
        for (int i = 0; i < args.Length; i++)
        {
            string Value() => i + 1 < args.Length ? args[++i] : throw new ArgumentException("setting " + args[i] + " needs a value");
            switch (args[i])
            {
                case "--data": data = Value(); break;
                case "--cloud": cloud = true; break;
                case "--no-ads": ads = false; break;
                case "--scene": scene = Value(); break;
                default: throw new ArgumentException("unknown setting " + args[i]);
            }
        }
        Directory.CreateDirectory(data);
        EngineLoop.Reset();
        Application.persistentDataPath = data;
        UnityPlayer.currentActivity = new HostActivity(data, cloud, ads, "NativeCallReceiver");
        Scenes.Register();
        try
        {
            EngineLoop.LoadScene(scene);
        }
        catch (KeyNotFoundException)
        {
            throw new ArgumentException("unknown scene " + scene);
        }
    }

    /// <summary>One typed command; false once the player quits.</summary>
    public static bool Command(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "click":
                Button button = Target(words[1])?.GetComponent<Button>();
                if (button != null)
                {
                    Console.WriteLine("click " + words[1]);
                    button.onClick.Invoke();
                }
                break;
            case "swipe":
                Target(words[1])?.GetComponent<ScrollSnap>()?.MoveToIndex(int.Parse(words[2]));
                break;
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                EngineLoop.Step();
                break;
            case "axis":
                Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "wait":
                EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                Show();
                break;
            case "pause":
            case "resume":
                EngineLoop.Broadcast("OnApplicationPause", words[0] == "pause");
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
        return true;
    }

    /// <summary>
    /// The active object of that name, where Unity's raycast would reach it: no CanvasGroup above it
    /// with blocksRaycasts off, and on the cell a carousel above it shows.
    /// </summary>
    static GameObject Target(string name)
    {
        GameObject go = GameObject.Find(name);
        string refused = go ? null : "no active object";
        for (Transform t = go ? go.transform : null, child = null; t != null && refused == null; child = t, t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            ScrollSnap carousel = t.GetComponent<ScrollSnap>();
            if (group != null && !group.blocksRaycasts)
                refused = "blocked by " + t.name;
            else if (carousel != null && child != null && child.GetSiblingIndex() != carousel.currentCell)
                refused = "not on screen";
        }
        if (refused == null)
            return go;
        Console.WriteLine(name + ": " + refused);
        return null;
    }

    /// <summary>The active panels with what they show, the ball, the background and the camera.</summary>
    static void Show()
    {
        UIManager ui = UIManager._instance;
        if (ui)
        {
            foreach (GameObject panel in new[] { ui.HomePanel, ui.SettingPanel, ui.ShopParchesPanel, ui.LevelModeSelectPanel, ui.LevelSelectPanel,
                                                 ui.GameOverPanel, ui.ShopPanel, ui.GamePlayPanel, ui.GameWinPanel })
            {
                if (panel.activeInHierarchy)
                    Console.WriteLine("panel " + panel.name + ": " + string.Join(" | ", Visible(panel.transform)));
            }
        }
        Player ball = Player._instance;
        if (ball)
        {
            Console.WriteLine("ball: mode " + ball.currentlevelmodeidex + " level " + (PlayerPrefs.GetInt(ball.CurrentOpneLevelInMode) + 1)
                + "/" + LevelManager._instance.TotalLevel + " target " + ball.count + "/" + ball.TotalTargetInCurrentLevel + " at " + ball.transform.position);
        }
        Image background = ChnangeBGSript._instance ? ChnangeBGSript._instance.BGimages.OrderByDescending(i => i.color.a).FirstOrDefault() : null;
        if (background)
            Console.WriteLine("background: " + background.name);
        GameObject cube = GameObject.Find("Cube");
        if (cube)
            Console.WriteLine("cube: at " + cube.transform.position + " moving " + cube.GetComponent<Rigidbody>().velocity);
        dg_simpleCamFollow follow = Camera.main ? Camera.main.GetComponent<dg_simpleCamFollow>() : null;
        if (follow)
        {
            Console.WriteLine("camera: at " + follow.transform.position + " following " + (follow.enabled && follow.target ? follow.target.name : "nothing")
                + ", offset " + follow.generalOffset + ", laziness " + follow.laziness + (follow.lookAtTarget ? ", looking at it" : "")
                + (Camera.main.orthographic ? ", orthographic" : ""));
        }
    }

    /// <summary>Texts, buttons (with their sprite) and locks, of the cell a carousel shows.</summary>
    static IEnumerable<string> Visible(Transform parent)
    {
        ScrollSnap carousel = parent.GetComponent<ScrollSnap>();
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform t = parent.GetChild(i);
            if (!t.gameObject.activeSelf || (carousel != null && i != carousel.currentCell))
                continue;
            string text = t.GetComponent<TextMeshProUGUI>()?.text ?? t.GetComponent<Text>()?.text;
            if (!string.IsNullOrEmpty(text))
                yield return text;
            if (t.GetComponent<Button>() != null)
                yield return "[" + t.name + (t.GetComponent<Image>().sprite ? ":" + t.GetComponent<Image>().sprite.name : "") + "]";
            if (t.name == "Lock")
                yield return "(locked)";
            foreach (string inner in Visible(t))
                yield return inner;
        }
    }
}
