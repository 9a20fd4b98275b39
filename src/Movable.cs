/*
 * Animates an element one tile in a direction on the game clock kept by EventManager. move
 * switches tile ownership at once, and Update interpolates the transform. An event scheduled after
 * totalTime snaps to the target, notifies neighbours and runs the callback.
 */
using UnityEngine;
using Common;

public class Movable : MonoBehaviour
{
    Point from;
    Point to;

    Vector2 fromVector2;
    Vector2 toVector2;

    int _totalTime;
    System.Action _callBack;
    int _movingStartTime;
    float movingPosition
    {
        // Fraction of the move done, e.g. start 100, gameTime 150 and total 200 give 0.25;
        // Vector2.Lerp clamps values past 1.
        get { return (float)(EventManager.instance.gameTime - _movingStartTime) / _totalTime; }
    }
    public bool isMoving;
    EDirection _direction;
    ElementInterface element;


    private void Awake()
    {
        _movingStartTime = -1;
        element = GetComponent<ElementInterface>();
    }

    public void Update()
    {
        if (!isMoving)
            return;

        Vector3 newVector3 = Vector2.Lerp(fromVector2, toVector2, movingPosition);
        newVector3.z = transform.position.z;
        transform.position = newVector3;
    }

    public void move(EDirection direction, int totalTime, System.Action callBack)
    {
        _direction = direction;
        from = element.tile.pos;
        setDirection();
        _totalTime = totalTime;
        _callBack = callBack;

        fromVector2 = from.toVector2();
        toVector2 = to.toVector2();

        startMove();
        EventManager.instance.addEvent(totalTime, finishMove);
    }

    void startMove()
    {
        isMoving = true;
        _movingStartTime = EventManager.instance.gameTime;

        Tile fromTile = Map.map[from.x, from.y];
        Tile toTile = Map.map[to.x, to.y];

        if (!fromTile.element)
        {
            Debug.LogWarning("No Deberia");
            return;
        }

        // Only clears the source tile if it still holds this object, so an element that has
        // already moved in is not erased.
        if (fromTile.element.gameObject == this.gameObject)
            fromTile.element = null;
        toTile.element = element;
        element.tile = toTile;

        fromTile.notifyOtherSomethingChange();
        toTile.notifyOtherSomethingChange();

        transform.parent = toTile.transform;
    }

    void finishMove()
    {
        isMoving = false;
        Map.map[from.x, from.y].notifyOtherSomethingChange();

        Map.map[to.x, to.y].notifyOtherSomethingChange();

        transform.position = new Vector3(to.x, to.y, transform.position.z);
        // The callback runs only if its target MonoBehaviour has not been destroyed, using Unity's
        // null check.
        if ((MonoBehaviour)_callBack.Target)
            _callBack.Invoke();
    }

    void setDirection()
    {
        to.x = from.x + UtilTiled.dicDirectionX[_direction];
        to.y = from.y + UtilTiled.dicDirectionY[_direction];
    }
}
