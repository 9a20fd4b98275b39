/*
 * Holds the current play mode and switches the replay and slow-mode components on and off; restart
 * returns everything to normal mode with input idle.
 */
using UnityEngine;

public class ModeManager : MonoBehaviour
{
    public static ModeManager instance;

    public ReplayMode replayMode;
    public SlowMode slowMode;
    public SaveReplay saveReplay;

    public enum EMode
    {
        normal,
        replay,
        slow
    }

    public ModeManager.EMode mode;

    void Awake()
    {
        instance = this;
        mode = EMode.normal;
        // In test mode the level's stored solution drives a replay. Without a solution it goes
        // back to the menu, and a speed above 100 is capped at a time scale of 100.
        if (TestMode.testEnabled)
        {
            TextAsset t = Resources.Load<TextAsset>("Solutions/map" + Util.CURRENT_MAP);
            if (t == null)
            {
                Debug.Log("TEST - lvl " + Util.CURRENT_MAP + " ??????");
                Common.EventManager.instance.loadScene("menu");
                return;
            }
            enableReplayMode(t.text);
            if (TestMode.speed > 100)
            {
                Time.timeScale = 100;
            }
            else
            {
                Time.timeScale = TestMode.speed;
            }
                
        }
    }

    public void restart()
    {
        mode = EMode.normal;
        replayMode.enabled = false;
        slowMode.enabled = false;
		saveReplay.restart();
        Controls.instance.idle = true;
    }

    public void T()
    {
        enableReplayMode(Resources.Load<TextAsset>("Solutions/map" + Util.CURRENT_MAP).text);
    }

    public void enableReplayMode(string replay)
    {
        mode = EMode.replay;
        replayMode.init(replay);
	}

    /// <summary>
    /// Slow mode is initialised before mode is set to slow.
    /// </summary>
    public void initSlowMode()
    {
        slowMode.init();
        mode = EMode.slow;
    }

    private void OnDestroy()
    {
        instance = null;
    }
}
