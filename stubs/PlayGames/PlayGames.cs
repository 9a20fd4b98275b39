// Stand-in for the Google Play Games plugin: sign-in always succeeds, and each saved game keeps its
// bytes in a file beside PlayerPrefs (savedgame-<name>.bin under Application.persistentDataPath),
// so what was committed is read back on a later run. Callbacks are invoked at once.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static PlayGamesPlatform Instance { get; private set; }

		private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
		private readonly ISavedGameClient savedGame = new FileSavedGameClient();

		public ILocalUser localUser { get { return user; } }

		public ISavedGameClient SavedGame { get { return savedGame; } }

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			Instance = new PlayGamesPlatform();
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void SignOut()
		{
			user.authenticated = false;
		}
	}

	internal class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}
	}

	internal class FileSavedGameClient : ISavedGameClient
	{
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
			ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
		{
			string path = Path.Combine(Application.persistentDataPath, "savedgame-" + filename + ".bin");
			completedCallback(SavedGameRequestStatus.Success, new FileSavedGame(path));
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
			byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			File.WriteAllBytes(((FileSavedGame)metadata).path, updatedBinaryData);
			callback(SavedGameRequestStatus.Success, metadata);
		}

		/// <summary>
		/// A saved game never committed reads as empty, as a newly opened one does.
		/// </summary>
		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			string path = ((FileSavedGame)metadata).path;
			completedCallback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
		}
	}

	internal class FileSavedGame : ISavedGameMetadata
	{
		public readonly string path;

		public FileSavedGame(string path)
		{
			this.path = path;
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public Builder EnableSavedGames()
			{
				return this;
			}

			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}

	public enum DataSource
	{
		ReadCacheOrNetwork
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum ConflictResolutionStrategy
	{
		UseLongestPlaytime
	}

	public enum SavedGameRequestStatus
	{
		Success = 1
	}

	public interface ISavedGameMetadata
	{
	}

	/// <summary>
	/// The stand-in keeps only a saved game's bytes, so the update carries nothing.
	/// </summary>
	public struct SavedGameMetadataUpdate
	{
		public struct Builder
		{
			public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
			{
				return this;
			}

			public Builder WithUpdatedDescription(string description)
			{
				return this;
			}

			public SavedGameMetadataUpdate Build()
			{
				return new SavedGameMetadataUpdate();
			}
		}
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source,
			ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
			byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	/// <summary>
	/// The scripts only name this namespace; a namespace exists only with a type in it.
	/// </summary>
	internal class Placeholder
	{
	}
}
