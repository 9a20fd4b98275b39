/*
 * Slides the strip of menu pages to follow a GenericScroll's position and reacts when the scroll
 * settles on a new menu. On each change it shows or hides the arrows and has MenuController
 * refresh the gem counter. Awake starts the scroll at the world of the last level played. The
 * arrow handlers clamp their target to 0..NUM_MENUS-1 before scrolling.
 */
using UnityEngine;
using Common.Buttons;

public class MenuScroll : MonoBehaviour {

    public GameObject nextArrow;
    public GameObject backArrow;

	private float _tabsDistance;
	private float _cameraWidth;
	private float _scrollPosition;
    
    public GenericScroll _genericScroll;

    public int lastMenuPos;
    
	void Awake()
	{
		_genericScroll = GetComponent<GenericScroll>();
        lastMenuPos = _genericScroll.menuPosition;
        
        // Maps the last map played to its world at 18 maps per world. With no saved level, GetInt
        // returns 0 and (0 - 1) / 18 truncates to 0.
        var lastWorld = (PlayerPrefs.GetInt("LAST_LEVEL_PLAYED") - 1) / 18;
        _genericScroll.setNumMenu(lastWorld);
	}

    public void updateTabsDistance()
    {
        // Same visible width that MenuController uses to space the pages, so one scroll unit moves
        // exactly one page.
        _tabsDistance = Camera.main.orthographicSize * Screen.width/Screen.height * 2;
    }

	void Start()
    {
        updateArrows();

        MenuController.instance.updateGems(lastMenuPos);
    }

	void Update () {
        _scrollPosition = _genericScroll.scrollPosition;
        updatePosition();
		
		// Runs once per change of menu, not on every frame.
		if (lastMenuPos != _genericScroll.menuPosition)
		{
            lastMenuPos = _genericScroll.menuPosition;
            updateArrows();
            MenuController.instance.updateGems(lastMenuPos);
        }
	}

    private void updatePosition()
    {
        var pos = transform.localPosition;
        // Negated so scrolling forward slides the strip left. A position of 1.5 sits halfway
        // between pages 1 and 2.
        pos.x = -_scrollPosition * _tabsDistance;
        transform.localPosition = pos;
    }

	private void ScrollFinishMoving(bool menuPositionChanged)
	{

	}
		
	private void ScrollStartMoving()
	{

	}

    public void arrowNext()
    {
        var nextPos = _genericScroll.menuPosition + 1;
        if (nextPos >= _genericScroll.NUM_MENUS)
        {
            nextPos = _genericScroll.NUM_MENUS - 1;
        }

        _genericScroll.scrollToMenu(nextPos);
    }

    public void arrowBack()
    {
        var backPos = _genericScroll.menuPosition - 1;
        if (backPos < 0)
        {
            backPos = 0;
        }

        _genericScroll.scrollToMenu(backPos);
    }

    private void updateArrows()
    {
        // Next is hidden on the last menu and back on the first.
        nextArrow.SetActive(_genericScroll.menuPosition < _genericScroll.NUM_MENUS - 1);
        backArrow.SetActive(_genericScroll.menuPosition > 0);
    }


    private void indicatorTouch(int numInterface)
    {
        _genericScroll.scrollToMenu(numInterface);
    }

    /// <summary>
    /// The scroll is enabled and disabled together with this component.
    /// </summary>
    private void OnEnable()
    {
        _genericScroll.enabled = true;
    }

    private void OnDisable()
    {
        _genericScroll.enabled = false;
    }
}
