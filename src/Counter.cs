/*
 * Counts the gems collected in the current level, shows the count on a UI label with the world's
 * gem sprite, and reports it as a number or a fixed range bucket through static members that use
 * the scene's single instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class Counter : MonoBehaviour
{
    public static Counter instance;
    public Text counterText;
    public Image counterImage;
    private int numDiamonds;

    void Awake()
    {
        instance = this;
        counterImage.sprite = Data.getGemSprite(Util.CURRENT_WORLD);
    }

    void Start()
    {
        numDiamonds = 0;
        updateCounterText();
    }

    public static void catchDiamond()
    {
        instance.numDiamonds++;
        instance.updateCounterText();
    }

    /// <summary>
    /// Unlike the other static members, this one is null-guarded, so it can be called when no
    /// counter exists in the scene.
    /// </summary>
    public static void restartCounter()
    {
        if (instance == null)
            return;
        instance.numDiamonds = 0;
        instance.updateCounterText();
    }

    private void updateCounterText()
    {
        counterText.text = numDiamonds + " x";
    }


    public static int getNumDiamonds()
    {
        return instance.numDiamonds;
    }

    public static string getNumDiamondsRange()
    {
        // Example buckets: 13 gives "13-18", 29 gives "25-29", and 30 or more gives "30-30".
        int numDiamonds = instance.numDiamonds;

        // Buckets are returned as fixed strings whose labels follow the thresholds.
        if (numDiamonds <= 6)
            return "00-06";
        else if (numDiamonds <= 12)
            return "07-12";
        else if (numDiamonds <= 18)
            return "13-18";
        else if (numDiamonds <= 24)
            return "19-24";
        else if (numDiamonds < 30)
            return "25-29";
        else
            return "30-30";
    }

    void OnDestroy()
    {
        instance = null;
    }
}
