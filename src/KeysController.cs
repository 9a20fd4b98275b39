/*
 * Logs joystick names once at start, then each frame logs every key code from 0 to 508 pressed
 * down and any axis at full deflection.
 */
using UnityEngine;

public class KeysController : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		string[] joysticks = Input.GetJoystickNames();
		if(joysticks != null) {
			for (int i = 0; i < joysticks.Length; i++) {
				Debug.Log ("Joysticks: " + joysticks[i]);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		for (int j = 0; j <= 508; j++) {
			if(Input.GetKeyDown((KeyCode)j)) {
				Debug.Log("KEYDOWN: " + (KeyCode)j + " " + j);
			}
		}
		
		detectAxis("Horizontal");
		detectAxis("Vertical");
		for (int i = 3; i <= 10; i++) {
			detectAxis("Axis" + i);
		}
	}

	void detectAxis(string axisName) {
		// Only readings at 1 or -1 and beyond are logged, so partial movement stays silent; both
		// directions print the same label.
		if(Input.GetAxis(axisName) >= 1f) {
			Debug.Log("AXIS: " + axisName + " + " + Input.GetAxis(axisName));
		}
		if(Input.GetAxis(axisName) <= -1f) {
			Debug.Log("AXIS: " + axisName + " + " + Input.GetAxis(axisName));
		}
	}
}
