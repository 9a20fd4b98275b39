/*
 * Runs the live, input-driven player: it adds the control and camera components, reacts to
 * elements that reach its tile, and drives the end of the level. On death it logs an analytics
 * event (or, in test mode, goes back to the menu), shows the restart menu and tears down its
 * components. Finishing runs finish, finish2 and finish3 as a chain of queued events. finish3
 * reschedules itself and speeds up time while a past player still exists, and only after that does
 * it save diamonds and the replay and load the next scene.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;
public class Player:PlayerBase
{
    public static Player instance;
    public PlayerControl playerControl{get;set;}
    public PlayerCamera playerCamera;
    public override void inicialize()
    {
        instance=this;
        inicialize(EElement.player);
        playerControl=gameObject.AddComponent<PlayerControl>();
        playerCamera=gameObject.AddComponent<PlayerCamera>();
    }

    /// <summary>
    /// The collision rules are the same as PastPlayer.tryMove. Catchable items are collected only
    /// while dropping and never move the player; enemies kill only outside the invulnerability
    /// window; crushing elements kill only when they fall onto the player.
    /// </summary>
    public override bool tryMove(ElementInterface elementInterface,EDirection direction,int arg=0)
    {
        if(Util.isGroup(elementInterface.group,EElementGroup.playerCatchIt))
        {
            if((arg&Data.FLAG_DROPING)>0)elementInterface.playerCatchIt(this);
            return false;
        }
        if(Util.isGroup(elementInterface.group,EElementGroup.enemy))
        {
            if(EventManager.instance.gameTime>timeLastElementCatch+Util.PLAYER_SPEED+20)
            {
                normalDead();
                return true;
            }
            else
                return false;
        }
        if(direction==EDirection.down && Util.isGroup(elementInterface.group,EElementGroup.crush))
        {
            if((arg&Data.FLAG_DROPING)>0)
            {
                squash();
                return true;
            }
            else
                return false;
        }
        return false;
    }

    public bool isInPosition(Point p)
    {
        return tile.pos==p;
    }
    protected override void dead()
    {
        if(TestMode.testEnabled)
        {
            Debug.Log("TEST - lvl "+Util.CURRENT_MAP+" DEAD "+Counter.getNumDiamonds());
            EventManager.instance.restart();
            EventManager.instance.loadScene("menu");
            return;
        }


        // The map index is padded to three digits, so map 7 gives "DeadLevel_007".
        string s="DeadLevel_"+Util.CURRENT_MAP.ToString("000");
        Dictionary<string,string> dic=new Dictionary<string,string>();
        dic.Add("Diamonds",Counter.getNumDiamondsRange());
        dic.Add("Time",Util.getTimeRange(EventManager.instance.unityGameTime));
        Flurry.logEvent(s,dic);
        _isDead=true;
        if(GameButtonsController.instance)
            GameButtonsController.instance.restart();
        Instantiate(Resources.Load<GameObject>("Prefabs/Game/RestartMenu"));
        // Control is blocked and instance is cleared before the components are destroyed, so code
        // that checks Player.instance treats the player as gone.
        playerControl.blockMovement=true;
        instance = null;
        DestroyImmediate(movable);
        DestroyImmediate(GetComponent<PlayerEnemyIA>());
        DestroyImmediate(this);
    }
    public void finish()
    {
        DestroyImmediate(GetComponent<PlayerEnemyIA>());
        EventManager.instance.addEvent(Util.PLAYER_SPEED,finish2);
        Sounds.playSound(Sounds.ESound.door);

        // In replay mode with no past player, _startTime is set back so that Time.time minus
        // _startTime equals gameTime in seconds, which keeps the event clock continuous.
        if(ModeManager.instance.mode==ModeManager.EMode.replay && !PastPlayer.instance)
            EventManager.instance._startTime=Time.time-EventManager.instance.gameTime/1000f;
    }
    public void finish2()
    {
        movable.Update();
        DestroyImmediate(movable);
        animator.SetTrigger("door");
        if(!PastPlayer.instance && !TestMode.testEnabled)
            Time.timeScale=1;
        // finish3 runs 2700 units after the door animation is triggered.
        EventManager.instance.addEvent(2700,finish3);
    }
    public void finish3()
    {
        if(_isDead)return;
        if(PastPlayer.instance)
        {
            // While a past player is still playing, timeScale rises by 0.05 every 200 units until
            // it reaches 8; starting from 1, that takes about 140 steps.
            if(Time.timeScale<8)Time.timeScale+=0.05f;
            EventManager.instance.addEvent(200,finish3);
            return;
        }
        // Map -1 saves no diamonds and returns to the editor scene instead of the menu.
        if(Util.CURRENT_MAP!=-1)
            Data.setMapDiamonds(Util.CURRENT_MAP,Counter.getNumDiamonds(),true);
        if(TestMode.testEnabled)
        {
            Debug.Log("TEST - lvl "+Util.CURRENT_MAP+" COMPLETED "+Counter.getNumDiamonds());
        }
        else
        {
            string s="FinishLevel_"+Util.CURRENT_MAP.ToString("000");
            Dictionary<string,string> dic=new Dictionary<string,string>();
            dic.Add("Diamonds",Counter.getNumDiamondsRange());
            dic.Add("Time",Util.getTimeRange(EventManager.instance.unityGameTime));
            Flurry.logEvent(s,dic);
        }
        ModeManager.instance.saveReplay.saveReplay();
        EventManager.instance.restart();
        if(Util.CURRENT_MAP==-1)
            EventManager.instance.loadScene("editor");
        else
            EventManager.instance.loadScene("menu");
    }
    public override void somethingChange()
    {
        // Changes reported by listeners are forwarded to PlayerControl, so a blocked pending move
        // is retried.
        playerControl.tryMove();
    }
    void OnDestroy()
    {
        instance=null;
    }
}
