/// <summary>
/// An egg that leaves a gem when it breaks.
/// </summary>
public class EggGem : Egg {
    protected override string spritePath => "Sprites/Elements/Eggs/eggGem";
    protected override EElement content => EElement.diamond;
    protected override Sounds.ESound breakSound => Sounds.ESound.eggGem;
}
