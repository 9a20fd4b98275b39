/*
 * Logs an analytics event, adds one to a saved count of editor entries and loads the editor scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EditorButton : MonoBehaviour
{

    public void openEditor()
    {
        Flurry.logEvent("EnterEditor");
        PlayerPrefs.SetInt("EDITOR_EVER_ENTERED", PlayerPrefs.GetInt("EDITOR_EVER_ENTERED") + 1);
        SceneManager.LoadScene("editor");
    }
}
