/*
 * Plays back a recorded string of orders as a second, computer-driven player. executeNextOrder
 * reads `replay` one character at a time: digits form a wait, a run of 'W' forms a longer wait,
 * 'z' and 'Z' press the dynamite buttons, and any other character is a direction. nextStatus is
 * the single entry point, and it is called again after each wait, button press or started move, so
 * orders run in sequence. recordPos, blockMovement and controlsIdle are the state that gates this.
 * If a move order cannot start, checkIfNoMoving retries every 200 game-time units and, after
 * enough failures, fades out the present player and kills it.
 */
using Common;
using UnityEngine;
public class PastPlayer:PlayerBase
{
    public static PastPlayer instance;

    public string replay;
    int recordPos;
    int orderDelay;
    bool controlsIdle;
    EDirection controlsDirection;
    bool blockMovement;
    int cantExecuteMoveOrder;

    int dynamiteCount;
    int bigDynamiteCount;

    public override void inicialize()
    {
        instance=this;
        inicialize(EElement.pastPlayer);
        spriteRenderer.material=GameData.instance.pastPlayerMaterial;
        // The first order is queued through the event manager with zero delay, so the replay runs
        // on the event clock like every later order.
        EventManager.instance.addEvent(0,nextStatus);
    }
    void Update()
    {
        setAnimatorParameters();
    }
    public void init(string replay)
    {
        this.replay=replay;
    }
    void setAnimatorParameters()
    {
        animator.SetBool ("idle", !moving);
        animator.SetInteger ("direction", (int)controlsDirection);
    }
    protected override void dead()
    {
        _isDead=true;
        // The fade animation starts only if the present player is still mostly visible, that is,
        // with sprite alpha above 0.5.
        if(Player.instance.spriteRenderer.color.a>0.5)
            Player.instance.animator.SetBool("fadeOff",true);
        instance=null;
        DestroyImmediate(GetComponent<PlayerEnemyIA>());
        DestroyImmediate(this);
        // The present player's death is queued 900 units ahead, but it is marked dead now, so that
        // normalDead and squash ignore it in the meantime.
        EventManager.instance.addEvent(900,Player.instance.pastDontExistDead);
        Player.instance._isDead=true;
    }
    public override bool tryMove(ElementInterface elementInterface,EDirection direction,int arg=0)
    {

        if(Util.isGroup(elementInterface.group,EElementGroup.playerCatchIt))
        {
            if((arg&Data.FLAG_DROPING)>0)elementInterface.playerCatchIt(this);
            return false;
        }
        if(Util.isGroup(elementInterface.group,EElementGroup.enemy))
        {
            // An enemy kills only once more than PLAYER_SPEED+20 units have passed since the last
            // set20msInvulnerableToEnemiesBeforeMove call; an earlier contact is refused by
            // returning false.
            if(EventManager.instance.gameTime>timeLastElementCatch+Util.PLAYER_SPEED+20)
            {
                normalDead();
                return true;
            }
            else
                return false;
        }
        // Only a crushing element that falls onto the player from above (direction down with
        // FLAG_DROPING set) squashes it; a crushing element at rest just blocks.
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

    public void nextStatus()
    {
        if(!enabled)return;
        // Playback stops once every character has been consumed; it does not wrap around.
        if(recordPos==replay.Length)return;
        executeNextOrder();
    }
    void executeNextOrder()
    {
        char c=replay[recordPos++];
        if(Util.isNumber(c))
        {
            // Reads a multi-digit wait, so "125" gives a delay of 125.
            orderDelay=int.Parse(c.ToString());
            while(recordPos<replay.Length && Util.isNumber(replay[recordPos]))
            {
                orderDelay=orderDelay*10+int.Parse(replay[recordPos].ToString());
                recordPos++;
            }
            // A wait consumes no movement: orderWaitTime blocks moves, and resumeWaitTime then
            // chains into the next order.
            orderWaitTime(orderDelay);
        }
        else if(c=='W')
        {
            // A lone 'W' waits 360 and each further consecutive 'W' adds 100, so "WWW" waits
            // 360+100+100 = 560.
            orderDelay=360;
            while(recordPos<replay.Length && replay[recordPos]=='W')
            {
                orderDelay+=100;
                recordPos++;
            }
            orderWaitTime(orderDelay);
        }
        else if(c=='z')
        {
            orderDynamiteButton(0);
        }
        else if(c=='Z')
        {
            orderDynamiteButton(1);
        }
        else
        {
            // Any other character is mapped to a direction through ReplayMode.dicCharDir.
            orderDirection((int)ReplayMode.dicCharDir[c]);
        }
    }
    void orderWaitTime(int delay)
    {
        // While blockMovement is set, tryMove returns early, so a pending direction cannot start
        // until the wait ends.
        blockMovement=true;
        EventManager.instance.addEvent(delay,resumeWaitTime);
    }
    void resumeWaitTime()
    {
        blockMovement=false;
        nextStatus();
    }
    void orderDynamiteButton(int isBig)
    {
        if(isBig==0)
        {
            // A press counts only if the player holds dynamite and the button call reports
            // success; either way the next order follows at once.
            if(dynamiteCount>0)
                if(GameButtonsController.instance.dynamiteButtonClick(this))
                    dynamiteCount--;
        }
        else if(bigDynamiteCount>0)
            if(GameButtonsController.instance.dynamiteBigButtonClick(this))
                bigDynamiteCount--;
        nextStatus();
    }
    void orderDirection(int direction)
    {
        controlsIdle=false;
        controlsDirection=(EDirection)direction;
        // controlsIdle is cleared first so that tryMove may act; if the step is refused, the
        // direction stays pending and finishMoving or somethingChange can retry it.
        tryMove();
        if(!moving)
        {
            cantExecuteMoveOrder=0;
            EventManager.instance.addEvent(200,checkIfNoMoving);
        }
    }

    void checkIfNoMoving()
    {
        if(moving)
        {
            // Once the move has finally started, any slow fade on the present player is cancelled.
            if(Player.instance)Player.instance.animator.SetBool("fadeOffSlow",false);
            return;
        }
        tryMove();
        cantExecuteMoveOrder++;
        // Trace: the fade starts at 11 failures, sounds play at 14, 21, 28 and 35 with volume
        // (n-10)/30 (14 gives about 0.13), and at 40 failures (about 40 × 200 units) the present
        // player dies.
        if(cantExecuteMoveOrder>10)
        {
            float volume=(cantExecuteMoveOrder-10)/30f;
            if(cantExecuteMoveOrder%7==0)
            {
                Debug.Log("Sound: "+volume);
                Sounds.playSound(Sounds.ESound.pastTimeDead,volume);
            }

            if(cantExecuteMoveOrder==11)
            {
                if(Player.instance)Player.instance.animator.SetBool("fadeOffSlow",true);
            }
            if(cantExecuteMoveOrder>=40)
            {
                if(Player.instance)Player.instance.pastDontExistDead();
                return;
            }
        }
        EventManager.instance.addEvent(200,checkIfNoMoving);
    }
    public void tryMove()
    {
        if(moving)return;
        if(controlsIdle)return;
        if(blockMovement)return;
        // The move goes ahead only if the neighbouring tile's tryMove accepts it. On success
        // controlsIdle is set so the same order is not repeated, and nextStatus reads the
        // following order while this step animates.
        moving=tile.getNextTile(controlsDirection).tryMove(this,controlsDirection);
        if(moving)
        {
            controlsIdle=true;
            moving=true;
            // finishMoving clears moving and retries, which picks up a direction read by
            // nextStatus during the step.
            movable.move(controlsDirection,Util.PLAYER_SPEED,finishMoving);
            notifyListeners();
            nextStatus();
        }
    }
    void finishMoving()
    {
        moving=false;
        tryMove();
    }
    public override void somethingChange()
    {
        tryMove();
    }
    void OnDestroy()
    {
        instance=null;
    }

    public void catchDynamite(bool isBig)
    {
        // Collected dynamite only adds to the counts that 'z' and 'Z' orders spend.
        if(isBig)bigDynamiteCount++;
        else dynamiteCount++;
    }
}
