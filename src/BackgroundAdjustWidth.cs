/*
 * Scales a background sprite so it spans the camera's visible width, with a floor of 1.67. The
 * size is set immediately and again at 0.1 s and 0.5 s, and the component removes itself at 0.6 s.
 */
using UnityEngine;

public class BackgroundAdjustWidth : MonoBehaviour
{

    private float spriteWidth;

    void Start()
    {
        // Measured once at the starting scale, so each later resize is a ratio of that original
        // width.
        spriteWidth = (GetComponent<SpriteRenderer>().sprite.bounds.size.x * transform.lossyScale.x);
        updateSize();

        StartCoroutine(Util.functionWithDelay(updateSize, 0.1f));
        StartCoroutine(Util.functionWithDelay(updateSize, 0.5f));
        StartCoroutine(Util.functionWithDelay(destroy, 0.6f));
    }

    private void updateSize()
    {
        // The visible width is orthographicSize * aspect * 2. For example, size 5 at 1920x1080
        // gives about 17.8 units, so a 10-unit sprite gets a scale of 1.78.
        var scale = Camera.main.orthographicSize * Screen.width / Screen.height * 2 / spriteWidth;

        if (scale < 1.67f)
            scale = 1.67f;

        transform.localScale = new Vector3(scale, scale, scale);
    }

    private void destroy()
    {
        Destroy(this);
    }
}
