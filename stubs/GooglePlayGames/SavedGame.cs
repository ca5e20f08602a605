// Stand-in for the Google Play Games plug-in's saved games: kept in a text file (SAVEDGAMES_FILE, else savedgames.txt) and read back.
using System;
using System.Collections.Generic;
using System.IO;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success = 1, AuthenticationError = -3, BadInputError = -4 }
    public enum SelectUIStatus { SavedGameSelected = 1, UserClosedUI = 2 }
    public enum ConflictResolutionStrategy { UseLongestPlaytime }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
        string Description { get; }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);
        void Delete(ISavedGameMetadata metadata);
    }

    public struct SavedGameMetadataUpdate
    {
        internal string description;

        public class Builder
        {
            string description;

            // The played time is not kept by this stand-in.
            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime) { return this; }
            public Builder WithUpdatedDescription(string description) { this.description = description; return this; }
            public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate { description = description }; }
        }
    }

    internal sealed class SavedGameMetadata : ISavedGameMetadata
    {
        internal SavedGameMetadata(string filename, string description, bool isOpen)
        {
            Filename = filename;
            Description = description;
            IsOpen = isOpen;
        }

        public string Filename { get; }
        public string Description { get; }
        internal bool IsOpen;

        public override string ToString() { return "SavedGame " + Filename + " (" + Description + ")"; }
    }

    // One line a saved game: file name, description and the data in base64, tab-separated.
    internal sealed class SavedGameClient : ISavedGameClient
    {
        readonly PlayGamesPlatform.LocalPlayer user;

        internal SavedGameClient(PlayGamesPlatform.LocalPlayer user) { this.user = user; }

        static string FilePath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("SAVEDGAMES_FILE");
                return string.IsNullOrEmpty(p) ? "savedgames.txt" : p;
            }
        }

        static Dictionary<string, string[]> Load()
        {
            Dictionary<string, string[]> games = new Dictionary<string, string[]>();
            if (!File.Exists(FilePath)) return games;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] f = line.Split('\t');
                if (f.Length == 3) games[f[0]] = new[] { f[1], f[2] };
            }
            return games;
        }

        static void Store(Dictionary<string, string[]> games)
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string[]> g in games) lines.Add(g.Key + "\t" + g.Value[0] + "\t" + g.Value[1]);
            File.WriteAllLines(FilePath, lines);
        }

        /// <summary>
        /// The data source and the conflict strategy are ignored here, and each name has a single
        /// copy in the file, so no conflict ever arises; the real client reads from the given
        /// source and settles conflicting copies with the strategy.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback)
        {
            if (!user.authenticated)
            {
                completedCallback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            string[] game;
            bool found = Load().TryGetValue(filename, out game);
            Console.WriteLine("[GPGS] saved game " + filename + " opened" + (found ? "" : " (new)"));
            // The callback runs before this method returns, whereas the real client answers later,
            // once the platform has replied.
            completedCallback(SavedGameRequestStatus.Success, new SavedGameMetadata(filename, found ? game[0] : "", true));
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            SavedGameMetadata m = metadata as SavedGameMetadata;
            if (m == null || !m.IsOpen)
            {
                completedCallback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            string[] game;
            byte[] data = Load().TryGetValue(m.Filename, out game) ? Convert.FromBase64String(game[1]) : new byte[0];
            Console.WriteLine("[GPGS] saved game " + m.Filename + " read: " + data.Length + " bytes");
            completedCallback(SavedGameRequestStatus.Success, data);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGameMetadata m = metadata as SavedGameMetadata;
            if (m == null || !m.IsOpen)
            {
                Console.WriteLine("[GPGS] commit refused: the saved game is not open");
                callback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            m.IsOpen = false;
            string description = updateForMetadata.description ?? m.Description;
            Dictionary<string, string[]> games = Load();
            games[m.Filename] = new[] { description.Replace('\t', ' ').Replace('\n', ' '), Convert.ToBase64String(updatedBinaryData) };
            Store(games);
            Console.WriteLine("[GPGS] saved game " + m.Filename + " written: " + updatedBinaryData.Length + " bytes");
            callback(SavedGameRequestStatus.Success, new SavedGameMetadata(m.Filename, description, false));
        }

        // The picker: the first kept game, else a new one when creating is allowed, else the player closes it.
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            // No list is shown here: the title only reaches the log, and the count limit and the
            // delete option go unused; the real client shows a picker for the player to choose
            // from.
            foreach (KeyValuePair<string, string[]> g in Load())
            {
                Console.WriteLine("[GPGS] " + uiTitle + ": " + g.Key + " selected");
                callback(SelectUIStatus.SavedGameSelected, new SavedGameMetadata(g.Key, g.Value[0], false));
                return;
            }
            Console.WriteLine("[GPGS] " + uiTitle + ": " + (showCreateSaveUI ? "new save selected" : "closed"));
            if (showCreateSaveUI) callback(SelectUIStatus.SavedGameSelected, new SavedGameMetadata("", "", false));
            else callback(SelectUIStatus.UserClosedUI, null);
        }

        public void Delete(ISavedGameMetadata metadata)
        {
            Dictionary<string, string[]> games = Load();
            if (games.Remove(metadata.Filename)) Store(games);
            Console.WriteLine("[GPGS] saved game " + metadata.Filename + " deleted");
        }
    }
}
