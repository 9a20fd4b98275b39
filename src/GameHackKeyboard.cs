using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Opens a touch keyboard and acts on the text once the keyboard closes. A word found in the table
/// runs its action and clears the text. Any other text that parses as an integer becomes the time
/// scale.
/// </summary>
public class GameHackKeyboard : MonoBehaviour {

	TouchScreenKeyboard keyboard;
    private Dictionary<string, System.Action> dicWordsFunction;

	/// <summary>
	/// Built in Start, so ModeManager.instance must already exist by then.
	/// </summary>
	void Start() {
        dicWordsFunction = new Dictionary<string, System.Action>()
        {
            { "T", ModeManager.instance.T },
        };
    }

	public static void iniHackKeyboard()
	{
		Instantiate(Resources.Load<GameObject>("Prefabs/Game/GameHackKeyboard"));
	}

	public void buttonOpenKeyboard ()
	{
		keyboard = TouchScreenKeyboard.Open("", TouchScreenKeyboardType.Default);
	}

	void Update ()
	{
		if (keyboard == null)
            return;
        // The text is read only after the keyboard closes. It is checked again on every later
        // frame until a table word clears it.
        if (keyboard.active)
            return;

		detectWord(keyboard.text);
	}

	void detectWord(string word)
	{
        System.Action action;
        // Matching ignores case because the input is upper-cased before lookup.
        if (dicWordsFunction.TryGetValue(word.ToUpper(), out action))
    	{
            Debug.Log("Detected: " + word);
            action();
            
            if (keyboard != null)
                keyboard.text = "";
        }
    	else
    	{
            int timeScale;
            if (int.TryParse(word, out timeScale))
    		{
    			Time.timeScale = timeScale;
    		}
    	}
	}
}
