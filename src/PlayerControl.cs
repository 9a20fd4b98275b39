/*
 * Turns control input into moves of the present player. Each frame tryMove calls isReadyToMove,
 * which reads direction and idleness through the function for the current mode (normal, slow or
 * replay); it then asks the neighbouring tile to accept the move. On success the step is recorded
 * for the replay, Movable animates it, and finishMoving chains into the next attempt. Slow mode
 * stops time just before each step ends, and replay mode advances the replay when a step starts
 * and when it ends.
 */
using Common;
using System;
using System.Collections.Generic;
using UnityEngine;
public class PlayerControl:MonoBehaviour
{
    Common.EDirection direction;
    public bool idle=true;
    bool controlsIdle;
    Animator _animator;
    float _movingTime;
    public bool blockMovement;
    ElementInterface element;
    Dictionary<ModeManager.EMode,Action> dicGetStatusFunc;

    void Awake()
    {
        idle=true;
        element=GetComponent<ElementInterface>();
        dicGetStatusFunc=new Dictionary<ModeManager.EMode, Action>()
        {
            {ModeManager.EMode.normal,getStatusNormal},
            {ModeManager.EMode.slow,getStatusSlow},
            {ModeManager.EMode.replay,getStatusReplay},
        };
    }

    void Start()
    {
        _animator=Player.instance.animator;
    }

    void Update()
    {
        tryMove();
        setAnimatorParameters();
    }

    void getStatusNormal()
    {
        Controls.getStatus(out controlsIdle,out direction);
    }
    void getStatusReplay()
    {
        ModeManager.instance.replayMode.getStatus(out controlsIdle,out direction);
    }
    void getStatusSlow()
    {
        if(ModeManager.instance.slowMode.cantMov)
        {
            controlsIdle=false;
            return;
        }
        controlsIdle=Controls.instance.idle;
        direction=Controls.instance._direction;
    }
    bool isReadyToMove()
    {
        if(!idle)
            return false;
        if(blockMovement)
            return false;
        if(Player.instance.moving)
            return false;
        // The current mode must be a key in dicGetStatusFunc; the function it selects fills in
        // controlsIdle and direction.
        dicGetStatusFunc[ModeManager.instance.mode]();
        if(controlsIdle)
            return false;
        // No move starts while time is stopped and the settings menu is open.
        if(Time.timeScale==0 && SettingsMenu.exists)
            return false;
        return true;
    }
    public void tryMove()
    {
        if(!isReadyToMove())
            return;
        // In normal mode, the first move made while paused resumes time and hides the big pause
        // button.
        if(ModeManager.instance.mode==ModeManager.EMode.normal && Time.timeScale==0)
        {
            Time.timeScale=1;
            if(GameButtonsController.instance.pauseButtonBig.gameObject.activeSelf)
                GameButtonsController.instance.pauseButtonBig.gameObject.SetActive(false);
        }
        // idle stays true when the neighbouring tile refuses the move.
        idle=!element.tile.getNextTile(direction).tryMove(element,direction,0);
        if(ModeManager.instance.mode==ModeManager.EMode.slow)
        {
            // A refused step sets cantMov and restores normal speed; getStatusSlow then reports
            // not idle, so the same direction is retried on later frames.
            ModeManager.instance.slowMode.cantMov=idle;
            if(ModeManager.instance.slowMode.cantMov)Time.timeScale=1;
        }
        if(idle)return;
        // Only accepted moves reach the replay recorder.
        ModeManager.instance.saveReplay.addEvent(direction);
        if(ModeManager.instance.mode==ModeManager.EMode.slow && Time.timeScale==0)
        {
            Time.timeScale=1;
        }
        if(ModeManager.instance.mode==ModeManager.EMode.slow)
        {
            // slowModePause fires one unit before the PLAYER_SPEED step completes, so time stops
            // just short of the move's end.
            EventManager.instance.addEvent(Util.PLAYER_SPEED-1,slowModePause);
        }

        Player.instance.movable.move(direction,Util.PLAYER_SPEED,finishMoving);
        if(Player.instance)
            Player.instance.notifyListeners();
        if(ModeManager.instance.mode==ModeManager.EMode.replay)
        {
            EventManager.instance.addEvent(0,ModeManager.instance.replayMode.nextStatus);
        }
    }
    public void slowModePause()
    {
        Time.timeScale=0;
        Controls.instance.idle=true;
        // _startTime is set back, as in Player.finish, so the event clock keeps matching gameTime
        // while time is stopped.
        EventManager.instance._startTime=Time.time-EventManager.instance.gameTime/1000f;
    }
    void finishMoving()
    {
        Player.instance.moving=false;
        // idle is reset and the move retried at once, so held input gives continuous movement
        // without waiting for the next Update.
        idle=true;
        if(ModeManager.instance.mode==ModeManager.EMode.replay)
        {
            ModeManager.instance.replayMode.playerEndMov();
        }
        if(Player.instance)
            tryMove();
    }
    void setAnimatorParameters()
    {
        _animator.SetBool("idle",idle);
        _animator.SetInteger("direction",(int)direction);
    }
}
