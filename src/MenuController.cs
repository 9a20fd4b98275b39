/*
 * Runs the level-select menu. The first visit of the process does the one-time data, sound and
 * settings setup. Three MenuPage objects are recycled as a window over the seven worlds: when the
 * scroll moves, the page that leaves one side is renumbered and moved to the other, so pages[0..2]
 * show worlds menuPosLoaded-1 to menuPosLoaded+1. Update also toggles the exit dialog on the back
 * button and re-lays the pages when the screen width changes.
 */
using Common.Buttons;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    public const int NUM_PAGES = 7;

    public static MenuController instance;

    public MenuPage[] pages;

    public MenuCounter menuCounter;
    public MenuScroll menuScroll;

    private GameObject _exitMenu;

    private int width;

    private int menuPosLoaded;

    public Sprite[] gemSprites;
     
    private float screenWidth;

    public static bool firstTime = true;

    public static bool unlockHack;

    private void Awake()
    {
        // Replay, slow mode and test mode change Time.timeScale, so the menu resets it to normal
        // speed.
        Time.timeScale = 1f;

        instance = this;
        // firstTime is static, so Data.init runs only on the first menu load of the process.
        if (firstTime)
            Data.init();
    }

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        setPagesWidth();

        if (firstTime)
        {
            firstTime = false;
            loadAllSounds();

            // A stored VERSION above 0 and not 18 divides Data.controlSize by the aspect ratio
            // minus 0.46. At 1920x1080 that is 1.778 - 0.46 = 1.318. A missing key reads as 0 and
            // skips the rescale, and the stored value is then set to 18 so the rescale runs only
            // once.
            int version = PlayerPrefs.GetInt("VERSION");
            if (version > 0 && version != 18) {
                Data.controlSize /= (float)Screen.width / Screen.height - 0.46f;
            }
            if (version != 18) {
                PlayerPrefs.SetInt("VERSION", 18);
            }
            
        }
        else
        {
            // Returning visits show an interstitial instead of repeating the first-time setup.
            AdsManager.showInterstitial();
        }

        initStartPages();
    }

    private void initStartPages()
    {
        var scrollPos = Mathf.RoundToInt(Mathf.Abs(menuScroll._genericScroll.scrollPosition));
        // Clamps the rounded scroll position to 1..5 so the three-page window stays inside worlds
        // 0..6. Position 0 loads pages 0, 1 and 2, and position 6 loads pages 4, 5 and 6.
        menuPosLoaded = (scrollPos <= 0) ? 1 : (scrollPos >= 5) ? 5 : scrollPos;

        for (var i = 0; i < 3; i++)
        {
            pages[i].updateWithPos(menuPosLoaded - 1 + i);
            updatePagePosition(pages[i]);
        }
    }

    public void readjustSize()
    {
        setPagesWidth();
    }

    private void setPagesWidth()
    {
        width = Screen.width;

        // World width of the visible area; each page sits at numPage times this value along x.
        screenWidth = Camera.main.orthographicSize * Screen.width / Screen.height * 2;

        for (var i = 0; i < pages.Length; i++)
        {
            var pos = Vector3.zero;
            pos.x = pages[i].numPage * screenWidth;
            pages[i].transform.localPosition = pos;
        }

        menuScroll.updateTabsDistance();
    }

    public void clickGame(int level)
    {
        Util.CURRENT_MAP = level;
        // Maps are numbered from 1 with 18 per world, so map 19 is in world 1.
        Util.CURRENT_WORLD = (level - 1) / 18;

        SceneManager.LoadScene("game");
    }

    void Update()
    {
        // lastMenuPos changes when the scroll settles on a new menu, which is when the window may
        // need to shift.
        if (menuPosLoaded != menuScroll.lastMenuPos)
        {
            updateMenuPos();
        }

        if (Util.clickBackButton())
        {
            // The back button creates the dialog when none exists and destroys it otherwise. When
            // ExitMenu's cancel destroys it, Unity's equality makes this field compare as null
            // again.
            if (_exitMenu == null)
            {
                _exitMenu = Resources.Load<GameObject>("Prefabs/Menu/exitMenu");
                _exitMenu = Instantiate(_exitMenu);
            }
            else
            {
                Destroy(_exitMenu);
            }
        }

        if (width != Screen.width)
        {
            setPagesWidth();
        }
    }

    private void updateMenuPos()
    {
        var scrollPos = Mathf.RoundToInt(Mathf.Abs(menuScroll._genericScroll.scrollPosition));

        // Shifts the window by at most one page per frame. After a longer jump, menuPosLoaded
        // still differs from lastMenuPos, so later frames keep shifting.
        if (menuPosLoaded < 5 && menuPosLoaded < scrollPos)
        {
            loadRight();
        }
        else if (menuPosLoaded > 1 && menuPosLoaded > scrollPos)
        {
            loadLeft();
        }


    }

    private void updatePagePosition(MenuPage page)
    {
        var pos = Vector3.zero;
        pos.x = page.numPage * screenWidth;
        page.transform.localPosition = pos;
    }

    private void loadRight()
    {
        menuPosLoaded++;

        // Rotates left: the old first page becomes the last and is renumbered to menuPosLoaded+1.
        // Moving from 2 to 3, the page that showed world 1 now shows world 4.
        var temp = pages[0];
        pages[0] = pages[1];
        pages[1] = pages[2];
        pages[2] = temp;

        temp.updateWithPos(menuPosLoaded + 1);
        updatePagePosition(temp);
    }

    private void loadLeft()
    {
        menuPosLoaded--;

        // Mirror of loadRight: the old last page moves to the front and shows menuPosLoaded-1.
        var temp = pages[2];
        pages[2] = pages[1];
        pages[1] = pages[0];
        pages[0] = temp;

        temp.updateWithPos(menuPosLoaded - 1);
        updatePagePosition(temp);
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public void settingsButton()
    {
        SettingsMenu.loadMenu();
    }

    private void loadAllSounds()
    {
        foreach (Sounds.ESound sound in System.Enum.GetValues(typeof(Sounds.ESound)))
        {
            Sounds.loadSound(sound);
        }
    }

    public void checkUnlocked()
    {
        Debug.Log("Menu Controller checkUnlocked");
        for (var i = 0; i < 3; i++)
        {
            // With no argument, each page keeps its number and only refreshes its lock state and
            // gem counts.
            pages[i].updateWithPos();
        }
        updateGems(menuScroll.lastMenuPos);
    }

    public void updateGems(int menuPos)
    {
        menuCounter.setGems(Data.getWorldDiamonds(menuPos));
        // gemSprites is indexed by world, so it needs at least NUM_PAGES entries.
        menuCounter.gemSpriteImage.sprite = instance.gemSprites[menuPos];
    }
}
