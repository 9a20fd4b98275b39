/*
 * Exit dialog: cancel destroys the dialog object, and exit quits the application.
 */
using UnityEngine;

public class ExitMenu : MonoBehaviour
{

    private void Awake()
    {
        GetComponentInChildren<Canvas>().worldCamera = Camera.main;
    }

    public void cancelClick()
    {
        Destroy(gameObject);
    }

    public void exitClick()
    {
        Application.Quit();
    }
}
