/*
 * One page of 18 level tiles for one world, laid out in a 6x3 grid sized to the screen width.
 * updateWithPos renumbers the page and fills tiles with maps numPage*18+1 onward. The page is
 * locked unless the previous world has at least 300 gems or MenuController's unlock flag is set.
 * forceUnlockWhenBlocked removes the padlock child and gives every tile a button and collider that
 * call MenuController.clickGame.
 */
using Common.Buttons;
using UnityEngine;


public class MenuPage : MonoBehaviour
{

	#region Constants

	public int numPage = 0;

	public const int WIDTH = 6;	
	public const int HEIGHT = 3;	
	private const float START_POS_Y = 1;
	private const float MARGIN_Y = 1.3f;

	#endregion

	public GameObject[] menuElements;

	public GameObject padlock;
	public SpriteRenderer padlockSprite;

	void Start () {
		updatePositions();
	}


	private bool isLocked()
	{
	    // World 0 is never locked; world n needs 300 gems in world n-1.
	    if (numPage == 0)
	        return false;
	    
	    return Data.getWorldDiamonds(numPage-1) < 300;
	}
	
	public void updatePositions()
	{
		var screenWidth = Camera.main.orthographicSize * Screen.width/Screen.height * 2;
		// The width is split into seven columns and tiles start one column in from the left. The
		// six tile centres therefore fall on columns 1 to 6, with margin on each side.
		var menuElementWidth = screenWidth/7;
		var startPosX = -screenWidth/2+menuElementWidth;

		for (var i=0; i<WIDTH*HEIGHT; i++)
		{
			// Tile i goes to row i/WIDTH and column i%WIDTH; tile 7, for example, sits in row 1,
			// column 1.
			var posY = i/WIDTH;
			var posX = i-posY*WIDTH;

			var pos = Vector3.zero;
			pos.x = startPosX + menuElementWidth * posX;
			// Rows step down 1.3 units from y = 1, giving 1, -0.3 and -1.6.
			pos.y = START_POS_Y - posY * MARGIN_Y;

		    // Stops early if fewer than 18 tiles are assigned.
		    if (i >= menuElements.Length)
		        break;
		    
			menuElements[i].transform.localPosition = pos;
		}
	}


	public void forceUnlockWhenBlocked()
	{
		Debug.Log("forceUnlockWhenBlocked");
		// Finds the padlock by its instantiated clone name, which is separate from the padlock
		// field.
		var padlock = transform.Find("padlock(Clone)");
		if (padlock)
		{
			Destroy(padlock.gameObject);
		}

		foreach (var mel in menuElements) {
			var mElement = mel.GetComponent<MenuElement>();
			var mapButton = mElement.gameObject.AddComponent<Button>();
			mElement.gameObject.AddComponent<BoxCollider2D>();

			mapButton.message = "clickGame";
			mapButton.listener = MenuController.instance.gameObject;
			mapButton.intParameters = new[]{mElement.numMap};
		}
	}


	public void updateWithPos(int numPage = -1)
	{
        // -1 keeps the current page number.
        if (numPage != -1) {
            this.numPage = numPage;
        }

	    var numMap = 1;
	    
	    var locked = isLocked() && !MenuController.unlockHack;
		foreach (var menuElement in menuElements)
		{
			// Map numbers run from numPage*18+1 to numPage*18+18, so page 2 shows maps 37 to 54.
			menuElement.GetComponent<MenuElement>().inicialize(this.numPage, this.numPage*18+numMap, locked);
			numMap++;
		}

		padlock.SetActive(locked);
		if (locked) {
            // Page 0 is never locked, so numPage is at least 1 here. The padlock shows the
            // previous world's gem.
            padlockSprite.sprite = MenuController.instance.gemSprites[this.numPage-1];
        }
	}
	
}
