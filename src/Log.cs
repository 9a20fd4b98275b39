/*
 * Editor-only logging. Each call to a method here is removed by the compiler when UNITY_EDITOR is
 * not defined. Lines go into one static string, and print writes that string to alternating files
 * under the Assets Logs folder.
 */
using UnityEngine;
using Common;
using System.IO;
using System.Diagnostics;

public class Log
{
    public static Log instance;
    private static string currentLog;

    [Conditional("UNITY_EDITOR")]
    public static void initLog()
    {
        currentLog = "INIT - " + System.DateTime.Now.ToString("h:mm:ss tt") + "\n";
    }

    [Conditional("UNITY_EDITOR")]
    public static void initLog(string text)
    {
        currentLog = "INIT - " + text + "\n";
    }

    [Conditional("UNITY_EDITOR")]
    public static void log(string s)
    {
        // Each line starts with the game time formatted with at least four digits and padded to
        // eight characters, so 12345 becomes "  12,345".
        currentLog += EventManager.instance.gameTime.ToString("0,000").PadLeft(8, ' ') + " - " + s + "\n";
    }

    [Conditional("UNITY_EDITOR")]
    public static void print()
    {
        UnityEngine.Debug.Log(currentLog);
        // Alternates between two files: a stored 2 writes log1, and anything else, including the
        // first run's 0, writes log2.
        var lastFile = PlayerPrefs.GetInt("LAST_LOG") == 2 ? 1 : 2;
        File.WriteAllText(Application.dataPath + "/Logs/log" + lastFile + ".txt", currentLog);
        PlayerPrefs.SetInt("LAST_LOG", lastFile);
    }

    [Conditional("UNITY_EDITOR")]
    public static void deleteLogsWith(string s)
    {
        // Rewrites both log files without the lines that contain s; both files must already exist.
        for (int i = 1; i <= 2; i++)
        {
            var newText = "";
            var path = Application.dataPath + "/Logs/log" + i + ".txt";
            var lines = File.ReadAllLines(path);
            foreach (string line in lines)
            {
                if (!line.Contains(s))
                    newText += line + "\n";
            }
            File.WriteAllText(path, newText);
        }
    }
}
