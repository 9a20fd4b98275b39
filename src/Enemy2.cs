using Common;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An enemy that comes after the player: at each step without a path it asks the player's
/// PlayerEnemyIA for one (findEnemies fills playerDirections and sets following when it is within
/// reach) and walks it; without one it walks as an Enemy.
/// </summary>
public class Enemy2 : Enemy {
    public List<EDirection> playerDirections = new List<EDirection>();
    public PlayerEnemyIA following;

    protected override string spritePath => "Sprites/Elements/Enemies/enemy2";
    protected override RuntimeAnimatorController animatorController => GameData.instance.enemy2Animator;

    protected override void step() {
        if (playerDirections.Count == 0) {
            stopFollowing();
            // The player drops its enemyIA on its way out through the door.
            if (Player.instance && Player.instance.enemyIA) {
                Player.instance.enemyIA.findEnemies();
            }
        }
        if (following && playerDirections.Count > 0) {
            following.enemyFollowingPlayer = this;
            spriteRenderer.material = GameData.instance.enemy2FollowMaterial;
            EDirection direction = playerDirections[0];
            playerDirections.RemoveAt(0);
            if (tryStep(direction)) {
                return;
            }
        }
        stopFollowing();
        base.step();
    }

    void stopFollowing() {
        if (following) {
            following.enemyFollowingPlayer = null;
        }
        following = null;
        playerDirections.Clear();
        spriteRenderer.material = GameData.instance.spritesDefault;
    }
}
