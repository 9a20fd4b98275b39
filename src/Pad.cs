/*
 * Sets the resting colour of every listed button to white at 0.5 or 0.35 opacity; ColorBlock is a
 * struct, so it is copied, edited and assigned back.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pad : MonoBehaviour
{

    public Button[] buttons;

    public void setNormalColor()
    {
        Color color = Color.white;
        color.a = 0.5f;
        foreach (Button b in buttons)
        {
            ColorBlock cb = b.colors;
            cb.normalColor = color;
            b.colors = cb;
        }
    }

    public void setTransparencyColor()
    {
        Color color = Color.white;
        color.a = 0.35f;
        foreach (Button b in buttons)
        {
            ColorBlock cb = b.colors;
            cb.normalColor = color;
            b.colors = cb;
        }
    }
}
