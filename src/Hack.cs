/*
 * Registers word codes with the HackDetector on the same object. The codes unlock all worlds, run
 * the automatic level test, turn ads off or on, clear saved gem records, or call
 * setChartBoostFirst on the ads manager. Every handler takes an int parameter; some use it and
 * others ignore it.
 */
using Common;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Hack : MonoBehaviour
{

    private HackDetector hackDetector;

    private void Start()
    {
        hackDetector = GetComponent<HackDetector>();
        hackDetector.addHackDetectedListener(unlock);
        hackDetector.addWordHack("TEST", testAllLevels);
        hackDetector.addWordHack("UNLOCK", unlock);

        hackDetector.addWordHack("NOADS", disableAds);
        hackDetector.addWordHack("YESADS", enableAds);
        hackDetector.addWordHack("RESETDATA", resetData);
        hackDetector.addWordHack("CB", setChatboost);
    }

    private void unlock()
    {
        // The flag is static, so it survives scene loads. MenuPage.updateWithPos reads it to treat
        // every page as unlocked, and redrawing each page here applies it at once.
        MenuController.unlockHack = true;

        foreach (var page in MenuController.instance.pages)
        {
            page.updateWithPos(page.numPage);
        }
    }

    /// <summary>
    /// Gives unlock the int-parameter form; the argument is ignored.
    /// </summary>
    public void unlock(int ignore = 0)
    {
        unlock();
    }

    private void testAllLevels(int speed)
    {
        // A negative speed becomes 100.
        if (speed < 0)
            speed = 100;

        TestMode.initTest(speed);

    }

    private void disableAds(int param)
    {
        if (AdsManager.instance)
            AdsManager.instance.disableAds();
    }

    private void enableAds(int param)
    {
        if (AdsManager.instance)
            AdsManager.instance.enableAds();
    }

    private void resetData(int numMap)
    {
        // A value of -1 clears every map from 1 to 126 and all 7 world totals. Any other value
        // clears only that map and recomputes its world, so map 40 falls in world (40 - 1) / 18 =
        // 2.
        if (numMap == -1)
        {
            for (var i = 1; i <= 126; i++)
            {
                PlayerPrefs.SetInt("DIAMONDS_MAP_" + i, 0);
            }
            for (var i = 0; i < 7; i++)
            {
                PlayerPrefs.SetInt("DIAMONDS_WORLD_" + i, 0);
            }
        }
        else
        {
            PlayerPrefs.SetInt("DIAMONDS_MAP_" + numMap, 0);
            Data.updateWorldGems((numMap - 1) / 18);
        }


        // Saves, then reloads the menu so the pages redraw from the cleared values.
        DiamondMineSaveGame.instance.saveGame();
        SceneManager.LoadScene("menu");
    }
    
    private void setChatboost(int ignore)
    {
        AdsManager.instance.setChartBoostFirst();
    }
    
}
