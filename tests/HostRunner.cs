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
    public static string NewPrefsDir() => Directory.CreateTempSubdirectory("prefs").FullName;

    public static string Run(string commands, string prefsDir = null)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        info.Environment["GAME_PREFS_DIR"] = prefsDir ?? NewPrefsDir();
        using Process p = Process.Start(info);
        var stderr = p.StandardError.ReadToEndAsync();
        p.StandardInput.Write(commands.Replace("\r", ""));
        p.StandardInput.Close();
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output + stderr.Result;
    }
}
