/*
 * Plays a recorded move string against the player, one order at a time. The string mixes decimal
 * numbers (a wait in game-time units), runs of W (360 plus 100 for each extra W), z and Z for the
 * small and big dynamite buttons, and L, U, R, D for moves. nextStatus drives the loop: a wait
 * schedules resumeReplay through EventManager, and a move sets the idle and direction state
 * exposed by getStatus. playerEndMov moves on after each move. When the string runs out or P is
 * pressed, control passes to slow mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;

public class ReplayMode : MonoBehaviour
{
    /// <summary>
    /// The two dictionaries are inverses; SaveReplay writes directions with dicDirChar.
    /// </summary>
    public static Dictionary<EDirection, char> dicDirChar = new Dictionary<EDirection, char>
    {
        {EDirection.left, 'L'},
        {EDirection.up, 'U'},
        {EDirection.right, 'R'},
        {EDirection.down, 'D'}
    };

    public static Dictionary<char, EDirection> dicCharDir = new Dictionary<char, EDirection>
    {
        {'L', EDirection.left},
        {'U', EDirection.up},
        {'R', EDirection.right},
        {'D', EDirection.down}
    };

    private string recordString;
    private int recordPos;

    public float playSpeed;
    public bool pause;
    private bool idle;
    private EDirection direction;

    /// <summary>
    /// Holds the last parsed wait. orderWaitTime schedules using this field, which equals the value
    /// passed to it.
    /// </summary>
    private int orderDelay;

    public void init(string replay)
    {
        if (!TestMode.testEnabled)
        {
            Debug.Log("Playing: " + replay);
        }

        enabled = true;
        recordString = replay;
        recordPos = 0;
        // Starts at normal speed. In test mode the speed is then raised to TestMode.speed, capped
        // at 100.
        Time.timeScale = playSpeed = 1;

        // Issues the first order right away. It returns without effect while there is no player or
        // movement is blocked.
        nextStatus();

        if (TestMode.testEnabled)
        {
            if (TestMode.speed > 100)
            {
                Time.timeScale = playSpeed = 100;
            }
            else
            {
                Time.timeScale = playSpeed = TestMode.speed;
            }
        }

        Controls.instance.hideControls();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            stopReplay();
            Controls.instance.showControls();
        }

        if (Input.GetKeyDown(KeyCode.KeypadPlus))
        {
            playSpeed *= 2;
            // Keypad plus and minus double or halve playSpeed, which is applied at once only when
            // time isn't stopped at 0.
            if (Time.timeScale != 0)
            {
                Time.timeScale = playSpeed;
            }
        }

        if (Input.GetKeyDown(KeyCode.KeypadMinus))
        {
            playSpeed /= 2;
            if (Time.timeScale != 0)
            {
                Time.timeScale = playSpeed;
            }
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            // F2 and F5 move EventManager's start time back by 5 and 200.
            EventManager.instance._startTime -= 5;
        }

        if (Input.GetKeyDown(KeyCode.F5))
        {
            EventManager.instance._startTime -= 200;
        }

        if (Input.GetKeyDown(KeyCode.F3))
        {
            StartCoroutine(goBackInTime());
        }
    }

    /// <summary>
    /// Destroys and rebuilds the map, restarts the current map's stored solution, then restores the
    /// saved start time plus 5. A frame passes between steps so Unity's deferred Destroy has
    /// finished before the reload.
    /// </summary>
    private IEnumerator goBackInTime()
    {
        var startTime = EventManager.instance._startTime;
        if (MapLoader.instance.mapGameObject != null)
        {
            Destroy(MapLoader.instance.mapGameObject);
        }

        yield return new WaitForEndOfFrame();
        MapLoader.instance.init(true);

        yield return new WaitForEndOfFrame();
        ModeManager.instance.enableReplayMode(Resources.Load<TextAsset>("Solutions/map" + Util.CURRENT_MAP).text);

        Time.timeScale = 0;
        yield return new WaitForEndOfFrame();

        Time.timeScale = 1f;


        EventManager.instance._startTime = startTime + 5;
    }


    private void stopReplay()
    {
        // Hands control to slow mode. If the player is idle, time stops now. Otherwise a pause is
        // scheduled one tick before the player's pending move event.
        enabled = false;
        idle = true;
        Controls.instance.idle = true;

        ModeManager.instance.initSlowMode();
        if (Player.instance.playerControl.idle)
        {
            Time.timeScale = 0;
            return;
        }

        var playerMovEvent = 0;
        var found = false;
        // Keeps the last event, in enumeration order, whose target is the player's movable. Keys
        // are compared with gameTime, so key 120 at gameTime 100 gives a delay of 19.
        foreach (var aEvent in EventManager.instance.events)
        {
            if ((MonoBehaviour)aEvent.Value.Target != Player.instance.movable)
                continue;

            playerMovEvent = aEvent.Key - EventManager.instance.gameTime - 1;
            found = true;
        }

        if (found)
        {
            EventManager.instance.addEvent(playerMovEvent, Player.instance.playerControl.slowModePause);
        }
    }

    private void executeNextOrder()
    {
        // Reads one character and advances. Numbers can span several digits, so "120L" waits 120
        // and then moves left.
        var action = recordString[recordPos++];

        if (action.isNumber())
        {
            // Builds the number digit by digit: "12" gives 1, then 1*10 + 2 = 12.
            orderDelay = int.Parse(action.ToString());
            while (recordPos < recordString.Length && recordString[recordPos].isNumber())
            {
                orderDelay = orderDelay*10 + int.Parse(recordString[recordPos].ToString());
                recordPos++;
            }

            orderWaitTime(orderDelay);
        }
        else if (action == 'W')
        {
            // A single W waits 360 and each following W adds 100, so "WWW" waits 560.
            orderDelay = 360;
            while (recordPos < recordString.Length && recordString[recordPos] == 'W')
            {
                orderDelay += 100;
                recordPos++;
            }

            orderWaitTime(orderDelay);
        }
        else if (action == 'z')
        {
            orderDynamiteButton(0);
        }
        else if (action == 'Z')
        {
            orderDynamiteButton(1);
        }
        else
        {
            // Any other character must be L, U, R or D; any other character makes the dictionary
            // lookup throw KeyNotFoundException.
            orderDirection((int)dicCharDir[action]);
        }

    }

    public void nextStatus()
    {
        if (!enabled)
            return;

        // Does nothing while the player is missing or blocked. During a wait, resumeReplay clears
        // the block and calls back here.
        if (!Player.instance || Player.instance.playerControl.blockMovement)
            return;

        // At the end of the string, replay turns off and slow mode takes over.
        if (recordPos == recordString.Length)
        {
            idle = true;
            enabled = false;
            ModeManager.instance.initSlowMode();
            return;
        }

        executeNextOrder();
    }

    private void orderDirection(int direction)
    {
        // If the player is still moving, the order is stepped back so that the next nextStatus
        // call, such as the one from playerEndMov, retries it.
        if (!Player.instance.playerControl.idle)
        {
            recordPos--;
            idle = true;
            return;
        }

        idle = false;
        this.direction = (EDirection)direction;
        if (Player.instance){
            // Queues the player's somethingChange with zero delay once the new direction is set.
            EventManager.instance.addEvent(0, Player.instance.somethingChange);
        }
    }

    private void orderDynamiteButton(int isBig)
    {
        if (isBig == 0)
            GameButtonsController.instance.dynamiteButtonClick();
        else
            GameButtonsController.instance.dynamiteBigButtonClick();

        // Dynamite orders take no game time, so the next order runs straight away.
        nextStatus();
    }

    private void orderWaitTime(int delay)
    {
        pause = true;
        idle = true;
        // Blocking movement makes nextStatus ignore other triggers until resumeReplay clears the
        // block after the delay.
        EventManager.instance.addEvent(orderDelay, resumeReplay);
        Player.instance.playerControl.blockMovement = true;
    }

    public void getStatus(out bool idle, out EDirection direction)
    {
        idle = this.idle;
        direction = this.direction;
    }

    private void resumeReplay()
    {
        if (Player.instance)
        {
            Player.instance.playerControl.blockMovement = false;
        }

        nextStatus();
    }

    public void playerEndMov()
    {
        nextStatus();
    }

    public string getReplayLeft()
    {
        // The unplayed tail of the string; it is empty after the last order.
        return recordString.Substring(recordPos);
    }
}
