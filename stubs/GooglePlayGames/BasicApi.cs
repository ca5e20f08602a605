// Stand-in for the Google Play Games plug-in's client configuration and common types.
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);

    public enum DataSource { ReadCacheOrNetwork }

    // Saved games are always on here and no invitation ever arrives, so the settings change nothing.
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() { return this; }
            public Builder WithInvitationDelegate(InvitationReceivedDelegate invitationDelegate) { return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}
