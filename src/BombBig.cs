/// <summary>
/// A bomb with its own sprite, exploding a 5x5 square.
/// </summary>
public class BombBig : Bomb {
    protected override string spritePath => "Sprites/Elements/Bombs/bombBig";
    protected override bool big => true;
}
