/*
 * Reads and writes a volume step held on the Java side through Unity's Android bridge, and keeps
 * both the integer step (0 to MAX_VOLUME) and a 0..1 float. Awake fetches the current step once,
 * so volume has a value before other code reads it. setVolume converts the float to a step before
 * passing it to Java.
 */
using UnityEngine;

public class AndroidVolume : MonoBehaviour
{
    public const int MAX_VOLUME = 15;

    private float _volume;
    public float volume { get { return _volume; } set { _volume = value; } }

    private int _androidVolume;
    public int androidVolume
    {
        get { return _androidVolume; }
        set { _androidVolume = value; }
    }

    void Awake()
    {
        getVolume();
    }
    
    public float getVolume()
    {
        AndroidJavaClass volumeManager = new AndroidJavaClass("velvivelgames.VolumeManager");
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // The using blocks dispose the Java references to UnityPlayer and the current activity
        // once the static call returns.
        using (unityPlayer)
        {
            using (currentActivity)
            {
                _androidVolume = volumeManager.CallStatic<int>("getAndroidVolume", currentActivity);
            }
        }

        // Divides by MAX_VOLUME to map the step onto 0..1, so a returned 9 gives 9 / 15 = 0.6.
        _volume = _androidVolume / (float)MAX_VOLUME;
        return _volume;
    }

    public void setVolume(float volume)
    {
        // Rounds to the nearest step. Mathf.RoundToInt sends halves to the even neighbour, so 0.5
        // * 15 = 7.5 becomes 8. No clamping happens here, so a value outside 0..1 is passed on as
        // it is.
        _androidVolume = Mathf.RoundToInt(volume * MAX_VOLUME);
        
        AndroidJavaClass volumeManager = new AndroidJavaClass("velvivelgames.VolumeManager");
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        using (unityPlayer)
        {
            using (currentActivity)
            {
                volumeManager.CallStatic("setAndroidVolume", currentActivity, _androidVolume);
            }
        }
    }
}
