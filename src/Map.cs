/*
 * Holds the level's tile grid as a static array shared by all code.
 */
using UnityEngine;
using Common;

public class Map
{
	public static Tile[,] map;
}
