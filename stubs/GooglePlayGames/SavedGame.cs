// Stand-in for the Google Play Games plug-in's saved games (GooglePlayGames.BasicApi.SavedGame): each
// named slot is a file in the folder "SavedGames" under Application.persistentDataPath. Opening makes
// the file if it is missing; every request succeeds and calls back at once.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public interface ISavedGameMetadata
    {
    }

    // The update's description and played time are not kept: no metadata is read back.
    public struct SavedGameMetadataUpdate
    {
        public struct Builder
        {
            public Builder WithUpdatedDescription(string description)
            {
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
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
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }

    internal class LocalSavedGameMetadata : ISavedGameMetadata
    {
        public string Filename;
        public string Path;
    }

    internal class LocalSavedGameClient : ISavedGameClient
    {
        /// <summary>
        /// The data source and conflict strategy are ignored here, while the plug-in uses them to
        /// choose between a cached and a network copy and to settle conflicting versions.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            string folder = System.IO.Path.Combine(Application.persistentDataPath, "SavedGames");
            Directory.CreateDirectory(folder);

            LocalSavedGameMetadata metadata = new LocalSavedGameMetadata();
            metadata.Filename = filename;
            metadata.Path = System.IO.Path.Combine(folder, filename);
            if (!File.Exists(metadata.Path))
                File.WriteAllBytes(metadata.Path, new byte[0]);

            Console.WriteLine("[PlayGames] OpenSavedGame " + filename);
            callback(SavedGameRequestStatus.Success, metadata);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            LocalSavedGameMetadata game = (LocalSavedGameMetadata)metadata;
            // The bytes replace the whole local file at once, where the plug-in sends them to the
            // player's cloud save.
            File.WriteAllBytes(game.Path, updatedBinaryData);

            Console.WriteLine("[PlayGames] CommitUpdate " + game.Filename + " " + updatedBinaryData.Length + " bytes");
            callback(SavedGameRequestStatus.Success, metadata);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            LocalSavedGameMetadata game = (LocalSavedGameMetadata)metadata;
            byte[] data = File.ReadAllBytes(game.Path);

            Console.WriteLine("[PlayGames] ReadBinaryData " + game.Filename + " " + data.Length + " bytes");
            completedCallback(SavedGameRequestStatus.Success, data);
        }
    }
}
