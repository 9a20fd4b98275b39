/*
 * Fades the listed UI graphics in from transparent to their authored alpha over three seconds; the
 * restart button removes the menu and asks MapLoader to rebuild the level.
 */
using UnityEngine;

public class RestartMenu : MonoBehaviour {

    const float APPEAR_TIME = 3;

    public UnityEngine.UI.MaskableGraphic[] appearImages;
    public Color[] targetColor;

    float time;

    bool transition;

    void Awake()
    {
        transition = true;
        // Target colours are captured before the first update zeroes most of the alpha, e.g. at
        // 1.5 seconds an image authored at 0.8 alpha shows 0.4.
        initColors();
        transitionUpdate();
    }

    void Start()
    {
        GetComponentInChildren<Canvas>().worldCamera = Camera.main;
    }

    void initColors()
    {
        targetColor = new Color[appearImages.Length];
        for (int i = 0; i < appearImages.Length; i++)
        {
            targetColor[i] = appearImages[i].color;
        }
    }

    void Update()
    {
        transitionUpdate();
    }

    void transitionUpdate()
    {
        if (!transition)
            return;
        time += Time.deltaTime / APPEAR_TIME;
        if (time > 1)
        {
            time = 1;
            transition = false;
        }
        for (int i = 0; i < appearImages.Length; i++)
        {
            Color c = targetColor[i];
            c.a = targetColor[i].a * time;
            appearImages[i].color = c;
        }
    }

    public void restartButton()
    {
        Destroy(gameObject);
        MapLoader.instance.restart();
    }
}
