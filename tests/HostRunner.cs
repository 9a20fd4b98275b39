using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the host program as a new user would: a separate process, commands on standard input,
/// PlayerPrefs in a folder of the test's own.
/// </summary>
public static class HostRunner
{
    /// <summary>
    /// Level 1 is one row: the player walks right past four gems to the door, then the menu returns.
    /// </summary>
    public const string FINISH_LEVEL_1 = "click tile1\nwait 30\nkey RightArrow 150\nwait 300\n";

    public static string NewPrefsDir() => temporary("prefs");

    /// <summary>
    /// A new temporary folder, deleted when the test run ends.
    /// </summary>
    static string temporary(string prefix)
    {
        string dir = Directory.CreateTempSubdirectory(prefix).FullName;
        AppDomain.CurrentDomain.ProcessExit += (s, e) => Directory.Delete(dir, true);
        return dir;
    }

    /// <summary>
    /// A copy of src/Resources in a folder of its own (for the host's GAME_DATA_DIR), with the given
    /// maps added as map4, map5, ...; the copy's path is returned.
    /// </summary>
    public static string NewDataDir(params string[] extraMaps)
    {
        string resources = Path.Combine(UnityEngine.Application.dataPath, "Resources");
        string data = temporary("data");
        foreach (string file in Directory.GetFiles(resources, "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(data, "Resources", Path.GetRelativePath(resources, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        for (int i = 0; i < extraMaps.Length; i++)
            File.WriteAllText(Path.Combine(data, "Resources", "Maps", "map" + (i + 4) + ".txt"), extraMaps[i]);
        return data;
    }

    public static string Run(string commands, string prefsDir = null, string dataDir = null)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        info.Environment["GAME_PREFS_DIR"] = prefsDir ?? NewPrefsDir();
        if (dataDir != null) info.Environment["GAME_DATA_DIR"] = dataDir;
        using Process p = Process.Start(info);
        var stderr = p.StandardError.ReadToEndAsync();
        p.StandardInput.Write(commands.Replace("\r", ""));
        p.StandardInput.Close();
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output + stderr.Result;
    }
}
