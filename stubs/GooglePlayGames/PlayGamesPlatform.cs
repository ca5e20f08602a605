// Stand-in for the Google Play Games plug-in's platform: one local player who signs in at once, kept scores, and the host's hooks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform sInstance;
        // The service keeps each leaderboard's best score across relaunches.
        static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        readonly LocalPlayer user = new LocalPlayer();
        readonly RealTimeClient realTime;
        readonly SavedGameClient savedGame;

        static PlayGamesPlatform() { Engine.OnReset += () => sInstance = null; }

        PlayGamesPlatform()
        {
            realTime = new RealTimeClient(user);
            savedGame = new SavedGameClient(user);
        }

        public static PlayGamesPlatform Instance
        {
            get { return sInstance ?? (sInstance = new PlayGamesPlatform()); }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (sInstance != null) Console.WriteLine("[GPGS] already initialized; only an invitation delegate is taken");
            else sInstance = new PlayGamesPlatform();
            if (configuration.invitationDelegate != null) sInstance.realTime.invitationDelegate = configuration.invitationDelegate;
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser { get { return user; } }
        public IRealTimeMultiplayerClient RealTime { get { return realTime; } }
        public ISavedGameClient SavedGame { get { return savedGame; } }

        /// <summary>
        /// silent is ignored, and sign-in always succeeds at once with no sign-in screen.
        /// </summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            user.Authenticate(callback);
        }

        public void SignOut()
        {
            user.authenticated = false;
            Console.WriteLine("[GPGS] signed out");
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok)
            {
                long best;
                // A higher score always counts as the better one here, whatever ranking order the
                // leaderboard would use on the service.
                if (!scores.TryGetValue(board, out best) || score > best) scores[board] = score;
                Console.WriteLine("[GPGS] score " + score + " posted to " + board + " (best " + scores[board] + ")");
            }
            else Console.WriteLine("[GPGS] score " + score + " not posted: not signed in");
            if (callback != null) callback(ok);
        }

        /// <summary>
        /// No leaderboard screen opens. Only the local player's kept best is printed.
        /// </summary>
        public void ShowLeaderboardUI(string board)
        {
            long best;
            Console.WriteLine(scores.TryGetValue(board, out best)
                ? "[GPGS] leaderboard " + board + ": 1. " + user.userName + " " + best
                : "[GPGS] leaderboard " + board + ": no scores");
        }

        // Host: a real-time message from the online opponent, delivered to the room's listener.
        public static bool DeliverFromOpponent(byte[] data)
        {
            RealTimeMultiplayerListener room = sInstance == null ? null : sInstance.realTime.room;
            if (room == null)
            {
                Console.WriteLine("[GPGS] no room: opponent message " + Describe(data) + " dropped");
                return false;
            }
            room.OnRealTimeMessageReceived(true, RealTimeClient.Opponent.ParticipantId, data);
            return true;
        }

        // Host: player NAME sends an invitation; the opponent leaves the room.
        public static void InviteFrom(string name) { Instance.realTime.Invite(name); }
        public static void OpponentLeaves() { Instance.realTime.OpponentLeaves(); }

        // Host: a message in the game's format: version 3, the ASCII code, then each number as a 4-byte float
        // (for 'I', whose one field is a byte, each number as a byte).
        public static byte[] BuildMessage(char code, params float[] numbers)
        {
            List<byte> bytes = new List<byte> { 3, (byte)code };
            foreach (float n in numbers)
            {
                if (code == 'I') bytes.Add((byte)n);
                else bytes.AddRange(BitConverter.GetBytes(n));
            }
            return bytes.ToArray();
        }

        // The code letter and the floats of a message (bytes left over after the floats as numbers).
        internal static string Describe(byte[] data)
        {
            if (data == null || data.Length < 2) return "(" + (data == null ? 0 : data.Length) + " bytes)";
            StringBuilder sb = new StringBuilder().Append((char)data[1]);
            int i = 2;
            for (; i + 4 <= data.Length; i += 4) sb.Append(' ').Append(BitConverter.ToSingle(data, i).ToString(CultureInfo.InvariantCulture));
            for (; i < data.Length; i++) sb.Append(' ').Append(data[i]);
            if (data[0] != 3) sb.Append(" (version ").Append(data[0]).Append(')');
            return sb.ToString();
        }

        internal sealed class LocalPlayer : ILocalUser
        {
            public bool authenticated { get; internal set; }
            /// <summary>
            /// A fixed name, not the signed-in account's name.
            /// </summary>
            public string userName { get { return "Local Player"; } }

            public void Authenticate(Action<bool> callback)
            {
                if (!authenticated) Console.WriteLine("[GPGS] signed in as " + userName);
                authenticated = true;
                if (callback != null) callback(true);
            }
        }
    }
}
