using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Cloud save of the gems won, on the same GameObject as GoogleSaveGame and living for the whole
/// run. When sign-in completes it tells its listeners, then merges the saved game into local progress.
/// </summary>
public class DiamondMineSaveGame : MonoBehaviour
{
	/// <summary>
	/// Unscaled seconds without sign-in before asking again; longer than a sign-in takes, so an
	/// attempt under way is not started twice.
	/// </summary>
	const float RETRY_CONNECT = 5f;

	public static DiamondMineSaveGame instance;
	public GoogleSaveGame googleSaveGame;
	private List<GameObject> listeners = new List<GameObject>();
	private float notLoggedSince;

	void Awake()
	{
		// A later menu load builds another copy, which removes itself.
		if(instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		googleSaveGame = GetComponent<GoogleSaveGame>();
	}

	void Start()
	{
		notLoggedSince = Time.unscaledTime;
		if(Data.googlePlayEnabled) googleSaveGame.connect();
	}

	void Update()
	{
		if(!Data.googlePlayEnabled || googleSaveGame.isLogged)
		{
			notLoggedSince = Time.unscaledTime;
		}
		else if(Time.unscaledTime - notLoggedSince > RETRY_CONNECT)
		{
			notLoggedSince = Time.unscaledTime;
			googleSaveGame.wantTryConnect();
		}
	}

	public void addListener(GameObject listener)
	{
		listeners.Add(listener);
	}

	public void removeListener(GameObject listener)
	{
		listeners.Remove(listener);
	}

	/// <summary>
	/// Sent by GoogleSaveGame when sign-in completes.
	/// </summary>
	void inicializeCompleate()
	{
		foreach(GameObject listener in listeners) listener.SendMessage("inicializeCompleate");
		googleSaveGame.openSaveGame(() => googleSaveGame.loadData(saveGameLoaded, saveGameError), saveGameError);
	}

	void saveGameLoaded(string data)
	{
		Data.loadSaveData(data);
		if(Data.googleNeedSave) saveGame();
	}

	public void saveGame()
	{
		if(!googleSaveGame.isLogged) return;
		googleSaveGame.saveGame(Data.getSaveData(), () => Data.googleNeedSave = false, saveGameError);
	}

	void saveGameError()
	{
		Debug.LogWarning("Saved game: request failed");
	}
}
