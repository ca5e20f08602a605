// Stand-in for the Google Play Games plug-in's client configuration and common types.
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);

    public enum DataSource { ReadCacheOrNetwork }

    // Saved games are always on here; the one setting kept is who hears the invitations that arrive.
    public struct PlayGamesClientConfiguration
    {
        internal InvitationReceivedDelegate invitationDelegate;

        public class Builder
        {
            InvitationReceivedDelegate invitationDelegate;

            public Builder EnableSavedGames() { return this; }
            public Builder WithInvitationDelegate(InvitationReceivedDelegate invitationDelegate) { this.invitationDelegate = invitationDelegate; return this; }
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration { invitationDelegate = invitationDelegate }; }
        }
    }
}
