/*
 * Holds the setup and death handling shared by both players. inicialize builds the movement
 * component, a child "Graphics" object with a new sprite renderer and animator, the listener list
 * and the enemy AI. normalDead and squash ignore a second death, play an animation and a sound,
 * and then hand off to the subclass's dead.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;
public abstract class PlayerBase:ElementInterface
{
    public bool _isDead=false;
    public PlayerEnemyIA enemyIA;
    public Movable movable{get;set;}
    public List<ElementInterface> listeners;
    public Animator animator{get;set;}
    protected int timeLastElementCatch=0;

    protected void inicialize(EElement type)
    {
        this.type=type;
        group=EElementGroup.player;
        movable=gameObject.AddComponent<Movable>();
        // The root's own renderer is replaced by the child's, so sprite colour and animation live
        // on the "Graphics" object.
        Destroy(spriteRenderer);

        GameObject so=new GameObject("Graphics");
        so.transform.parent=transform;
        spriteRenderer=so.AddComponent<SpriteRenderer>();
        animator=so.AddComponent<Animator>();
        so.transform.localPosition=Vector3.zero;

        animator.runtimeAnimatorController=GameData.instance.playerAnimator;
        listeners=new List<ElementInterface>();
        enemyIA=gameObject.AddComponent<PlayerEnemyIA>();
    }
    public void set20msInvulnerableToEnemiesBeforeMove()
    {
        // This marks the start of the window in which tryMove treats enemy contact as harmless,
        // lasting PLAYER_SPEED+20 units.
        timeLastElementCatch=EventManager.instance.gameTime;
    }
    public override void explode()
    {
        normalDead();
    }
    public void normalDead()
    {
        if(_isDead)return;
        animator.SetTrigger("dead");
        Sounds.playSound(Sounds.ESound.playerDead);
        dead();
    }
    public void squash()
    {
        if(_isDead)return;
        animator.SetTrigger("squash");
        Sounds.playSound(Sounds.ESound.playerDead);
        dead();
    }
    public void pastDontExistDead()
    {
        // Unlike the other deaths, this one has no _isDead guard and no animation trigger.
        Sounds.playSound(Sounds.ESound.disappear);
        dead();
    }

    public void notifyListeners()
    {
        if(listeners.Count==0)return;
        // Listeners are copied to an array so the loop does not depend on the list staying
        // unchanged during somethingChange.
        ElementInterface[] elementsToUpdate=listeners.ToArray();
        foreach(ElementInterface ei in elementsToUpdate)
            ei.somethingChange();
    }

    protected abstract void dead();
}
