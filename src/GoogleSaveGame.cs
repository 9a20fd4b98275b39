/*
 * Connects to Google Play Games and reads and writes one cloud save slot as ASCII text. connect()
 * or wantTryConnect() first checks the internet connection. Then a coroutine configures, activates
 * and authenticates the platform, one frame apart. A failed check or login sets a 60-second wait
 * during which wantTryConnect does nothing. openSaveGame must succeed before saveGame or loadData,
 * because both use the metadata it stores. Each request stores its callbacks in shared fields that
 * the platform's completion handler calls, so a new request replaces the callbacks of one still
 * pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;


public class GoogleSaveGame : MonoBehaviour
{
    const int WAIT_RETRY_CONNECT = 60;
    public bool isLogged = false;
    private ISavedGameMetadata savedGameMetadata;
    public bool wantConnect = false;
    private bool isConnecting = false;
    private float nextTimeTryReconect = 0;

    void Awake()
    {
        enabled = false;
    }

    private void init()
    {
        Debug.Log("******* GOOGLE INIT");

        StartCoroutine(Util.checkInternetConnection((isConnected) =>
        {
            if (isConnected)
            {
                StartCoroutine(SocialLogin());
            }
            else
            {
                // With no connection, wantTryConnect ignores calls for WAIT_RETRY_CONNECT seconds
                // of unscaled time; a failure at 10 s allows a retry from 70 s on.
                nextTimeTryReconect = Time.unscaledTime + WAIT_RETRY_CONNECT;
            }
        }));
    }

    public void wantTryConnect()
    {
        if (Time.unscaledTime < nextTimeTryReconect)
        {
            return;
        }

        // Retries only after connect() has been asked for, and only while MenuController.instance
        // or SettingsMenu.exists is set.
        if (wantConnect && (MenuController.instance || SettingsMenu.exists))
        {
            init();
        }
    }

    IEnumerator SocialLogin()
    {
        // Each yield waits one frame, so configuration, activation and authentication run on
        // separate frames.
        yield return null;

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();

        yield return null;

        PlayGamesPlatform.InitializeInstance(config);

        yield return null;

        PlayGamesPlatform.Activate();

        yield return null;

        Social.localUser.Authenticate(playAuthenticate);
    }

    private void playAuthenticate(bool success)
    {
        Debug.Log("Autentication: " + (success ? "SUCCESS" : "ERROR"));

        if (success)
        {
            isLogged = success;
            // SendMessage calls inicializeCompleate on every component of this GameObject that has
            // it; with default options Unity logs an error if none does.
            SendMessage("inicializeCompleate");
        }
        else
        {
            nextTimeTryReconect = Time.unscaledTime + WAIT_RETRY_CONNECT;
        }
    }

    public void openSaveGame(Action successCallback, Action errorCallback)
    {
        this.successCallback = successCallback;
        this.errorCallback = errorCallback;

        // The slot name is fixed, so there is a single save slot.
        OpenSavedGame("savegame1");
    }

    void OpenSavedGame(string filename)
    {
        // Reads from the local cache or the network; when copies conflict, the one with the
        // longest playtime wins.
        PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(filename,
                DataSource.ReadCacheOrNetwork,
                ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpened);
    }

    Action successCallback;
    Action errorCallback;

    void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        // Stored before the status check, so a failed open still replaces the metadata that
        // saveGame and loadData will use.
        savedGameMetadata = game;

        if (status == SavedGameRequestStatus.Success)
            successCallback();
        else
            errorCallback();
    }

    public void saveGame(string data, Action successCallback, Action errorCallback)
    {
        this.successCallback = successCallback;
        this.errorCallback = errorCallback;

        // The played time is Time.time, in seconds. ASCII turns any non-ASCII character into '?'.
        SaveGame(savedGameMetadata, Encoding.ASCII.GetBytes(data), TimeSpan.FromSeconds(Time.time));
    }

    void SaveGame(ISavedGameMetadata game, byte[] savedData, TimeSpan totalPlaytime)
    {
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

        SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
        // The description records the local date and time of the save in DateTime's default string
        // form.
        builder = builder.WithUpdatedPlayedTime(totalPlaytime).WithUpdatedDescription("Saved game at " + System.DateTime.Now);

        SavedGameMetadataUpdate updatedMetadata = builder.Build();

        savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
    }

    void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
            successCallback();
        else
            errorCallback();
    }

    public void loadData(Action<string> successCallback, Action errorCallback)
    {
        LoadGameData(savedGameMetadata, successCallback, errorCallback);
    }

    void LoadGameData(ISavedGameMetadata game, Action<string> successCallback, Action errorCallback)
    {
        // Load has its own string callback field but shares errorCallback with open and save.
        this.successCallback2 = successCallback;
        this.errorCallback = errorCallback;

        PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, OnSavedGameDataRead);
    }

    Action<string> successCallback2;

    void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
    {
        // Decoded as ASCII to match how saveGame encoded the text.
        if (status == SavedGameRequestStatus.Success)
            successCallback2(Encoding.ASCII.GetString(data));
        else
            errorCallback();
    }
    public void connect()
    {
        wantConnect = true;

        // Unlike wantTryConnect, this ignores the retry wait and starts connecting whenever the
        // user is not logged in.
        if (isLogged == false)
        {
            init();
        }
    }

    public void disconnect()
    {
        wantConnect = false;

        // wantConnect is cleared either way, which stops wantTryConnect from reconnecting;
        // sign-out runs only when logged in.
        if (isLogged)
        {
            PlayGamesPlatform.Instance.SignOut();

            isLogged = false;
        }
    }

}
