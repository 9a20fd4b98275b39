/*
 * Handles the two dynamite pickups and the pause toggle. Each pickup adds to a count and shows its
 * button. A click, from the UI, a bound key or another caller passing a player, spends one charge
 * only when placing the element succeeds. The button label shows the count only when it is above
 * one, and the button hides at zero. Update fires actions on key-down for the keys bound in slots
 * 12-20 of Data.keyControls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameButtonsController : MonoBehaviour
{
    /// <summary>
    /// Placement routine that returns true only when it actually created an element.
    /// </summary>
    private delegate bool CreateFunction(PlayerBase player);

    public Button dynamiteButton, dynamiteBigButton;
    public Text dynamiteButtonText, dynamiteBigButtonText;
    public static GameButtonsController instance;
    public GameObject pauseButtonBig;
    private int dynamiteCount, dynamiteBigCount;

    private static Dictionary<KeyCode, System.Action> dicActionKeycodes;

    void Awake()
    {
        instance = this;
        dynamiteCount = 0;
        dynamiteBigCount = 0;
    }

    void Start()
    {
        dynamiteButton.gameObject.SetActive(false);
        dynamiteBigButton.gameObject.SetActive(false);
        initKeycodeDictionaries();
    }

    public void initKeycodeDictionaries()
    {
        // Slots 12-14 trigger small dynamite, 15-17 big dynamite and 18-20 pause. A key already
        // bound keeps its first action.
        dicActionKeycodes = new Dictionary<KeyCode, System.Action>();

        for (int i = 12; i <= 14; i++)
        {
            if (Data.keyControls[i] != KeyCode.None && !dicActionKeycodes.ContainsKey(Data.keyControls[i]))
            {
                dicActionKeycodes.Add(Data.keyControls[i], dynamiteButtonClick);
            }
        }

        for (int i = 15; i <= 17; i++)
        {
            if (Data.keyControls[i] != KeyCode.None && !dicActionKeycodes.ContainsKey(Data.keyControls[i]))
            {
                dicActionKeycodes.Add(Data.keyControls[i], dynamiteBigButtonClick);
            }
        }

        for (int i = 18; i <= 20; i++)
        {
            if (Data.keyControls[i] != KeyCode.None && !dicActionKeycodes.ContainsKey(Data.keyControls[i]))
            {
                dicActionKeycodes.Add(Data.keyControls[i], pauseButton);
            }
        }
    }

    void Update()
    {
        if (Input.anyKeyDown)
        {
            // Every bound key pressed this frame fires, so two different actions can run in one
            // frame.
            foreach (KeyValuePair<KeyCode, System.Action> pair in dicActionKeycodes)
            {
                if (Input.GetKeyDown(pair.Key))
                {
                    pair.Value.Invoke();
                }
            }
        }
    }

    public void takeDynamite()
    {
        dynamiteCount++;
        dynamiteButton.gameObject.SetActive(true);
        dynamiteButtonText.text = (dynamiteCount == 1 ? "" : dynamiteCount.ToString());
    }

    public void takeDynamiteBig()
    {
        dynamiteBigCount++;
        dynamiteBigButton.gameObject.SetActive(true);
        dynamiteBigButtonText.text = (dynamiteBigCount == 1 ? "" : dynamiteBigCount.ToString());
    }

    /// <summary>
    /// The parameterless versions serve the UI buttons and key bindings and always act for
    /// Player.instance.
    /// </summary>
    public void dynamiteButtonClick()
    {
        createButtonClick(createDynamite, ref dynamiteCount, dynamiteButton, dynamiteButtonText, Player.instance);
    }

    public void dynamiteBigButtonClick()
    {
        createButtonClick(createDynamiteBig, ref dynamiteBigCount, dynamiteBigButton, dynamiteBigButtonText, Player.instance);
    }

    /// <summary>
    /// The bool versions let a caller place dynamite for a given player and learn whether it
    /// worked.
    /// </summary>
    public bool dynamiteButtonClick(PlayerBase playerBase)
    {
        return createButtonClick(createDynamite, ref dynamiteCount, dynamiteButton, dynamiteButtonText, playerBase);
    }

    public bool dynamiteBigButtonClick(PlayerBase playerBase)
    {
        return createButtonClick(createDynamiteBig, ref dynamiteBigCount, dynamiteBigButton, dynamiteBigButtonText, playerBase);
    }

    /// <summary>
    /// Refuses while the game is frozen, unless the mode is slow, and refuses when no charges are
    /// left. The count drops only after a successful placement. For example, 3 charges show "2"
    /// after one use, an empty label after the next, and the button hides after the last.
    /// </summary>
    private bool createButtonClick(CreateFunction createFunction, ref int count, Button button, Text text, PlayerBase player)
    {
        if (Time.timeScale == 0 && ModeManager.instance.mode != ModeManager.EMode.slow)
            return false;
        if (count <= 0)
        {
            return false;
        }
        if (createFunction(player))
        {
            count--;
            if (count <= 0)
            {
                button.gameObject.SetActive(false);
            }
            else
            {
                text.text = (count == 1 ? "" : count.ToString());
            }
            return true;
        }
        return false;
    }


    private bool createDynamite(PlayerBase player)
    {
        // A child count above one on the player's tile blocks placement.
        if (player.tile.transform.childCount > 1)
        {
            return false;
        }

        Tile nextTile = player.tile.getNextTile(Common.EDirection.down);

        // Blocked when the tile below holds a moving element that is not an Enemy.
        if (nextTile.element && nextTile.element.moving && !(nextTile.element is Enemy))
        {
            return false;
        }

        DynamiteActive dynamite = (DynamiteActive) ElementInterface.createElement(null, EElement.dynamiteActive);
        dynamite.startInTile(player);

		// Records the placement in the replay as 'z'; the big version records 'Z'.
		ModeManager.instance.saveReplay.addEvent('z');

        return true;
    }

    private bool createDynamiteBig(PlayerBase player)
    {
        if (player.tile.transform.childCount > 1)
        {
            return false;
        }

        DynamiteBigActive dynamite = (DynamiteBigActive) ElementInterface.createElement(null, EElement.DynamiteBigActive);
        dynamite.startInTile(player);

		ModeManager.instance.saveReplay.addEvent('Z');

        return true;
    }

    void OnDestroy()
    {
        instance = null;
    }

    public void restart()
    {
        dynamiteCount = 0;
        dynamiteButton.gameObject.SetActive(false);

        dynamiteBigCount = 0;
        dynamiteBigButton.gameObject.SetActive(false);
    }

    public void pauseButton()
    {
        // The state of the big pause button decides which way to toggle, freezing time and hiding
        // the pads or resuming and reshowing them.
        if (!pauseButtonBig.activeSelf)
        {
            Time.timeScale = 0;
            pauseButtonBig.SetActive(true);
            Controls.instance.hideControls();
        }
        else
        {
            Time.timeScale = 1;
            pauseButtonBig.SetActive(false);
            Controls.instance.showControls();
        }
    }

    public void settingsButton()
    {
        SettingsMenu.loadMenu();
    }
}
