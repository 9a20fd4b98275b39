/// <summary>
/// A dynamite pickup with its own sprite that grants big dynamite.
/// </summary>
public class DynamiteBig : Dynamite {
    protected override string spritePath => "Sprites/Elements/Dynamite/dynamiteBig";
    protected override bool big => true;
}
