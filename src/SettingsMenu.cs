/*
 * Runs the settings overlay. While it exists, time is stopped, the player camera, multi-touch
 * buttons and menu scrolling are off, and the static exists flag that PlayerControl checks is set.
 * The sliders write straight into Data and push volume, zoom and control size to their systems as
 * they change. closeButton destroys the object, and OnDestroy restores those systems and decides
 * whether time resumes. It also switches the cloud-save connection and keeps its button text up to
 * date.
 */
using Common.Buttons;
using UnityEngine;
using UnityEngine.UI;
public class SettingsMenu:MonoBehaviour
{
	public Slider volumeSlider;
	public Slider zoomSlider;
	public Slider sizeSlider;
	public Text controlsTypeText;
	private GameCameraScale gameCameraScale;
	private string toguetherText;
	private string separatedText;
	private string connectedText;
	private string disconnectedText;
	private string connectingText;

	public UnityEngine.UI.Button googlePlayButton;
	public Text googlePlayButtonText;
	public Image[] googleButtonCircle;
	public Sprite[] googleButtonCircleOrangeRedSprite;

	public static bool exists=false;
	private AndroidVolume androidVolume;

	void Awake()
	{
		textLocalization();
		gameCameraScale=Camera.main.GetComponent<GameCameraScale>();
		exists=true;
		if(Player.instance)Player.instance.playerCamera.enabled=false;
		androidVolume=GetComponent<AndroidVolume>();
	}
	void textLocalization()
	{
		// Spanish text is used for the Spanish, Basque and Catalan system languages, and English
		// for all others.
		if(Application.systemLanguage==SystemLanguage.Spanish || Application.systemLanguage==SystemLanguage.Basque || Application.systemLanguage==SystemLanguage.Catalan)
		{
			toguetherText="Juntos";
			separatedText="Separados";
			connectedText="CONECTADO";
			disconnectedText="DESCONECTADO";
			connectingText="CONECTANDO...";
		}
		else
		{
			toguetherText="Together";
			separatedText="Separated";
			connectedText="CONNECTED";
			disconnectedText="DISCONNECTED";
			connectingText="CONNECTING...";
		}

	}

	void Start()
	{
		if(MultiTouchButtonController.instance)MultiTouchButtonController.instance.enabled=false;
		if(MenuController.instance)MenuController.instance.menuScroll.enabled=false;
		Time.timeScale=0;
		// The device volume is read first, so the slider opens at the system level.
		Data.masterVolume=androidVolume.volume;
		volumeSlider.value=Data.masterVolume;
		zoomSlider.value=Data.zoom;
		sizeSlider.value=Data.controlSize;
		updateControlsButtonText();
		updateGoogleButtonText();

		DiamondMineSaveGame.instance.addListener(gameObject);
	}
	void Update()
	{
		if(Util.clickBackButton())closeButton();
		// Every 60 frames the device volume is polled; if the device level differs from
		// masterVolume scaled to MAX_VOLUME and rounded, the volume was changed outside the game,
		// and the slider follows it.
		if(Time.frameCount%60==0)
		{
			float volume=androidVolume.getVolume();
			if(androidVolume.androidVolume!=Mathf.RoundToInt(Data.masterVolume*AndroidVolume.MAX_VOLUME))
			{
				Data.masterVolume=volume;
				volumeSlider.value=volume;
			}
		}
	}
	void updateControlsButtonText()
	{
		if(Data.controlType==0)controlsTypeText.text=toguetherText;
		else controlsTypeText.text=separatedText;
	}
	public void closeButton()
	{
		Data.masterVolume=volumeSlider.value;
		Destroy(gameObject);
	}
	void OnDestroy()
	{
		if(MultiTouchButtonController.instance)MultiTouchButtonController.instance.enabled=true;
		if(MenuController.instance)MenuController.instance.menuScroll.enabled=true;
		Data.zoom=zoomSlider.value;
		if(Player.instance)Player.instance.GetComponent<PlayerCamera>().updateCameraLimits();
		// Time stays stopped if the big pause button is showing or the game clock has not started
		// (gameTime 0); otherwise it resumes at 1.
		if((GameButtonsController.instance!=null && GameButtonsController.instance.pauseButtonBig.gameObject.activeSelf) || (Common.EventManager.instance!=null && Common.EventManager.instance.gameTime==0))
			Time.timeScale=0;
		else
			Time.timeScale=1;
		exists=false;
		if(Player.instance)Player.instance.playerCamera.enabled=true;

		if(DiamondMineSaveGame.instance)
			DiamondMineSaveGame.instance.removeListener(gameObject);
	}
	public static void loadMenu()
	{
		Instantiate(Resources.Load<GameObject>("Prefabs/Menu/SettingsMenu"));
	}
	public void volumeChanged()
	{
		Data.masterVolume=volumeSlider.value;
		// The device is set only when the rounded level changes, so small slider moves within one
		// device step do not call setVolume.
		if(androidVolume.androidVolume!=Mathf.RoundToInt(Data.masterVolume*AndroidVolume.MAX_VOLUME))
			androidVolume.setVolume(volumeSlider.value);
	}
	public void zoomChanged()
	{
		Data.zoom=zoomSlider.value;
		if(gameCameraScale != null)gameCameraScale.zoomChanged();
	}
	public void sizeChanged()
	{
		Data.controlSize=sizeSlider.value;
		if(Controls.instance)Controls.instance.setSize(sizeSlider.value);
	}
	public void controlTypeClick()
	{
		// The control type switches between 0 and 1.
		Data.controlType=Data.controlType==0?1:0;
		updateControlsButtonText();
		if(Controls.instance != null)Controls.instance.controlTypeChanged();
	}
	public void googlePlayButtonClick()
	{
		Data.googlePlayEnabled = !Data.googlePlayEnabled;
		if(Data.googlePlayEnabled)
		{
			// A save is flagged as needed before connecting.
			Data.googleNeedSave=true;
			DiamondMineSaveGame.instance.googleSaveGame.connect();
		}
		else DiamondMineSaveGame.instance.googleSaveGame.disconnect();
		updateGoogleButtonText();
	}
	void inicializeCompleate()
	{
		updateGoogleButtonText();
	}
	void updateGoogleButtonText()
	{
		// There are three states: connected hides both circles, enabled but not yet logged in
		// shows the first sprite with the connecting text, and disabled shows the second sprite.
		if(Data.googlePlayEnabled)
		{
			if(DiamondMineSaveGame.instance.googleSaveGame.isLogged)
			{
				googlePlayButtonText.text=connectedText;
				googleButtonCircle[0].enabled=googleButtonCircle[1].enabled=false;
			}
			else
			{
				googlePlayButtonText.text=connectingText;
				googleButtonCircle[0].enabled=googleButtonCircle[1].enabled=true;
				googleButtonCircle[0].sprite=googleButtonCircle[1].sprite=googleButtonCircleOrangeRedSprite[0];
			}
		}
		else
		{
			googlePlayButtonText.text=disconnectedText;
			googleButtonCircle[0].enabled=googleButtonCircle[1].enabled=true;
			googleButtonCircle[0].sprite=googleButtonCircle[1].sprite=googleButtonCircleOrangeRedSprite[1];
		}
	}
	public void clickKeyboardButton()
	{
		KeysMenuController.openMenu();
	}
	public void clickPrivacyPolicy()
	{
		UnityEngine.Application.OpenURL("https://gamestudio.example/privacy-policies/");
	}
}
