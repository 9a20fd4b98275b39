/// <summary>
/// Lit dynamite with its own sprite whose blast covers 5x5 tiles.
/// </summary>
public class DynamiteBigActive : DynamiteActive {
    protected override string spritePath => "Sprites/Elements/Dynamite/dynamiteBigActive";
    protected override bool big => true;
}
