/*
 * Builds a playable level from a text map. The first four characters give the interior width and
 * height, and a ring of solid tiles pads the border. The same interior characters are read twice:
 * once as tile kinds and once as placed elements. init resets shared switch state, modes and
 * events, seeds Random with the map number and pauses time before loading. restart tears the old
 * map down over two frame ends and then calls init again. Tiles go into the static Map.map grid,
 * through which elements and teleports are linked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;
using System;


public class MapLoader : MonoBehaviour
{
    public static MapLoader instance;

    private int width;
    private int height;
    GameObject[,] mapObjs;

    [HideInInspector]
    public GameObject mapGameObject;

    List<TeleportEntrance> teleportEntrance;
    List<TeleportExit> teleportExit;

    private Dictionary<char, EMapTile> dicLoadMapTileConverter = new Dictionary<char, EMapTile>
    {
        {'1', EMapTile.solid },
        {'6', EMapTile.door },
        {'I', EMapTile.switchBlue},
        {'J', EMapTile.switchRed},
        {'K', EMapTile.switchYellow},
        {'L', EMapTile.switchBoxBlue},
        {'M', EMapTile.switchBoxRed},
        {'N', EMapTile.switchBoxYellow},
        {'T', EMapTile.timeMachine}
    };

    /// <summary>
    /// Keys here and in the tile table do not overlap, so each character gives at most one of a
    /// tile kind or an element; tile characters give EElement.nothing in the element pass.
    /// </summary>
    private Dictionary<char, EElement> dicLoadElementConverter = new Dictionary<char, EElement>
    {
        {'3', EElement.diamond },
        {'4', EElement.rock },
        {'5', EElement.player },
        {'7', EElement.enemy1 },
        {'8', EElement.bomb },
        {'9', EElement.dynamite},
        {'B', EElement.bombBig},
        {'D', EElement.egg},
        {'C', EElement.dynamiteBig},
        {'E', EElement.eggGem},
        {'F', EElement.enemy2},
        {'H', EElement.bombProximity},
        {'G', EElement.key},
        {'2', EElement.grass},
        {'A', EElement.wall}
    };

    /// <summary>
    /// Tile kinds missing from this table, such as EMapTile.nothing, get the base Tile component in
    /// createTile.
    /// </summary>
    private Dictionary<EMapTile, Type> dicTileType = new Dictionary<EMapTile, Type>
    {
        {EMapTile.solid, typeof(Solid) },
        {EMapTile.door, typeof(Door) },
        {EMapTile.switchBlue, typeof(SwitchButton) },
        {EMapTile.switchRed, typeof(SwitchButton) },
        {EMapTile.switchYellow, typeof(SwitchButton) },
        {EMapTile.switchBoxBlue, typeof(SwitchBlock) },
        {EMapTile.switchBoxRed, typeof(SwitchBlock) },
        {EMapTile.switchBoxYellow, typeof(SwitchBlock) },
        {EMapTile.timeMachine, typeof(TimeMachine) },
        {EMapTile.teleportEntrance, typeof(TeleportEntrance) },
        {EMapTile.teleportExit, typeof(TeleportExit) },
    };

    void Awake()
    {
        instance = this;
        init(false);
        if (MenuController.unlockHack)
        {
            GameHackKeyboard.iniHackKeyboard();
        }
    }

    /// <summary>
    /// A map number of -1 selects the string held in Util.EDITOR_MAP instead of the Maps/mapN text
    /// asset in Resources.
    /// </summary>
    string getMapString()
    {
        if (Util.CURRENT_MAP == -1)
        {
            return Util.EDITOR_MAP;
        }
        return Resources.Load<TextAsset>("Maps/map" + Util.CURRENT_MAP).text;
    }

    public void init(bool restarting = true)
    {
        // Seeding with the map number makes random choices in the load, such as the fallback
        // player cell, repeat for the same map.
        UnityEngine.Random.InitState(Util.CURRENT_MAP);

        Time.timeScale = 0;
        Controls.instance.buttonsDown = 0;
        // Clears the three slots of static switch state shared by SwitchBlock and SwitchButton,
        // which would otherwise keep counts from the previous load.
        for (int i = 0; i < 3; i++)
        {
            SwitchBlock.blocks[i] = null;
            SwitchBlock.blocksActive[i] = true;
            SwitchButton.buttonsCount[i] = 0;
            SwitchButton.buttonsPressed[i] = 0;
        }


        mapGameObject = new GameObject("map");
        mapGameObject.transform.parent = transform;

        string mapString = getMapString();
        if (TestMode.testEnabled)
            Controls.instance.hideControls();
        else
        {
            Debug.Log("LoadingMap: " + mapString);
            // The event name pads the map number to three digits, e.g. map 7 gives PlayLevel_007.
            string flurryEvent = "PlayLevel_" + Util.CURRENT_MAP.ToString("000");
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("restarting", restarting.ToString());
            Flurry.logEvent(flurryEvent, data);
        }

        Counter.restartCounter();
        if (GameButtonsController.instance)
            GameButtonsController.instance.restart();

        if (Util.CURRENT_MAP != -1)
        {
            PlayerPrefs.SetInt("LAST_LEVEL_PLAYED", Util.CURRENT_MAP);
        }

        // ModeManager.restart sets mode to normal, so the slow-mode check must read mode before
        // calling it; slow mode is then re-entered when a time-machine return restarts a slow run.
        if (restarting)
        {
            if (TimeMachine.returningInTime && ModeManager.instance.mode == ModeManager.EMode.slow)
            {
                ModeManager.instance.restart();
                ModeManager.instance.initSlowMode();
            }
            else
            {
                ModeManager.instance.restart();
            }
            Common.EventManager.instance.restart();
        }
        loadMap(mapString);
        Camera.main.GetComponent<GameCameraScale>().assignCameraPlayer();
        Camera.main.GetComponent<RotationControls>().assignPlayerControl();
    }

    public void restart()
    {
        StartCoroutine(restart2());
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so waiting for frame end lets the old map
    /// objects go before init builds new ones under a fresh map object.
    /// </summary>
    IEnumerator restart2()
    {
        if (mapGameObject != null)
        {
            GameObject.Destroy(mapGameObject);
        }

        yield return new WaitForEndOfFrame();

        if (!TimeMachine.returningInTime)
        {
            AdsManager.showInterstitial();
        }

        yield return new WaitForEndOfFrame();

        init(true);
    }

    void loadMap(string mapData)
    {
        bool hasKey = false;
        teleportEntrance = new List<TeleportEntrance>();
        teleportExit = new List<TeleportExit>();

        // Width and height come from two two-digit fields plus 2 for the border ring, e.g.
        // "0503..." gives a 7 by 5 grid with 15 interior characters.
        width = int.Parse(mapData.Substring(0, 2)) + 2;
        height = int.Parse(mapData.Substring(2, 2)) + 2;
        mapData = mapData.Substring(4);

        createMapGameObjects();

        Map.map = new Tile[width, height];

        int mapIndex = 0;
        // Rows are the outer loop, so interior characters are read row by row with ih as world y,
        // starting at y 1; border cells consume no characters.
        for (int ih = 0; ih < height; ih++)
            for (int iw = 0; iw < width; iw++)
            {
                setMapPosition(mapObjs[iw, ih], iw, ih);
                if (iw == 0 || iw == width - 1 || ih == 0 || ih == height - 1)
                    createTile(mapObjs[iw, ih], iw, ih, EMapTile.solid);
                else
                {
                    char c = mapData[mapIndex++];
                    EMapTile mapTile = getMapTile(c);
                    createTile(mapObjs[iw, ih], iw, ih, mapTile);
                    if (mapTile == EMapTile.teleportEntrance)
                    {
                        TeleportEntrance mt = mapObjs[iw, ih].GetComponentInChildren<TeleportEntrance>();
                        teleportEntrance.Add(mt);
                        // Lowercase letters carry the pair number: 'c' is entrance 2 and 'p' (c -
                        // 'n') is exit 2, so connectTeleports links them later.
                        mt.connection = c - 'a';
                    }
                    else if (mapTile == EMapTile.teleportExit)
                    {
                        TeleportExit mt = mapObjs[iw, ih].GetComponentInChildren<TeleportExit>();
                        teleportExit.Add(mt);
                        mt.connection = c - 'n';
                    }
                }
            }

        // The second pass rereads the same interior characters from the start, now as elements,
        // once every tile exists in Map.map.
        mapIndex = 0;
        bool hasPlayer = false;
        for (int ih = 0; ih < height; ih++)
            for (int iw = 0; iw < width; iw++)
            {
                if (iw == 0 || iw == width - 1 || ih == 0 || ih == height - 1)
                {

                }
                else
                {
                    char c = mapData[mapIndex++];
                    EElement element = getElementType(c);
                    if (element != EElement.nothing)
                    {
                        if (element == EElement.player)
                        {
                            if (hasPlayer)
                            {
                                // A second player character is skipped; the cell stays empty.
                                continue;
                            }
                            else
                                hasPlayer = true;
                        }
                        if (element == EElement.key)
                            hasKey = true;
                        ElementInterface.createElement(Map.map[iw, ih], element);
                    }
                }
            }

        connectTeleports();

        // With no player in the data, one is put on a random interior cell; Random.Range excludes
        // the upper bound, so x runs from 1 to width-2. Any element already there is destroyed,
        // and the tile's reference is overwritten by the new player.
        if (!hasPlayer)
        {
            int rndX = UnityEngine.Random.Range(1, width - 1);
            int rndY = UnityEngine.Random.Range(1, height - 1);
            Tile t = Map.map[rndX, rndY];
            if (t.element)
                Destroy(t.element.gameObject);
            ElementInterface.createElement(Map.map[rndX, rndY], EElement.player);
        }

        // A level without a key opens its door at load.
        if (!hasKey && Door.instance)
            Door.instance.open();
    }

    EMapTile getMapTile(char savedChar)
    {
        EMapTile mapTile;
        if (dicLoadMapTileConverter.TryGetValue(savedChar, out mapTile))
            return mapTile;
        // Any character from 'a' upward that is not in the table is a teleport: 'a' to 'm' are
        // entrances, and 'n' and above are exits.
        if (savedChar >= 'a')
        {
            if (savedChar >= 'n')
            {
                return EMapTile.teleportExit;
            }
            else
                return EMapTile.teleportEntrance;
        }

        return EMapTile.nothing;
    }

    EElement getElementType(char savedChar)
    {
        EElement element;
        if (dicLoadElementConverter.TryGetValue(savedChar, out element))
            return element;
        return EElement.nothing;
    }

    void createMapGameObjects()
    {
        mapObjs = new GameObject[width, height];
        for (int iw = 0; iw < width; iw++)
            for (int ih = 0; ih < height; ih++)
            {
                // Names are the zero-padded column and row, e.g. "03 - 11"; parenting under
                // mapGameObject lets restart remove the whole map with one Destroy.
                mapObjs[iw, ih] = new GameObject(iw.ToString("00") + " - " + ih.ToString("00"));
                mapObjs[iw, ih].transform.parent = mapGameObject.transform;
            }
    }

    void setMapPosition(GameObject obj, int x, int y)
    {
        obj.transform.position = new Vector3(x, y, 0);
    }

    void createTile(GameObject obj, int x, int y, EMapTile type)
    {
        Type tileType;
        if (!dicTileType.TryGetValue(type, out tileType))
            tileType = typeof(Tile);

        // AddComponent runs the tile's Awake, which adds its SpriteRenderer, before inicialize
        // sets position and kind.
        Tile tile = (Tile)obj.AddComponent(tileType);
        tile.inicialize(new Point(x, y), type);

        Map.map[x, y] = tile;
    }

    private void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Each entrance links to the first exit with the same pair number. Several entrances may share
    /// one exit, and an entrance with no match keeps its teleportExit unchanged.
    /// </summary>
    void connectTeleports()
    {
        foreach (TeleportEntrance mte in teleportEntrance)
            foreach (TeleportExit mtx in teleportExit)
                if (mte.connection == mtx.connection)
                {
                    mte.teleportExit = mtx;
                    break;
                }
    }
}
