/*
 * Runs every map from 1 to 126 in order at a raised time scale and times the whole run. initTest
 * sets the static state. On each update while enabled, the component starts the next map through
 * MenuController and disables itself. It turns ads off and remembers whether to turn them back on
 * at the end.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class TestMode : MonoBehaviour
{
    public static bool testEnabled;
    public static int currentLvl;
    public static int speed;

    public static Stopwatch stopWatch;

    public static bool reactiveAds;

    public static void initTest(int speed)
    {
        currentLvl = 1;
        TestMode.speed = speed;
        testEnabled = true;
        stopWatch = new Stopwatch();
        stopWatch.Start();
    }

    void Update()
    {
        if (!testEnabled)
            return;

        // After map 126, the elapsed time is logged and normal speed is restored.
        if (currentLvl > 126)
        {
            endTest();
        }
        else
        {
            MenuController.instance.clickGame(currentLvl++);
            enabled = false;

            // Records that ads were on before the test so endTest can switch them back on.
            if (AdsManager.instance.enabled)
                reactiveAds = true;

            AdsManager.instance.disableAds();
        }
    }

    private void endTest()
    {
        var ts = stopWatch.Elapsed;
        // Formats as hh:mm:ss.cc, so 1 h 2 min 3.456 s prints 01:02:03.45.
        var elapsedTime = string.Format("{0:00}:{1:00}:{2:00}.{3:00}",
            ts.Hours, ts.Minutes, ts.Seconds,
            ts.Milliseconds / 10);
        Debug.Log("RunTime " + elapsedTime);

        testEnabled = false;
        Time.timeScale = 1;

        if (reactiveAds)
            AdsManager.instance.enableAds();
    }


}
