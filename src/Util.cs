using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Shared game state (current map and world) and small helpers.
/// </summary>
public static class Util
{
    public static int CURRENT_MAP;
    public static int CURRENT_WORLD;
    /// <summary>
    /// The map string that MapLoader plays for map -1 (the level being tested from the editor).
    /// </summary>
    public static string EDITOR_MAP;

    /// <summary>
    /// Game time, in milliseconds, of one player step.
    /// </summary>
    public const int PLAYER_SPEED = Data.PLAYER_MOVEMENT_TIME;

    public static bool isGroup(EElementGroup group, EElementGroup flags)
    {
        return (group & flags) != 0;
    }

    public static IEnumerator functionWithDelay(System.Action action, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }

    /// <summary>
    /// The device back key, which the engine reports as Escape.
    /// </summary>
    public static bool clickBackButton()
    {
        return Input.GetKeyDown(KeyCode.Escape);
    }

    public static IEnumerator checkInternetConnection(System.Action<bool> action)
    {
        UnityWebRequest www = new UnityWebRequest("http://google.com");
        yield return www.SendWebRequest();
        action(string.IsNullOrEmpty(www.error));
    }

    /// <summary>
    /// One printable character per gem count: 0 is '0', 30 is 'N'.
    /// </summary>
    public static char intToChar(int n)
    {
        return (char)('0' + n);
    }

    public static int charToInt(char c)
    {
        return c - '0';
    }

    public static bool isNumber(this char c)
    {
        return c >= '0' && c <= '9';
    }

    /// <summary>
    /// Bucket label of a play time in seconds, for the analytics events.
    /// </summary>
    public static string getTimeRange(float seconds)
    {
        if (seconds < 30)
            return "000-030";
        else if (seconds < 60)
            return "030-060";
        else if (seconds < 120)
            return "060-120";
        else if (seconds < 300)
            return "120-300";
        else if (seconds < 600)
            return "300-600";
        else
            return "600+";
    }
}
