/*
 * Draws and animates edges on a tile's sprite through the shader vector _Sides, which has one
 * component for each side: left, up, right and down. updateBorders checks the four neighbours and
 * sets each side to 0 where a border is wanted and to -0.1 elsewhere, using a
 * MaterialPropertyBlock. animateBorder instead turns on Update, which grows one chosen side over
 * about a quarter second and then turns Update off. When destroyed, it asks grass on nearby tiles
 * to recompute their borders.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;

public class TileBorder : MonoBehaviour {
    /// <summary>
    /// A side gets a border when the neighbour's tile type is in this set and no wall or grass
    /// stands on that tile.
    /// </summary>
    static HashSet<EMapTile> hashSetBorders = new HashSet<EMapTile>() { EMapTile.nothing, EMapTile.door, EMapTile.timeMachine, EMapTile.switchBlue, EMapTile.switchRed, EMapTile.switchYellow, EMapTile.teleportEntrance, EMapTile.teleportExit };
    static HashSet<EElement> hashSetBordersElements = new HashSet<EElement>() { EElement.wall, EElement.grass };

    SpriteRenderer sr;
    Tile tile;
    float _from = 0;
    float _to = 0;
    public float _time = 0;
    MaterialPropertyBlock block;

    EDirection direction;


    void Awake() {
        sr = GetComponent<SpriteRenderer>();
        enabled = false;
        // The tile is read only once, here; if it is null at wake, updateBorders does nothing.
        tile = GetComponent<ElementInterface>().tile;

        block = new MaterialPropertyBlock();
        block.SetVector("_Sides", new Vector4(-0.1F, -0.1F, -0.1F, -0.1F));
        sr.SetPropertyBlock(block);
    }

    void Update() {
        // The animation takes about 0.26 s to go from 0 to 1; the frame that reaches _to is its
        // last.
        _time += Time.deltaTime / 0.26F;

        // At 60 fps each frame adds about 0.064, so _time passes 0.999 on the 16th frame, where it
        // is clamped and Update stops.
        if (_time > _to) {
            _time = _to;
            enabled = false;
        }

        Vector4 varyingValues = block.GetVector("_Sides");

        // Any direction other than left, up or right writes the down component.
        if (direction == EDirection.left) {
            // The side grows as _to times _time, so it ends near 0.998 rather than 0.999.
            varyingValues.x = _to * _time;
        } else if (direction == EDirection.up) {
            varyingValues.y =  _to * _time;
        } else if (direction == EDirection.right) {
            varyingValues.z = _to * _time;
        } else {
            varyingValues.w = _to * _time;
        }

        block.SetVector("_Sides", varyingValues);
        sr.SetPropertyBlock(block);
    }

    public void updateBorders() {
        if (tile == null) {
            return;
        }

        bool[] hasBorder = new bool[4];
        int count = 0;

        // The loop runs in enum order left, up, right, down, matching the x, y, z, w order of
        // setBorders. getNextTile must return a tile on every side, since its result is used
        // without a null check.
        for (EDirection direction = EDirection.left; direction <= EDirection.down; direction++) {
            Tile tile = this.tile.getNextTile(direction);
            ElementInterface element = tile.element;

            hasBorder[count] = (hashSetBorders.Contains(tile.type)) && ((element == null) || (!hashSetBordersElements.Contains(element.type)));

            count += 1;
        }

        setBorders(hasBorder[0], hasBorder[1], hasBorder[2], hasBorder[3]);
    }

    public void setBorders(bool left, bool up, bool right, bool down) {
        block.SetVector("_Sides", new Vector4(left ? 0 : -0.1F, up ? 0 : -0.1F, right ? 0 : -0.1F, down ? 0 : -0.1F));
        sr.SetPropertyBlock(block);
    }

    public void animateBorder(EDirection direction) {
        this.direction = direction;
        // Restarts from 0 on each call and overwrites any animation in progress, so only one side
        // animates at a time.
        _to = 0.999F;
        _time = 0;
        enabled = true;
    }

    void OnDestroy() {
        // Neighbouring grass recomputes its borders, because its sides depend on what stood on
        // this tile.
        foreach (Tile tile in tile.getNearTiles()) {
            if ((tile.element != null) && (tile.element.type == EElement.grass)) {
                ((Grass)tile.element).tileBorder.updateBorders();
            }
        }
    }
}
