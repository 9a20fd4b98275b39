/// <summary>
/// A bomb that also goes off when a player or an enemy comes next to it.
/// </summary>
public class BombProximity : Bomb {
    protected override string spritePath => "Sprites/Elements/Bombs/bombProximity";

    public override void somethingChange() {
        base.somethingChange();
        foreach (Tile t in tile.getNearTiles()) {
            if (t.element && Util.isGroup(t.element.group, EElementGroup.player | EElementGroup.enemy)) {
                goOff();
                return;
            }
        }
    }
}
