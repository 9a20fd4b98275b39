/*
 * Abstract base for objects placed on map tiles. createElement builds a GameObject, adds the
 * component type looked up in Data.dicElementTypeOf plus a SpriteRenderer, links it both ways with
 * its Tile, then calls inicialize. By default it refuses moves, and explode unlinks the tile
 * before destroying the object.
 */
using UnityEngine;

public abstract class ElementInterface : MonoBehaviour, ICanChange
{
    public Tile tile;
    public SpriteRenderer spriteRenderer;
    public bool moving;
    public EElement type;
    public EElementGroup group;

    public abstract void inicialize();

    public virtual bool tryMove(ElementInterface elementInterface, Common.EDirection direction, int arg = 0)
    {
        return false;
    }

    public virtual void explode()
    {
        tile.element = null;
        DestroyImmediate(gameObject);
    }

    public virtual void playerCatchIt(PlayerBase player)
    {
        player.set20msInvulnerableToEnemiesBeforeMove();
    }

    protected virtual void finishMoveCallback()
    {

    }

    public virtual void somethingChange()
    {

    }

    /// <summary>
    /// With a null tile the object gets no parent, so the local position set below is in world
    /// space.
    /// </summary>
    public static ElementInterface createElement(Tile tile, EElement type)
    {
        GameObject obj = new GameObject(type.ToString());
        ElementInterface ei = (ElementInterface)obj.AddComponent(Data.dicElementTypeOf[type]);
        ei.spriteRenderer = obj.AddComponent<SpriteRenderer>();


        ei.tile = tile;
        ei.type = type;
        if (tile != null)
        {
            obj.transform.parent = tile.transform;
            tile.element = ei;
        }

        obj.transform.localPosition = new Vector3(0, 0, -1);
        ei.inicialize();

        return ei;
    }
}
