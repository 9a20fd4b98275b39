namespace Common
{
    /// <summary>
    /// Clockwise from left, so (dir + 1) % 4 is the next direction.
    /// </summary>
    public enum EDirection
    {
        left,
        up,
        right,
        down
    }
}
