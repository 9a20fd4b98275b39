/*
 * A map cell that records its grid position, kind and at most one occupying element. It answers
 * whether something may move into it and finds surrounding cells in Map.map for change
 * notifications and area lookups.
 */
using UnityEngine;

public class Tile : MonoBehaviour, ICanChange
{
    public EMapTile type;
    public SpriteRenderer spriteRenderer;
    public Common.Point pos;

    public ElementInterface element;

    public bool enemyCanMove;

    public void Awake()
    {
        spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
        enemyCanMove = true;
    }

    public virtual void inicialize(Common.Point pos, EMapTile type)
    {
        this.type = type;
        this.pos = pos;
    }

    public virtual bool tryMove(ElementInterface elementInterface, Common.EDirection direction, int arg = 0)
    {
        // An empty tile always accepts; an occupied one defers to its element's tryMove.
        return element == null || element.tryMove(elementInterface, direction, arg);
    }

    public Tile getNextTile(Common.EDirection direction)
    {
        return Map.map[pos.x + Common.UtilTiled.dicDirectionX[direction], pos.y + Common.UtilTiled.dicDirectionY[direction]];
    }

    /// <summary>
    /// Neighbours' elements are told through zero-delay events on EventManager rather than called
    /// directly; this tile's own element is not notified.
    /// </summary>
    public virtual void notifyOtherSomethingChange()
    {
        Tile[] adjTiles = getNearTiles();
        foreach (Tile t in adjTiles)
        {
            if (t.element != null)
                Common.EventManager.instance.addEvent(0, t.element.somethingChange);
        }
    }

    public virtual void somethingChange()
    {
        if (element)
            element.somethingChange();
    }

    /// <summary>
    /// Slots 0 to 3 hold the orthogonal neighbours in direction order, and slots 4 to 7 the
    /// diagonal made with the next direction, wrapping by modulo 4. Indexes are unchecked, so the
    /// tile must not lie on the map edge.
    /// </summary>
    public Tile[] getNearTiles()
    {
        Tile[] res = new Tile[8];

        int index = 0;
        for (Common.EDirection dir = Common.EDirection.left; dir <= Common.EDirection.down; dir++)
        {
            res[index] = Map.map[pos.x + Common.UtilTiled.dicDirectionX[dir], pos.y + Common.UtilTiled.dicDirectionY[dir]];
            Common.EDirection dir2 = (Common.EDirection)(((int)dir + 1) % 4);
            res[index + 4] = Map.map[pos.x + Common.UtilTiled.dicDirectionX[dir] + Common.UtilTiled.dicDirectionX[dir2], pos.y + Common.UtilTiled.dicDirectionY[dir] + Common.UtilTiled.dicDirectionY[dir2]];
            index++;
        }

        return res;
    }

    /// <summary>
    /// For direction d with next direction e, six slots hold p+d, p+d+e, p+d+2e, p+2d, p+2d+e and
    /// p+2d+2e. A slot stays null when a cell it would step from is solid, so callers must skip
    /// nulls.
    /// </summary>
    public Tile[] getNearTilesX2()
    {
        Tile[] res = new Tile[24];

		int index = 0;

		for (Common.EDirection dir = Common.EDirection.left; dir <= Common.EDirection.down; dir++)
		{
            int indexRes = index * 6;
			res[indexRes] = Map.map[pos.x + Common.UtilTiled.dicDirectionX[dir], pos.y + Common.UtilTiled.dicDirectionY[dir]];
            Common.EDirection dir2 = (Common.EDirection)(((int)dir + 1) % 4);

            res[indexRes + 1] = Map.map[res[indexRes].pos.x + Common.UtilTiled.dicDirectionX[dir2], res[indexRes].pos.y + Common.UtilTiled.dicDirectionY[dir2]];

            if (res[indexRes + 1].type != EMapTile.solid)
            {
                res[indexRes + 2] = Map.map[res[indexRes + 1].pos.x + Common.UtilTiled.dicDirectionX[dir2], res[indexRes + 1].pos.y + Common.UtilTiled.dicDirectionY[dir2]];
                if (res[indexRes + 2].type != EMapTile.solid)
                {
                    res[indexRes + 5] = Map.map[res[indexRes + 2].pos.x + Common.UtilTiled.dicDirectionX[dir], res[indexRes + 2].pos.y + Common.UtilTiled.dicDirectionY[dir]];
                }
                res[indexRes + 4] = Map.map[res[indexRes + 1].pos.x + Common.UtilTiled.dicDirectionX[dir], res[indexRes + 1].pos.y + Common.UtilTiled.dicDirectionY[dir]];
            }

            if (res[indexRes].type != EMapTile.solid)
			{
                res[indexRes + 3] = Map.map[res[indexRes].pos.x + Common.UtilTiled.dicDirectionX[dir], res[indexRes].pos.y + Common.UtilTiled.dicDirectionY[dir]];
			}

			index++;
		}

        return res;
    }

    public void explode()
    {
		// Neighbours are notified only when there was an element to explode.
		if (element)
        {
            element.explode();
            notifyOtherSomethingChange();
		}
    }
}
