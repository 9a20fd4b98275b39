/*
 * Step mode: while time is at 0, Controls is polled each frame, and time returns to speed 1 once
 * it reports a non-idle state. P or L let time run for 100 or 1000 game-time units. If the player
 * is moving, time first slows to 0.1 and pauseEvent retries every tick until the player is idle.
 * Time then runs at 1 until resumeSlowMode sets it back to 0.
 */
using UnityEngine;
using Common;

public class SlowMode : MonoBehaviour
{

    public bool pause;

    public bool cantMov;
    private int pauseTime;

    void Awake()
    {
        // Stays inactive until init enables it.
        enabled = false;
    }

    public void init()
    {
        enabled = true;
    }

    private void Update()
    {
        if (Time.timeScale == 0)
        {
            Controls.instance.slowModeUpdateStatus();
            if (!Controls.instance.idle)
            {
                Time.timeScale = 1;
            }
        }

        // Keys are ignored while a timed run is in progress.
        if (pause)
            return;

        if (Input.GetKeyDown(KeyCode.P))
        {
            // Sets how long time runs once the player is idle; pauseEvent reads this value when it
            // schedules resumeSlowMode.
            pauseTime = 100;
            pauseEvent();
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            pauseTime = 1000;
            pauseEvent();
        }
    }

    private void pauseEvent()
    {
        if (pause)
            return;

        if (Player.instance == null)
            return;

        if (Player.instance.playerControl.idle)
        {
            pause = true;
            Time.timeScale = 1;
            EventManager.instance.addEvent(pauseTime, resumeSlowMode);
            return;
        }

        Time.timeScale = .1f;
        EventManager.instance.addEvent(1, pauseEvent);
    }

    private void resumeSlowMode()
    {
        pause = false;
        Time.timeScale = 0;
        EventManager.instance.addEvent(0, Player.instance.somethingChange);
    }

}
