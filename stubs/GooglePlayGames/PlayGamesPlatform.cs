// Stand-in for the Google Play Games plug-in's PlayGamesPlatform and its local user (GooglePlayGames):
// sign-in happens on this machine and always succeeds with one local player; achievements, scores and
// the UI calls are printed. Saved games and real-time matches are in SavedGame.cs and Multiplayer.cs.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform instance;

        private PlayGamesLocalUser user = new PlayGamesLocalUser();
        private ISavedGameClient savedGame = new LocalSavedGameClient();
        private IRealTimeMultiplayerClient realTime = new LocalRealTimeClient();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform();
                return instance;
            }
        }

        // A new platform, signed out.
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform();
        }

        // Makes this platform Social.Active.
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public ISavedGameClient SavedGame
        {
            get { return savedGame; }
        }

        public IRealTimeMultiplayerClient RealTime
        {
            get { return realTime; }
        }

        public void SignOut()
        {
            Console.WriteLine("[PlayGames] SignOut");
            user.authenticated = false;
        }

        public void UnlockAchievement(string achievementID, Action<bool> callback)
        {
            Console.WriteLine("[PlayGames] UnlockAchievement " + achievementID);
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("[PlayGames] ReportScore " + score + " " + board);
            callback(true);
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("[PlayGames] ShowAchievementsUI");
        }

        public void ShowLeaderboardUI()
        {
            Console.WriteLine("[PlayGames] ShowLeaderboardUI");
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }

        public string userName
        {
            get { return "Local Player"; }
        }

        // Signs the local player in at once.
        public void Authenticate(Action<bool> callback)
        {
            Console.WriteLine("[PlayGames] Authenticate " + userName);
            authenticated = true;
            callback(true);
        }
    }
}
