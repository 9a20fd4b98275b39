/// <summary>
/// Something that re-checks its state when a neighbour changes.
/// </summary>
public interface ICanChange
{
    void somethingChange();
}
