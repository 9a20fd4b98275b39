using UnityEngine;

/// <summary>
/// Scene-wide settings: the store the build is for.
/// </summary>
public class GeneralProperties : MonoBehaviour
{
    public static GeneralProperties instance;

    public enum EPlatform
    {
        googlePlay,
        amazon
    }

    public EPlatform platform;

    void Awake()
    {
        instance = this;
    }
}
