/*
 * Shows a world's gem count as text such as "42 x" beside a gem image that MenuController sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuCounter : MonoBehaviour
{

    public Text counterText;
    private int numDiamonds;

    public Image gemSpriteImage;
    
    public void setGems(int num)
    {
        counterText.text = num + " x";
    }
    
}
