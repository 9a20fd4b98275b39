/*
 * A level's exit tile that blocks every element until open() sets the animator's "open" flag and
 * marks it open. After that, a player stepping onto it ends the level through
 * Player.instance.finish() and then makes the base move. The static instance holds the last door
 * woken and is cleared when that door is destroyed.
 */
using UnityEngine;
using Common;

public class Door : Tile {
    public static Door instance;

    private static RuntimeAnimatorController doorAnimator;

    public bool isOpen = false;

    Animator animator;

	void Awake() {
        base.Awake();

        instance = this;

        animator = gameObject.AddComponent<Animator>();

        if (doorAnimator == null) {
            doorAnimator = Resources.Load<RuntimeAnimatorController>("Animators/Door1");
        }

        animator.runtimeAnimatorController = doorAnimator;

        enemyCanMove = false;
    }

    public void open() {
        animator.SetBool("open", true);

        isOpen = true;
    }

    void OnDestroy() {
        instance = null;
    }

    public override bool tryMove(ElementInterface elementInterface, EDirection direction, int arg = 0) {
        if ((elementInterface.type == EElement.player) && (isOpen)) {
            Player.instance.finish();
        } else {
            return false;
        }

        return base.tryMove(elementInterface, direction, arg);
    }
}
