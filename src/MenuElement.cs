/*
 * Fills one level tile of a menu page. It sets the map number, the map's gem count, colours faded
 * when locked, the world's gem sprite and the button parameter that starts the map.
 */
using Common.Buttons;
using UnityEngine;

public class MenuElement : MonoBehaviour
{

    public int numMap;

    public TextMesh levelText;
    public TextMesh diamondText;

    public SpriteRenderer gem;
    public SpriteRenderer panel;

    public Button button;
    public BoxCollider2D buttonCollider;


    public void inicialize(int world, int numMap, bool locked)
    {
        this.numMap = numMap;

        levelText.text = numMap.ToString();

        // Three-digit map numbers get a smaller text scale so they fit the tile.
        if (numMap < 100)
        {
            levelText.transform.localScale = new Vector3(.04f, .04f, .04f);
        }
        else
        {
            levelText.transform.localScale = new Vector3(.03f, .03f, .03f);
        }

        var numDiamonds = Data.getMapDiamonds(numMap);
        diamondText.text = numDiamonds.ToString();

        var col = new Color();
        // Red rises with gems and reaches full at 30, so 15 gems give r = 0.5. Blue stays 0, so
        // the panel runs from green toward yellow.
        col.r = numDiamonds / 30f;
        col.g = 1;
        col.a = locked?.3f:1;
        panel.color = col;

        var colText = Color.white;
        colText.a = (226 + numDiamonds) / 255f;
        colText.a = locked? .3f:1;
        levelText.color = colText;
        diamondText.color = colText;

        var colGem = Color.white;
        colGem.a = locked?0.3f:1;
        gem.color = colGem;

        gem.sprite = MenuController.instance.gemSprites[world];

        button.intParameters[0] = numMap;
        // Disabling the collider of a locked tile stops it from taking clicks.
        GetComponent<BoxCollider2D>().enabled = !locked;
    }

}
