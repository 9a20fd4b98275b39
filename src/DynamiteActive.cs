using Common;
using UnityEngine;

/// <summary>
/// Lit dynamite, laid on a player's tile beside the player (a child of the tile, not its
/// element). Its fuse bips every BIP_TIME and it explodes after FUSE_BIPS bips.
/// </summary>
public class DynamiteActive : ElementInterface {
    const int BIP_TIME = 500;
    const int FUSE_BIPS = 4;

    int bips;

    protected virtual string spritePath => "Sprites/Elements/Dynamite/dynamiteActive";
    protected virtual bool big => false;

    public override void inicialize() {
        group = EElementGroup.nothing;
        spriteRenderer.sprite = Resources.Load<Sprite>(spritePath);
    }

    public void startInTile(PlayerBase player) {
        tile = player.tile;
        transform.SetParent(tile.transform, false);
        // Between the tile (z 0) and the player (z -1).
        transform.localPosition = new Vector3(0, 0, -0.5f);
        Instantiate(GameData.instance.dynamiteBlack).transform.SetParent(transform, false);
        bip();
    }

    void bip() {
        if (bips == FUSE_BIPS) {
            DestroyImmediate(gameObject);
            Bomb.explosion(tile, big);
            return;
        }
        bips++;
        Sounds.playSound(Sounds.ESound.bip);
        EventManager.instance.addEvent(BIP_TIME, bip);
    }
}
