/*
 * Lookup tables that turn an EDirection into a one-tile step along the grid's x and y axes.
 */
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Grid step of each direction; world y grows upwards.
    /// </summary>
    public static class UtilTiled
    {
        public static Dictionary<EDirection, int> dicDirectionX = new Dictionary<EDirection, int>
        {
            {EDirection.left, -1}, {EDirection.up, 0}, {EDirection.right, 1}, {EDirection.down, 0}
        };

        /// <summary>
        /// Down is -1 because y grows upwards: up from (2,3) leads to (2,4).
        /// </summary>
        public static Dictionary<EDirection, int> dicDirectionY = new Dictionary<EDirection, int>
        {
            {EDirection.left, 0}, {EDirection.up, 1}, {EDirection.right, 0}, {EDirection.down, -1}
        };
    }
}
