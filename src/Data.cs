/*
 * Stores the game's settings and progress as static state backed by PlayerPrefs, where each
 * settings property keeps a cached field and writes every assignment through to its key. init must
 * run first: it seeds missing keys with defaults, fills the caches, and loads the gem sprites and
 * the control key array, which the getters index without checks. Diamonds per map live under
 * DIAMONDS_MAP_n, grouped 18 maps to a world whose total is recomputed when a map improves.
 * getSaveData and loadSaveData pack and unpack those counts as a string.
 */
using UnityEngine;
using System.Collections.Generic;

public class Data {
	public const int PLAYER_MOVEMENT_TIME = 260;
	public const int DROP_MOVEMENT_TIME = 320;
	public const int DROP_SIDES_DELAY = 30;
	public const int ENEMY_MOVEMENT_TIME = 350;
	public const int DRAG_MOVEMENT_TIME = 300;

	public const int FLAG_DROPING = 1;
	public const int MAX_MAP_DIAMONDS = 30;

	/// <summary>
	/// The getter returns only the cached field, so a value written to PlayerPrefs elsewhere is not
	/// seen until init runs again; the same holds for the other settings properties.
	/// </summary>
	private static float _masterVolume;
	public static float masterVolume {
		get{
			return _masterVolume;
		}
		set {
			_masterVolume = value;
			PlayerPrefs.SetFloat("MASTER_VOLUME", value);
		}
	}

	private static float _zoom;
	public static float zoom {
		get{
			return _zoom;
		}
		set {
			_zoom = value;
			PlayerPrefs.SetFloat("ZOOM", value);
		}
	}

	private static float _controlSize;
	public static float controlSize {
		get{
			return _controlSize;
		}
		set {
			_controlSize = value;
			PlayerPrefs.SetFloat("CONTROL_SIZE", value);
		}
	}

	private static int _controlType;
	public static int controlType {
		get{
			return _controlType;
		}
		set {
			_controlType = value;
			PlayerPrefs.SetInt("CONTROL_TYPE", value);
		}
	}

	private static bool _googlePlayEnabled;
	public static bool googlePlayEnabled {
		get{
			return _googlePlayEnabled;
		}
		set {
			_googlePlayEnabled = value;
			PlayerPrefs.SetInt("GOOGLE_PLAY_ENABLED", value ? 1 : 0);
		}
	}

	private static bool _googleNeedSave;
	public static bool googleNeedSave {
		get{
			return _googleNeedSave;
		}
		set {
			_googleNeedSave = value;
			PlayerPrefs.SetInt("GOOGLE_NEED_SAVE", value ? 1 : 0);
		}
	}

	public static KeyCode[] keyControls;

	public static void init() {
		if(PlayerPrefs.HasKey("MASTER_VOLUME") == false) {
			PlayerPrefs.SetFloat("MASTER_VOLUME", 1f);
		}
		_masterVolume = PlayerPrefs.GetFloat("MASTER_VOLUME");

		if(PlayerPrefs.HasKey("ZOOM") == false) {
			PlayerPrefs.SetFloat("ZOOM", 0.5f);
		}
		_zoom = PlayerPrefs.GetFloat("ZOOM");

		if(PlayerPrefs.HasKey("CONTROL_SIZE") == false) {
			if(Screen.dpi == 0f) {
				PlayerPrefs.SetFloat("CONTROL_SIZE", 0.6f);
			} else {
				// Pixel diagonal over dots per inch gives the diagonal in inches, and 3.3 over
				// that, clamped to 0..1, gives smaller controls on larger screens; for example
				// 1920x1080 at 400 dpi is about 5.5 inches, giving about 0.6.
				int a = Screen.width * Screen.width;
				int b = Screen.height * Screen.height;
				float c = Mathf.Sqrt(a + b) / Screen.dpi;

				PlayerPrefs.SetFloat("CONTROL_SIZE", Mathf.Clamp(3.3f / c, 0f, 1f));
			}
		}
		_controlSize = PlayerPrefs.GetFloat("CONTROL_SIZE");

		if(PlayerPrefs.HasKey("CONTROL_TYPE") == false) {
			PlayerPrefs.SetInt("CONTROL_TYPE", 0);
		}
		_controlType = PlayerPrefs.GetInt("CONTROL_TYPE");

		// These flags get no seeded default, so a missing key reads as 0, which is false.
		_googlePlayEnabled = PlayerPrefs.GetInt("GOOGLE_PLAY_ENABLED") != 0;
		_googleNeedSave = PlayerPrefs.GetInt("GOOGLE_NEED_SAVE") != 0;

		// The array index is the world number passed to getGemSprite, so this order decides which
		// gem each world shows.
		string[] spritePath = new string [] {"Sprites/Elements/Diamonds/diamond", "Sprites/Elements/Diamonds/ruby",
			"Sprites/Elements/Diamonds/emerald", "Sprites/Elements/Diamonds/amethyst", "Sprites/Elements/Diamonds/sapphire",
			"Sprites/Elements/Diamonds/citrine", "Sprites/Elements/Diamonds/peridot"};
		gemSprite = new Sprite[spritePath.Length];
		for (int i = 0; i < spritePath.Length; i++) {
			gemSprite[i] = Resources.Load<Sprite>(spritePath[i]);
		}

		// On a first run every slot is loaded as 0 (KeyCode.None) until the defaults are written
		// and reloaded; only CONTROLKEY0 is tested, so other missing slots stay None.
		loadControlKeys();
		if (PlayerPrefs.HasKey("CONTROLKEY0") == false) {
			loadControlDefaultKeys();
		}
	}

	public static int getMapDiamonds(int numMap) {
		return PlayerPrefs.GetInt("DIAMONDS_MAP_" + numMap);
	}

	/// <summary>
	/// Counts above MAX_MAP_DIAMONDS are logged and clamped, and a count that does not beat the
	/// stored one returns false without writing, so progress can never go down.
	/// </summary>
	public static bool setMapDiamonds(int numMap, int numDiamonds, bool saveOnGoogle = false) {
		if(numDiamonds > MAX_MAP_DIAMONDS) {
			Debug.LogWarning("No deberias poder de conseguir mas de 30 diamantes");
			numDiamonds = MAX_MAP_DIAMONDS;
		}

		if(numDiamonds <= PlayerPrefs.GetInt("DIAMONDS_MAP_" + numMap)) {
			return false;
		}

		PlayerPrefs.SetInt("DIAMONDS_MAP_" + numMap, numDiamonds);
		// Maps are numbered from 1, so maps 1 to 18 fall in world 0 and map 19 in world 1.
		updateWorldGems((numMap - 1) / 18);

		// loadSaveData passes false here, so restoring from the cloud never triggers another
		// upload.
		if(saveOnGoogle && DiamondMineSaveGame.instance && DiamondMineSaveGame.instance.googleSaveGame.isLogged) {
			DiamondMineSaveGame.instance.saveGame();
		}

		return true;
	}

	public static int getWorldDiamonds(int numWorld) {
		return PlayerPrefs.GetInt("DIAMONDS_WORLD_" + numWorld);
	}

	/// <summary>
	/// Sums all 18 maps from scratch, so the total stays right however many maps changed; world 2
	/// covers maps 37 to 54.
	/// </summary>
	public static void updateWorldGems(int numWorld) {
		int total = 0;
		int first = numWorld * 18 + 1;

		for (int i = first; i < first + 18; i++) {
			total += getMapDiamonds(i);
		}

		PlayerPrefs.SetInt("DIAMONDS_WORLD_" + numWorld, total);
	}

	public static void setControlKey(int button, KeyCode key) {
		keyControls[button] = key;
		PlayerPrefs.SetInt("CONTROLKEY" + button, (int)key);	
	}

	public static KeyCode getControlKey(int button) {
		return keyControls[button];
	}

	/// <summary>
	/// From 600 up the value is an axis code as KeysMenuController builds it: 600 plus the axis
	/// number for positive, 610 plus it for negative. So 611 prints as -Axis1, 605 as Axis5, and
	/// 610 itself as Axis10.
	/// </summary>
	public static string getControlKeyString(int button) {
		KeyCode code = keyControls[button];
		if(code < (KeyCode) 600) {
			return code.ToString();
		}

		string s = "";
		if(code > (KeyCode) 610) {
			s += "-";
			code -= 10;
		}
		return s + "Axis" + (int)(code - 600);
	}

	public static void loadControlKeys() {
		// One slot per KeysMenuController button; the arrays must stay the same size.
		keyControls = new KeyCode[KeysMenuController.NUM_BUTTONS];
		for (int i = 0; i < KeysMenuController.NUM_BUTTONS; i++) {
			keyControls[i] = (KeyCode) PlayerPrefs.GetInt("CONTROLKEY" + i);
		}
	}

	/// <summary>
	/// Writes all 21 bindings to PlayerPrefs, then reloads the array so the cache matches; values
	/// from 600 up are the axis codes that getControlKeyString decodes.
	/// </summary>
	public static void loadControlDefaultKeys() {
		PlayerPrefs.SetInt("CONTROLKEY" + 0, (int)KeyCode.LeftArrow);
		PlayerPrefs.SetInt("CONTROLKEY" + 1, 611);
		PlayerPrefs.SetInt("CONTROLKEY" + 2, 615);
		PlayerPrefs.SetInt("CONTROLKEY" + 3, (int)KeyCode.RightArrow);
		PlayerPrefs.SetInt("CONTROLKEY" + 4, 601);
		PlayerPrefs.SetInt("CONTROLKEY" + 5, 605);
		PlayerPrefs.SetInt("CONTROLKEY" + 6, (int)KeyCode.UpArrow);
		PlayerPrefs.SetInt("CONTROLKEY" + 7, 602);
		PlayerPrefs.SetInt("CONTROLKEY" + 8, 616);
		PlayerPrefs.SetInt("CONTROLKEY" + 9, (int)KeyCode.DownArrow);
		PlayerPrefs.SetInt("CONTROLKEY" + 10, 612);
		PlayerPrefs.SetInt("CONTROLKEY" + 11, 606);
		PlayerPrefs.SetInt("CONTROLKEY" + 12, (int)KeyCode.A);
		PlayerPrefs.SetInt("CONTROLKEY" + 13, (int)KeyCode.JoystickButton0);
		PlayerPrefs.SetInt("CONTROLKEY" + 14, (int)KeyCode.None);
		PlayerPrefs.SetInt("CONTROLKEY" + 15, (int)KeyCode.Z);
		PlayerPrefs.SetInt("CONTROLKEY" + 16, (int)KeyCode.JoystickButton1);
		PlayerPrefs.SetInt("CONTROLKEY" + 17, (int)KeyCode.None);
		PlayerPrefs.SetInt("CONTROLKEY" + 18, (int)KeyCode.Space);
		PlayerPrefs.SetInt("CONTROLKEY" + 19, (int)KeyCode.Return);
		PlayerPrefs.SetInt("CONTROLKEY" + 20, (int)KeyCode.None);

		loadControlKeys();
	}

	public static bool isKeycodeGamepad(KeyCode code) {
		if(code >= (KeyCode)600)
			return true;

		if(code >= KeyCode.JoystickButton0 && code <= KeyCode.Joystick8Button19)
			return true;
		
		return false;
	}

	public static Dictionary<EElement,System.Type> dicElementTypeOf = new Dictionary<EElement,System.Type> {
		{EElement.rock, typeof(Rock)},
		{EElement.bomb, typeof(Bomb)},
		{EElement.diamond, typeof(Diamond)},
		{EElement.enemy1, typeof(Enemy)},
		{EElement.player, typeof(Player)},
		{EElement.dynamite, typeof(Dynamite)},
		{EElement.dynamiteActive, typeof(DynamiteActive)},
		{EElement.dynamiteBig, typeof(DynamiteBig)},
		{EElement.DynamiteBigActive, typeof(DynamiteBigActive)},
		{EElement.bombBig, typeof(BombBig)},
		{EElement.egg, typeof(Egg)},
		{EElement.eggGem, typeof(EggGem)},
		{EElement.enemy2, typeof(Enemy2)},
		{EElement.bombProximity, typeof(BombProximity)},
		{EElement.key, typeof(Key)},
		{EElement.pastPlayer, typeof(PastPlayer)},
		
		{EElement.grass, typeof(Grass)},
		{EElement.wall, typeof(Wall)},
		{EElement.nothing, null}
	};


	private static Sprite[] gemSprite;
	public static Sprite getGemSprite(int numWorld) {
		return gemSprite[numWorld];
	}

	/// <summary>
	/// Packs maps 1 to 126 (seven worlds of 18) as one character each, clamped first; a map's
	/// position in the string is its number minus 1.
	/// </summary>
	public static string getSaveData() {
		string s = "";
		for (int i = 1; i <= 126; i++) {
			int diamonds = PlayerPrefs.GetInt("DIAMONDS_MAP_" + i);
			if(diamonds > MAX_MAP_DIAMONDS) {
				diamonds = MAX_MAP_DIAMONDS;
			}
			s += Util.intToChar(diamonds);
		}
		return s;
	}

	/// <summary>
	/// A short string stops early and leaves later maps untouched. setMapDiamonds keeps only higher
	/// counts, and the menu rechecks unlocks only when some map improved.
	/// </summary>
	public static void loadSaveData(string data) {
		bool unlockedMaps = false;
		for (int i = 1; i <= 126; i++) {
			if(data.Length < i) {
				break;
			}
			int diamonds = Util.charToInt(data[i - 1]);
			if(diamonds > MAX_MAP_DIAMONDS) {
				diamonds = MAX_MAP_DIAMONDS;
			}
			unlockedMaps |= setMapDiamonds(i, diamonds);
		}
		if(unlockedMaps && MenuController.instance) {
			MenuController.instance.checkUnlocked();
		}
	}

	public static Dictionary<Common.EDirection, Common.EDirection> oppositeDirecction = new Dictionary<Common.EDirection, Common.EDirection>{
		{Common.EDirection.left, Common.EDirection.right},
		{Common.EDirection.up, Common.EDirection.down},
		{Common.EDirection.right, Common.EDirection.left},
		{Common.EDirection.down, Common.EDirection.up},
	};
}
