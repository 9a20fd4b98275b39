/*
 * A pressure plate that counts, per colour, how many buttons exist and how many are held, and
 * drives SwitchBlock through those counts. Any non-enemy element that moves onto it presses it.
 * When every button of its colour is pressed, all blocks of that colour open. When a queued
 * somethingChange finds its tile empty, the button releases and closes that colour's blocks again.
 */
using Common;
using System.Collections.Generic;
using UnityEngine;

//Botão que ativa o bloco
public class SwitchButton : Tile {
    static Sprite[] switchSprites;

    public int connection;

    Animator animator;
    bool pressed;

    public static int[] buttonsCount = new int[3];
    public static int[] buttonsPressed = new int[3];

    void Awake() {
        base.Awake();

        enemyCanMove = true;
    }

    public override void inicialize(Point pos, EMapTile type) {
        base.inicialize(pos, type);

        connection = (int)type - ((int)EMapTile.switchRed);

        if (switchSprites == null) {
            switchSprites = Resources.LoadAll<Sprite>("Sprites/Elements/Switch/switch");
        }

        // The sheet holds four sprites per colour, and this takes the first of the colour's group;
        // for example, colour 1 uses index 4.
        spriteRenderer.sprite = switchSprites[connection * 4];

        animator = gameObject.AddComponent<Animator>();

        animator.runtimeAnimatorController =  Resources.Load<RuntimeAnimatorController>("Animators/Switch" + connection);

        animator.SetBool("pressed", false);

        if (SwitchBlock.blocks[connection] == null) {
            SwitchBlock.blocks[connection] = new List<SwitchBlock>();
        }

        // The count rises once per initialised button and is what pressButton compares against.
        buttonsCount[connection] += 1;
    }

    public override bool tryMove(ElementInterface elementInterface, EDirection direction, int arg = 0) {
        bool returnTryMove = base.tryMove(elementInterface, direction, arg);

        // Presses only after the base move succeeds, and never twice without a release in between.
        if ((elementInterface.group != EElementGroup.enemy) && (returnTryMove) && (!pressed)) {
            pressButton();
        }

        return returnTryMove;
    }

    void pressButton() {
        pressed = true;

        buttonsPressed[connection] += 1;

        // With two red buttons, the first press gives 1 of 2 and nothing opens; the second gives 2
        // of 2 and disableAll opens the red blocks.
        if (buttonsPressed[connection] >= buttonsCount[connection]) {
            SwitchBlock.disableAll(connection);
        }

        animator.SetBool("pressed", true);
    }

    void releaseButton() {
        pressed = false;

        buttonsPressed[connection] -= 1;

        // A single release closes the colour again, even while other buttons of that colour stay
        // pressed.
        if (!SwitchBlock.blocksActive[connection]) {
            SwitchBlock.activeAll(connection);
        }

        animator.SetBool("pressed", false);
    }

    public override void somethingChange() {
        base.somethingChange();

        if ((pressed) && (element == null)) {
            releaseButton();
        }
    }

    public override void notifyOtherSomethingChange() {
        base.notifyOtherSomethingChange();

        EventManager.instance.addEvent(0, somethingChange);
    }
}
