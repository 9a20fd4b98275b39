/*
 * Tracks which movement direction the player is asking for and whether any input is held, from
 * on-screen pads, bound keyboard keys and joystick axes. The pad button handlers feed buttonDown
 * and buttonUp, while the static getStatus polls the bound keys and axes whenever no pad button is
 * active. Both the key and axis bindings come from the first twelve slots of Data.keyControls and
 * are rebuilt when a joystick first appears. A shared timestamp hides the pads during keyboard use
 * or one-handed pad use and shows them again three seconds later. Awake must run before getStatus,
 * because getStatus reads the static instance and dictionaries that Awake fills.
 */
using System.Collections.Generic;
using UnityEngine;

public class Controls : MonoBehaviour
{
    /// <summary>
    /// Last direction chosen by a pad button or polled key; getStatus returns it even when idle is
    /// true.
    /// </summary>
    public Common.EDirection _direction;
    /// <summary>
    /// True when no pad button is steering; getStatus only polls keys and axes while it is true.
    /// </summary>
    public bool idle;
    public static Controls instance;
    /// <summary>
    /// Time of the last release or key press that starts the three-second reshow countdown;
    /// Mathf.Infinity stops the countdown and Mathf.NegativeInfinity makes the next Update fire it.
    /// </summary>
    private float _lastButtonTouchTime;
    /// <summary>
    /// Two pad pairs set in the inspector; Data.controlType picks which pair becomes leftPad and
    /// rightPad.
    /// </summary>
    public Pad leftPadTogether, rightPadTogether, leftPadSeparated, rightPadSeparated;  
    public Pad leftPad { get; set; }
    public Pad rightPad { get; set; }
    /// <summary>
    /// Number of pad buttons held now; buttonUp only lowers it while it is above zero.
    /// </summary>
    public int buttonsDown;

    /// <summary>
    /// Key-to-direction map built from slots 0-11 of Data.keyControls, read by getStatus.
    /// </summary>
    private static Dictionary<KeyCode, Common.EDirection> dicMovementKeycodes;
    /// <summary>
    /// Axis-name-to-direction map; it stays null unless a joystick is connected and at least one
    /// slot holds an axis code.
    /// </summary>
    private static Dictionary<string, Common.EDirection> dicMovementAxis;

    /// <summary>
    /// True while one pad is hidden because the player is using only the other, in the together
    /// layout.
    /// </summary>
    public bool isOnlyOneControl { get; set; }
    /// <summary>
    /// Which pad in the together layout was touched last; a change of side updates the camera
    /// limits.
    /// </summary>
    public bool lastWasLeftControls { get; set; }

    /// <summary>
    /// Sets the static instance, turns on the pad pair for the saved control type and builds the
    /// bindings before any Start or getStatus call needs them.
    /// </summary>
    void Awake()
    {
        instance = this;

        if (Data.controlType == 0)
        {
            leftPad = leftPadTogether;
            rightPad = rightPadTogether;
        }
        else
        {
            leftPad = leftPadSeparated;
            rightPad = rightPadSeparated;
        }
        leftPad.gameObject.SetActive(true);
        rightPad.gameObject.SetActive(true);
        initKeycodesDictionary();
    }

    /// <summary>
    /// Rebuilds both binding maps from scratch. It runs from Awake and again from Update when a
    /// joystick appears, so axis slots that were skipped earlier get added.
    /// </summary>
    public void initKeycodesDictionary()
    {
        dicMovementKeycodes = new Dictionary<KeyCode, Common.EDirection>();
        dicMovementAxis = null;
        // The connection state is recorded here so Update can tell when a joystick is plugged in
        // later.
        joysticConected = Input.GetJoystickNames().Length >= 1;

        for (int i = 0; i < 12; i++)
        {
            // Empty slots are skipped, and a key already bound keeps the direction of its first
            // slot.
            if (Data.keyControls[i] == KeyCode.None || dicMovementKeycodes.ContainsKey(Data.keyControls[i]))
                continue;

            // Codes below 600 are treated as ordinary KeyCodes. Codes from 600 up are axis
            // bindings and are only read while a joystick is connected.
            if ((int)Data.keyControls[i] < 600)  //Keyboard
            {
                // Slots 0-2 map to left, 3-5 to right, 6-8 to up and 9-11 to down, so each
                // direction has three bindable slots.
                Common.EDirection direction = i < 6 ? (i < 3 ? Common.EDirection.left : Common.EDirection.right) : (i < 9 ? Common.EDirection.up : Common.EDirection.down);
                dicMovementKeycodes.Add(Data.keyControls[i], direction);
            }
            else if (joysticConected)    //Joystick
            {
                if (dicMovementAxis == null)
                    dicMovementAxis = new Dictionary<string, Common.EDirection>();
                string axis;

                int axisCode = (int)Data.keyControls[i];
                // Codes above 610 mean the negative side of an axis: 613 gives "-Axis3" and 604
                // gives "Axis4". A code of exactly 610 falls to the positive branch as "Axis10".
                if (axisCode > 610)  //-axis
                {
                    axisCode -= 610;
                    axis = "-Axis" + axisCode;
                }
                else //axis
                {
                    axisCode -= 600;
                    axis = "Axis" + axisCode;
                }
                Common.EDirection direction = i < 6 ? (i < 3 ? Common.EDirection.left : Common.EDirection.right) : (i < 9 ? Common.EDirection.up : Common.EDirection.down);
                dicMovementAxis.Add(axis, direction);
            }
        }
    }

    void Start()
    {
        idle = true;
        rightPad.setTransparencyColor();
        leftPad.setTransparencyColor();
        // Infinity keeps Update from reshowing the pads until a release or key press sets a real
        // time.
        _lastButtonTouchTime = Mathf.Infinity;
        isOnlyOneControl = false;
        setSize(Data.controlSize);
    }

    void Update()
    {
        // Three seconds after the last release or key press both pads are shown again and the
        // single-pad mode ends.
        if (Time.time > _lastButtonTouchTime + 3)
        {
            rightPad.gameObject.SetActive(true);
            leftPad.gameObject.SetActive(true);
            rightPad.setTransparencyColor();
            leftPad.setTransparencyColor();
            _lastButtonTouchTime = Mathf.Infinity;
            isOnlyOneControl = false;
        }
        else if (!joysticConected && Input.GetJoystickNames().Length >= 1)
        {
            // This branch is reached only when the reshow timer did not fire this frame. The
            // bindings are rebuilt so axis slots that were skipped at startup get mapped.
            joysticConected = true;
            initKeycodesDictionary();
        }
    }

    #region To separated controls

    public void buttonLeftDown(bool leftControls)
    {
        buttonDown(Common.EDirection.left);
        clickButton(leftControls, true);
    }
    public void buttonLeftUp(bool leftControls)
    {
        buttonUp(Common.EDirection.left);
        clickButton(leftControls, false);
    }
    public void buttonUpDown(bool leftControls)
    {
        buttonDown(Common.EDirection.up);
        clickButton(leftControls, true);
    }
    public void buttonUpUp(bool leftControls)
    {
        buttonUp(Common.EDirection.up);
        clickButton(leftControls, false);
    }
    public void buttonRightDown(bool leftControls)
    {
        buttonDown(Common.EDirection.right);
        clickButton(leftControls, true);
    }
    public void buttonRightUp(bool leftControls)
    {
        buttonUp(Common.EDirection.right);
        clickButton(leftControls, false);
    }
    public void buttonDownDown(bool leftControls)
    {
        buttonDown(Common.EDirection.down);
        clickButton(leftControls, true);
    }
    public void buttonDownUp(bool leftControls)
    {
        buttonUp(Common.EDirection.down);
        clickButton(leftControls, false);
    }
    #endregion


    /// <summary>
    /// Only acts in the together layout (controlType 0). There, the first touch hides the other pad
    /// and marks isOnlyOneControl. Holding a button sets the time to Infinity so the pad cannot
    /// reappear mid-press. A release stores the current time, so Update shows both pads again three
    /// seconds later.
    /// </summary>
    private void clickButton(bool leftControls, bool down)
    {
        if (Data.controlType != 0)
            return;

        if (!isOnlyOneControl)
        {
            // The camera limits are recomputed only when the active side changes, not on every
            // touch.
            if (lastWasLeftControls != leftControls)
            {
                lastWasLeftControls = leftControls;
                Player.instance.playerCamera.updateCameraLimits();
            }

            if (leftControls)
            {
                rightPad.gameObject.SetActive(false);
                leftPad.setNormalColor();
            }
            else
            {
                leftPad.gameObject.SetActive(false);
                rightPad.setNormalColor();
            }
            isOnlyOneControl = true;
        }
        _lastButtonTouchTime = down ? Mathf.Infinity : Time.time;
    }

    /// <summary>
    /// Each press overrides the direction, so the most recent press steers while older buttons are
    /// still held.
    /// </summary>
    private void buttonDown(Common.EDirection dir)
    {
        idle = false;
        _direction = dir;
        buttonsDown++;
    }
    /// <summary>
    /// Idle returns only when the released button matches the current direction. For example, press
    /// left, press up, then release left: buttonsDown drops from 2 to 1 and the player keeps moving
    /// up.
    /// </summary>
    private void buttonUp(Common.EDirection dir)
    {
        // A release with no counted press is ignored, so the count never goes negative.
        if (buttonsDown <= 0)
        {
            return;
        }
        if (dir == _direction)
        {
            idle = true;
        }
        buttonsDown--;
    }

    void OnDestroy()
    {
        instance = null;
    }

    private bool joysticConected;

    /// <summary>
    /// Static entry point. When no pad button is steering, it polls every bound key and axis. Any
    /// match sets the direction, hides the pads through keyboardPressed and reports not idle. If
    /// several bindings match, the last one enumerated wins.
    /// </summary>
    public static void getStatus(out bool idle, out Common.EDirection direction)
    {
        idle = instance.idle;
        if (idle)
        {
            // Input.anyKey skips the key loop cheaply on frames with no key held.
            if (Input.anyKey)
            {
                foreach (KeyValuePair<KeyCode, Common.EDirection> pair in dicMovementKeycodes)
                {
                    if (Input.GetKey(pair.Key))
                    {
                        instance._direction = pair.Value;
                        instance.keyboardPressed();
                        idle = false;
                    }
                }
            }
            if (dicMovementAxis != null)
            {
                foreach (KeyValuePair<string, Common.EDirection> pair in dicMovementAxis)
                {
                    var axis = pair.Key;
                    var negative = false;

                    // A leading '-' marks the negative side. It is stripped to get the name passed
                    // to Input.GetAxis, and the test flips to below -0.5.
                    if (pair.Key[0] == '-')
                    {
                        negative = true;
                        axis = axis.Substring(1);
                    }
                    // The ±0.5 dead zone keeps small stick drift from counting as a direction.
                    if (negative ? Input.GetAxis(axis) < -0.5f : Input.GetAxis(axis) > 0.5f)
                    {
                        instance._direction = pair.Value;
                        instance.keyboardPressed();
                        idle = false;
                    }
                }
            }
        }
        direction = instance._direction;
    }

    /// <summary>
    /// Fixed arrow and WASD keys, checked in the order left, up, right, down, so only the first
    /// held direction in that order is taken. Like getStatus, it does nothing while a pad button is
    /// steering.
    /// </summary>
    public void slowModeUpdateStatus()
    {
        if (!idle)
            return;
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
        {
            _direction = Common.EDirection.left;
            instance.keyboardPressed();
            idle = false;
        }
        else if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
        {
            _direction = Common.EDirection.up;
            instance.keyboardPressed();
            idle = false;
        }
        else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
        {
            _direction = Common.EDirection.right;
            instance.keyboardPressed();
            idle = false;
        }
        else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
        {
            _direction = Common.EDirection.down;
            instance.keyboardPressed();
            idle = false;
        }
    }

    /// <summary>
    /// Hides both pads and stamps the current time, so each key press restarts the three-second
    /// wait before Update shows them again.
    /// </summary>
    private void keyboardPressed()
    {
        _lastButtonTouchTime = Time.time;
        rightPad.gameObject.SetActive(false);
        leftPad.gameObject.SetActive(false);
    }

    public void backButton()
    {
        Time.timeScale = 1;
        // A CURRENT_MAP of -1 returns to the editor scene; any other value goes to the menu.
        if (Util.CURRENT_MAP == -1)
        {
            Common.EventManager.instance.loadScene("editor");
        }
        else
        {
            Common.EventManager.instance.loadScene("menu");
        }
    }

    /// <summary>
    /// Infinity stops the reshow timer, so the pads stay hidden until showControls or a later
    /// release restarts it.
    /// </summary>
    public void hideControls()
    {
        rightPad.gameObject.SetActive(false);
        leftPad.gameObject.SetActive(false);
        _lastButtonTouchTime = Mathf.Infinity;
    }
    /// <summary>
    /// NegativeInfinity makes the very next Update take the reshow branch, which turns both pads
    /// back on and clears single-pad mode.
    /// </summary>
    public void showControls()
    {
        _lastButtonTouchTime = Mathf.NegativeInfinity;
    }

    public void setSize(float size)
    {
        // Scale grows with the aspect ratio. For example, 1080x1920 at size 1 gives 0.8 + (0.5625
        // - 0.46) × 1 ≈ 0.90, and 1920x1080 at size 0.5 gives 0.8 + (1.778 - 0.46) × 0.5 ≈ 1.46.
        float localSize = 0.8f + (((float)Screen.width / Screen.height) - 0.46f) * size;
        leftPad.transform.localScale = new Vector3(localSize, localSize, localSize);
        rightPad.transform.localScale = new Vector3(localSize, localSize, localSize);
    }

    public void controlTypeChanged()
    {
        // The pair being replaced is turned off first so it does not stay on screen after the
        // swap.
        leftPad.gameObject.SetActive(false);
        rightPad.gameObject.SetActive(false);
        if (Data.controlType == 0)
        {
            leftPad = leftPadTogether;
            rightPad = rightPadTogether;
        }
        else
        {
            leftPad = leftPadSeparated;
            rightPad = rightPadSeparated;
        }
        leftPad.gameObject.SetActive(true);
        rightPad.gameObject.SetActive(true);
        setSize(Data.controlSize);
    }

    /// <summary>
    /// Clears held-button state on pause or resume, so input restarts idle with no buttons counted.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        buttonsDown = 0;
        idle = true;
    }
}
