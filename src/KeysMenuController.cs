using UnityEngine;
using UnityEngine.UI;

public class KeysMenuController : MonoBehaviour {
	
	public const int NUM_BUTTONS = 21; //numeor de botones que habra en menu

	public Text[] buttonsText;

	int buttonPress; //Numero del boton que estamos pulsando

	public GameObject gamepadIcon;
	bool joysticConnected;

	void Awake () {
		buttonPress = -1;

		// Without Data.init the keys are null, so the menu closes itself at once.
		if(Data.keyControls == null) {
			Destroy(gameObject);
			return;
		}

		loadTexts ();//Cargamos el texto de todos los botones que hay
		
		string[] joysticks = Input.GetJoystickNames();
		foreach (string j in joysticks) {
			Debug.Log("CONNECTED: " + j);
		}
	}

	public void pressButon (int numButton) {
		Text text = buttonsText [numButton];
		text.color = Color.black;
		text.text = "?";
		buttonPress = numButton;
	}

	void Update () {

		// Colours are reloaded whenever a gamepad connects or disconnects.
		if(joysticConnected != (Input.GetJoystickNames().Length >= 1)) {
			joysticConnected = !joysticConnected;
			loadTextColors();
			gamepadIcon.SetActive(joysticConnected);
		}

		if(Util.clickBackButton()) {
			closeButton();
			return;
		}

		// -1 means no button is waiting for a key.
		if(buttonPress == -1) {
			return;
		}

		//miramos si se ha pulsado alguna tecla
		//Recorremos todas las keycodes; con el click del raton se cancela y se restaura el texto del boton
		if(Input.anyKeyDown) {
			for (KeyCode j = (KeyCode)0; j <= (KeyCode)508; j++) {
				if(Input.GetKeyDown(j)) {
					// A left click cancels the capture and restores the saved binding.
					if(j == KeyCode.Mouse0) {
						buttonsText[buttonPress].text = Data.getControlKeyString(buttonPress);
						updateTextColor(buttonPress);
						buttonPress = -1;
						return;
					}

					//Mirar si con esta tecla que acabo de pulsar hay un boton que la tiene ya, desactivar el otro boton
					for (int i = 0; i < NUM_BUTTONS; i++) {
						if(Data.keyControls[i] == j) {
							Data.setControlKey(i, KeyCode.None);
							buttonsText[i].text = KeyCode.None.ToString();
							updateTextColor(i);
						}
					}
					Data.setControlKey(buttonPress, j);
					buttonsText[buttonPress].text = j.ToString();
					updateTextColor(buttonPress);
					buttonPress = -1;
					return;
				}
			}
		}

		for (int i = 1; i <= 10; i++) {
			if(detectAxis("Axis" + i)) {
				return;
			}
		}
	}
	
	bool detectAxis(string axisName) {
		for(int i = 0; i < 2; i++) {
			KeyCode keyDetect;
			string s;

			if(i == 0) {
				if(Input.GetAxis(axisName) < 1f) {
					continue;
				}
				// The axis number is read from the name after "Axis": Axis3 positive becomes 603,
				// negative 613.
				keyDetect = (KeyCode)(600 + int.Parse(axisName.Substring(4)));
				s = axisName;
			} else {
				if(Input.GetAxis(axisName) > -1f) {
					continue;
				}
				keyDetect = (KeyCode)(610 + int.Parse(axisName.Substring(4)));
				s = "-" + axisName;
			}

			//Mirar si con esta tecla que acabo de pulsar hay un boton que la tiene ya, desactivar el otro boton
			for (int k = 0; k < NUM_BUTTONS; k++) {
				if(Data.keyControls[k] == keyDetect) {
					Data.setControlKey(k, KeyCode.None);
					buttonsText[k].text = KeyCode.None.ToString();
					updateTextColor(k);
				}
			}
			buttonsText[buttonPress].text = s;
			Data.setControlKey(buttonPress, keyDetect);
			buttonPress = -1;
			return true;
		}
		return false;
	}

	public void closeButton() {
		Destroy(gameObject);
	}

	void loadTexts () {
		for (int i = 0; i < NUM_BUTTONS; i++) {
			buttonsText[i].text = Data.getControlKeyString(i);
			updateTextColor(i);
		}
	}

	void loadTextColors () {
		for (int i = 0; i < NUM_BUTTONS; i++) {
			updateTextColor(i);
		}
	}

	public static void openMenu() {
		Instantiate(Resources.Load<GameObject>("Prefabs/Menu/KeysMenu"));
	}

	public void resetValuesButton() {
		Data.loadControlDefaultKeys();
		loadTexts();
	}

	void updateTextColor(int button) {
		buttonsText[button].color = (Data.keyControls[button] == KeyCode.None ? Color.grey : Color.black);
	}

	/// <summary>
	/// Game controls rebuild their key lookups from Data when the menu closes, so new bindings take
	/// effect.
	/// </summary>
	void OnDestroy() {
		if(Controls.instance) {
			Controls.instance.initKeycodesDictionary();
		}

		if(GameButtonsController.instance) {
			GameButtonsController.instance.initKeycodeDictionaries();
		}
	}
}
