/*
 * Records the player's actions in the string format that ReplayMode plays. Each action is written
 * as the game time since the previous action, followed by its character. M saves the string in
 * PlayerPrefs under the current map, and F12 writes it to the Resources solutions folder.
 */
using UnityEngine;
using Common;

public class SaveReplay : MonoBehaviour
{
    public string events;
    private int lastEventTime;

    void Awake()
    {
        events = "";
        lastEventTime = 0;
    }

    public void restart()
    {
        events = "";
        lastEventTime = 0;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            saveReplay();
        }

        if (Input.GetKeyDown(KeyCode.F12))
        {
            saveReplayInFile();
        }
    }

    public string getReplayString()
    {
        return events;
    }

    public void saveReplay()
    {
        PlayerPrefs.SetString("RECORD_"+Util.CURRENT_MAP, events);
    }

    /// <summary>
    /// Writes the run recorded so far as the current map's solution, the file that
    /// Resources.Load("Solutions/mapN") reads.
    /// </summary>
    private void saveReplayInFile()
    {
        // Application.dataPath is the Assets folder only in the editor, so this path lines up with
        // Resources only there.
        string path = Application.dataPath + "/Resources/Solutions/map" + Util.CURRENT_MAP + ".txt";
        System.IO.File.WriteAllText(path, events);
        Debug.Log("Replay saved in " + path);
    }

    public void addEvent(EDirection dir)
    {
        addEvent(ReplayMode.dicDirChar[dir]);
    }

    public void addEvent(char e)
    {
        // Each entry is the gap in game time followed by the action. A right move at time 40 and
        // an up move at time 100 give "40R60U".
        var waitTime = EventManager.instance.gameTime - lastEventTime;
        events += waitTime.ToString();

        lastEventTime = EventManager.instance.gameTime;
        events += e;
    }

    public void addEvents(string s)
    {
        // Appends raw text with no time prefix. lastEventTime is not advanced, so the next gap
        // still counts from the previous addEvent.
        events += s;
    }

}
