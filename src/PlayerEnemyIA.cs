/*
 * Searches a 19 by 19 window centred on this object's tile, breadth first, for the nearest
 * reachable Enemy2 within 8 steps, then gives that enemy up to three directions leading back
 * toward this object. expand stamps cells in logicMap with their search layer, and backDirection
 * walks those stamps backwards from the enemy. Searches are throttled by game time and skipped
 * while an enemy is assigned.
 */
using UnityEngine;
using Common;
using System.Collections.Generic;

public class PlayerEnemyIA : MonoBehaviour
{
    private const int MAX_DIRECTION_SAVE = 3;
	private const int MAX_TIME_BETWEEN_SEARCHS = 500;
	public const int MAX_SEARCH = 9;
	/// <summary>
	/// Equals 2 * MAX_SEARCH + 1, so the deepest cell a search touches (9 steps from centre index
	/// 9) lands at index 0 or 18.
	/// </summary>
	public const int LOGIC_MAP_SIZE = 19;

	private int[,]                  logicMap;
    private int                     initNum;
	private List<Point>				nextPointsToExpand;
    public  Enemy2 					enemyFollowingPlayer;
	private bool 					enc;

	private int 					lastSearch;

	public ElementInterface         selfElement;

	private static Dictionary<EDirection, EDirection> dicNextDirection = new Dictionary<EDirection, EDirection>()
	{
		{EDirection.up, EDirection.left},
		{EDirection.left, EDirection.right},
		{EDirection.right, EDirection.down}
	};

	void Awake()
    {
        selfElement = GetComponent<ElementInterface>();
		logicMap = new int[LOGIC_MAP_SIZE, LOGIC_MAP_SIZE];
		for(int k = 0; k < LOGIC_MAP_SIZE; k++)
		{
			for(int t = 0; t < LOGIC_MAP_SIZE; t++)
			{
				logicMap[k, t] = 0;
			}
		}
		// The first search adds 129, giving initNum 1, so each cell of the zero-filled map counts
		// as unreached.
		initNum = -128;
		lastSearch = -MAX_TIME_BETWEEN_SEARCHS;
	}

	public void findEnemies()
	{
		if(enemyFollowingPlayer) return;
		if(!Player.instance) return;

		if(EventManager.instance.gameTime - lastSearch < MAX_TIME_BETWEEN_SEARCHS) return;

		lastSearch = EventManager.instance.gameTime;


		// Each search adds 129 to initNum, so stamps from this search run from initNum to initNum
		// + 8. A cell counts as reached when its stamp is from this search.
		initNum += 129;
		int num = initNum;
		nextPointsToExpand = new List<Point>();
		nextPointsToExpand.Add(new Point(MAX_SEARCH, MAX_SEARCH));
		enc = false;

		do
		{
			List<Point> points = nextPointsToExpand;
			nextPointsToExpand = new List<Point>();
			foreach(Point current in points)
			{
                expand(current.x, current.y, num);
				if(enc) break;
			}
			num++;
		}while(nextPointsToExpand.Count != 0 && !enc);
	}

	private void expand(int x, int y, int num)
	{
		// Depth is num - initNum; a cell already stamped this search, or reached at depth 9 or
		// more, is not expanded.
		if(logicMap[x, y] >= initNum || num - initNum >= MAX_SEARCH) return;

		Tile tile = selfElement.tile;

		Point mapPoint;
		mapPoint.x = x + tile.pos.x - MAX_SEARCH;
		mapPoint.y = y + tile.pos.y - MAX_SEARCH;
		Tile t = Map.map[mapPoint.x, mapPoint.y];
		// The start cell is the searcher's own tile, so the walkability and occupant checks skip
		// it.
		if(num != initNum)
		{
			if(!t.enemyCanMove) return;
			if(t.element)
			{
				// Any other occupant blocks the cell; the first Enemy2 reached ends the search
				// through enc.
				if(t.element.type != EElement.enemy2) return;
                founded(x, y, num, (Enemy2)t.element);
				logicMap[x, y] = num;
				enc = true;
				return;
			}
		}

		logicMap[x, y] = num;
		for(int k = (int)EDirection.left; k < 4; k++)
		{
			nextPointsToExpand.Add(new Point(
				x + UtilTiled.dicDirectionX[((EDirection)k)],
				y + UtilTiled.dicDirectionY[((EDirection)k)]));
		}
	}

    private void founded(int x, int y, int lastNum, Enemy2 enemy)
    {
		enemy.playerDirections.Clear();
		backDirection(x, y, lastNum, enemy._lastDirection, ref enemy.playerDirections);
		enemy.following = this;
    }

    private void backDirection(int x, int y, int num, EDirection lastDir, ref List<EDirection> directions)
    {
		// Candidate directions follow dicNextDirection from up, each rotated relative to lastDir
		// via Enemy.dicDirRelative; a neighbour stamped one layer earlier is one step closer to
		// the searcher.
		for(EDirection dir = EDirection.up; dir <= EDirection.right; dir = dicNextDirection[dir])
		{
			EDirection d = (EDirection)(((int)lastDir + Enemy.dicDirRelative[dir])%4);
			if(logicMap[x + UtilTiled.dicDirectionX[d],
			         	y + UtilTiled.dicDirectionY[d]] == num - 1)
			{
				directions.Add(d);
				// Only one path is followed: it stops after MAX_DIRECTION_SAVE (3) directions or
				// at the start layer.
				if(directions.Count >= MAX_DIRECTION_SAVE || num - 1 == initNum) break;
				backDirection(x + UtilTiled.dicDirectionX[d],
				              y + UtilTiled.dicDirectionY[d], 
				              num - 1, d, ref directions);
				break;
			}
		}
    }

    private void printLogicMap()
    {
        Debug.Log("InitNum: " + initNum);
        string str = "";
        for (int k = LOGIC_MAP_SIZE-1; k >= 0; k--)
        {
            for (int t = 0; t < LOGIC_MAP_SIZE; t++)
            {
                // Rows print from the highest y down; cells not stamped this search show as X,
                // others as their depth.
                if (logicMap[t, k] - initNum < 0) str += "X ";
                else str += (logicMap[t, k] - initNum) + " ";
            }
            str += "\n";
        }
        Debug.Log(str);
    }
}
