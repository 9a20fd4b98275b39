using UnityEngine;

public class ImmersiveMode : MonoBehaviour {
	static bool immersiveActive;

	void Awake () {
		if (immersiveActive) {
			Destroy (gameObject);
		} else {
			immersiveActive = true;
			Screen.fullScreen = true;
			#if UNITY_ANDROID
			pelnorixImmersive();
			#endif
			Destroy (this);
		}
	}

	#if UNITY_ANDROID
	private void pelnorixImmersive() {
		AndroidJavaClass immersiveModeClass = new AndroidJavaClass("es.belsadex.ImmersiveMode");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

		using(unityPlayer)
		using(AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity")) {
			immersiveModeClass.CallStatic("activateImmersiveMode", activity);
		}
	}
	#endif
}
