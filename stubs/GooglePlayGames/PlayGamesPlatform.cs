// Stand-in of the Play Games plugin's platform and configuration (GooglePlayGames,
// GooglePlayGames.BasicApi): sign-in always succeeds, as the local player that the setting
// PLAYGAMES_PLAYER names ("Jugador" by default). Only the members that the game's scripts call.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
        private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
        private bool authenticated;

        public static PlayGamesPlatform Instance { get { return instance; } }

        public static bool DebugLogEnabled { get; set; }

        /// <summary>The configuration given to InitializeInstance, which keeps the invitation delegate.</summary>
        public PlayGamesClientConfiguration Configuration { get; private set; }

        public ILocalUser localUser { get { return user; } }

        public IRealTimeMultiplayerClient RealTime { get; } = new LoopbackRealTimeClient();

        internal static string PlayerName { get { return Environment.GetEnvironmentVariable("PLAYGAMES_PLAYER") ?? "Jugador"; } }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance.Configuration = configuration; }

        /// <summary>Makes this the active Social platform.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.Active = instance;
            return instance;
        }

        internal static void Log(string message)
        {
            if (DebugLogEnabled)
            {
                Debug.Log("[Play Games] " + message);
            }
        }

        public void Authenticate(Action<bool> callback, bool silent)
        {
            user.id = PlayerName;
            authenticated = true;
            Log("signed in as " + user.id + (silent ? " (silent)" : ""));
            callback(true);
        }

        public bool IsAuthenticated() { return authenticated; }

        public void SignOut()
        {
            authenticated = false;
            Log("signed out");
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        public string id { get; internal set; }
    }
}

namespace GooglePlayGames.BasicApi
{
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);

    public class PlayGamesClientConfiguration
    {
        public InvitationReceivedDelegate InvitationDelegate { get; private set; }

        public class Builder
        {
            private InvitationReceivedDelegate invitationDelegate;

            public Builder WithInvitationDelegate(InvitationReceivedDelegate invitationDelegate)
            {
                this.invitationDelegate = invitationDelegate;
                return this;
            }

            /// <summary>Saved games are not used by the game: nothing to set.</summary>
            public Builder EnableSavedGames() { return this; }

            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration { InvitationDelegate = invitationDelegate }; }
        }
    }
}
