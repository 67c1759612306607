using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

// The scripts keep their state in statics, as a phone's single game process does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the start, as the README says, on a data folder of the test's own.</summary>
static class Game
{
    /// <summary>From start-up into level LEVEL of the mode shown, the ball on target 1, 0.8 s into the obstacles' 1 s beat.</summary>
    public const string ToLevel1 = "wait 1; click Play; wait 1.2; click ModePlay; wait 0.6; click Level1; wait 1.3";
    /// <summary>From target 1, at that beat: two taps win the level, the coins come 1 s later.</summary>
    public const string WinLevel = "click Tap; wait 1; click Tap; wait 2";
    /// <summary>From target 1: a tap half a beat later runs into the obstacle; the game over panel opens 2 s later.</summary>
    public const string Lose = "wait 0.5; click Tap; wait 2.5";

    public static string NewData(string playerPrefs = null)
    {
        string data = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "data", Guid.NewGuid().ToString("N"))).FullName;
        if (playerPrefs != null)
            File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"), playerPrefs);
        return data;
    }

    /// <summary>The output of the commands, separated by ';'.</summary>
    public static string RunIn(string data, string commands, params string[] settings)
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "run.dll"));
        start.ArgumentList.Add("--data");
        start.ArgumentList.Add(data);
        foreach (string setting in settings)
            start.ArgumentList.Add(setting);
        using Process process = Process.Start(start);
        process.StandardInput.Write(string.Join("\n", commands.Split(';').Select(c => c.Trim())) + "\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        string errors = process.StandardError.ReadToEnd();
        process.WaitForExit();
        Assert.True(process.ExitCode == 0, errors);
        return output;
    }

    public static string Run(string commands, params string[] settings)
    {
        return RunIn(NewData(), commands, settings);
    }

    /// <summary>The start in this process, for a test that looks into the scene; returns its output so far.</summary>
    public static StringWriter StartHere(params string[] settings)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Program.Start(new[] { "--data", NewData() }.Concat(settings).ToArray());
        return output;
    }

    /// <summary>Commands, separated by ';', to the start in this process.</summary>
    public static void Do(string commands)
    {
        foreach (string command in commands.Split(';'))
            Program.Command(command);
    }

    /// <summary>The lines that start with the prefix, e.g. "panel GamePlayPanel:".</summary>
    public static string[] Lines(string output, string prefix)
    {
        return output.Split('\n').Where(l => l.StartsWith(prefix)).ToArray();
    }

    public static string Last(string output, string prefix)
    {
        return Lines(output, prefix).LastOrDefault() ?? "";
    }

    public static int Count(string output, string text)
    {
        return output.Split('\n').Count(l => l.Contains(text));
    }
}
