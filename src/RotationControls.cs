/*
 * Measures a two-finger pinch while the player control is idle, exposing scale as the per-frame
 * change in finger distance. Any other touch count, or a busy player, ends the gesture.
 */
using UnityEngine;

public class RotationControls : MonoBehaviour
{

    public int numTouches;

    private float _scale;

    public float scale { get { return _scale; } }

    private bool _scaling;

    public bool scaling { get { return _scaling; } }

    private float _distanceAnt;

    private Vector2 lastTouchLocation1;
    private Vector2 lastTouchLocation2;

    private float _pixelInches;
    private PlayerControl playerControl;

    private void Awake()
    {
        // Positions are divided by the square root of the screen area, e.g. 1920 by 1080 gives
        // 1440, so distances depend less on screen size.
        _pixelInches = Mathf.Sqrt(Screen.width * Screen.height);
    }

    private void Start()
    {
        if (Player.instance)
            playerControl = Player.instance.GetComponent<PlayerControl>();
    }

    void Update()
    {
        numTouches = Input.touchCount;
        if (numTouches != 2 || !playerControl || !playerControl.idle)
        {
            _scaling = false;
            return;
        }

        // The first frame of a pinch only records the baseline distance with scale 0; later frames
        // report the change in distance, e.g. 0.5 to 0.6 gives 0.1.
        if (_scaling)
        {
            Touch touch0 = (Touch)Input.touches.GetValue(0);
            Touch touch1 = (Touch)Input.touches.GetValue(1);

            Vector2 newTouch0 = new Vector2(touch0.position.x, Screen.height - touch0.position.y) / _pixelInches;
            Vector2 newTouch1 = new Vector2(touch1.position.x, Screen.height - touch1.position.y) / _pixelInches;


            float distanceActual = Vector2.Distance(newTouch0, newTouch1);
            _scale = distanceActual - _distanceAnt;
            _distanceAnt = distanceActual;
            lastTouchLocation1 = newTouch0;
            lastTouchLocation2 = newTouch1;
        }
        else
        {
            _scaling = true;
            _scale = 0;
            Touch touch0 = (Touch)Input.touches.GetValue(0);
            Touch touch1 = (Touch)Input.touches.GetValue(1);

            lastTouchLocation1 = new Vector2(touch0.position.x, Screen.height - touch0.position.y) / _pixelInches;
            lastTouchLocation2 = new Vector2(touch1.position.x, Screen.height - touch1.position.y) / _pixelInches;

            _distanceAnt = Vector2.Distance(lastTouchLocation1, lastTouchLocation2);
        }
    }

    /// <summary>
    /// Rebinds to the new player's control after a level load replaces the player.
    /// </summary>
    public void assignPlayerControl()
    {
        playerControl = Player.instance.GetComponent<PlayerControl>();
    }
}
