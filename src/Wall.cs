/*
 * Wall with group nothing, using one sprite that is loaded on first use and shared by all walls.
 */
using Common;
using UnityEngine;

public class Wall : ElementInterface {
    private static Sprite spriteWall;

    public override void inicialize() {
        group = EElementGroup.nothing;
        if (spriteWall == null) {
            spriteWall = Resources.Load<Sprite>("Sprites/World/wall");
        }
        spriteRenderer.sprite = spriteWall;
    }
}
