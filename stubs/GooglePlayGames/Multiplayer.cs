// Stand-in for the Google Play Games plug-in's real-time multiplayer: a room connects at once with one opponent and prints what is sent;
// invitations come from the players the host names.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnParticipantLeft(Participant participant);
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }

    public interface IRealTimeMultiplayerClient
    {
        void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
        void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
        void AcceptFromInbox(RealTimeMultiplayerListener listener);
        void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener);
        void DeclineInvitation(string invitationId);
        void LeaveRoom();
        List<Participant> GetConnectedParticipants();
        Participant GetSelf();
        void SendMessageToAll(bool reliable, byte[] data);
        void GetAllInvitations(Action<Invitation[]> callback);
    }

    public enum InvType { RealTime }

    public class Invitation
    {
        internal Invitation(string invitationId, Participant inviter)
        {
            InvitationId = invitationId;
            Inviter = inviter;
        }

        public string InvitationId { get; }
        public Participant Inviter { get; }
        public InvType InvitationType { get; }
    }

    public class Participant
    {
        internal Participant(string displayName, string participantId, Player player = null)
        {
            DisplayName = displayName;
            ParticipantId = participantId;
            Player = player;
        }

        public string DisplayName { get; }
        public string ParticipantId { get; }
        // Null, as for a player who shows no profile.
        public Player Player { get; }
    }

    // A player's profile; no picture here.
    public class Player
    {
        public Texture2D image { get; }
    }

    internal sealed class RealTimeClient : IRealTimeMultiplayerClient
    {
        internal static readonly Participant Opponent = new Participant("Opponent", "p_2");
        readonly PlayGamesPlatform.LocalPlayer user;
        readonly Participant self;
        internal RealTimeMultiplayerListener room;   // the listener of the connected room, null outside one
        internal InvitationReceivedDelegate invitationDelegate;
        readonly List<Invitation> invitations = new List<Invitation>();   // received, neither accepted nor declined

        internal RealTimeClient(PlayGamesPlatform.LocalPlayer user)
        {
            this.user = user;
            self = new Participant(user.userName, "p_1");
        }

        void Connect(string how, RealTimeMultiplayerListener listener)
        {
            if (!user.authenticated)
            {
                Console.WriteLine("[GPGS] " + how + ": not signed in, no room");
                listener.OnRoomConnected(false);
                return;
            }
            Console.WriteLine("[GPGS] " + how + ": room connected with " + Opponent.DisplayName);
            room = listener;
            listener.OnRoomSetupProgress(20f);
            listener.OnPeersConnected(new[] { Opponent.ParticipantId });
            listener.OnRoomConnected(true);
        }

        /// <summary>
        /// minOpponents, maxOpponents and variant are ignored. The room connects at once with
        /// exactly one opponent instead of running matchmaking.
        /// </summary>
        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            Connect("quick game", listener);
        }

        /// <summary>
        /// No invitation screen is shown. The room connects at once as if an invitation had been
        /// sent and accepted.
        /// </summary>
        public void CreateWithInvitationScreen(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            Connect("invitation sent and accepted", listener);
        }

        /// <summary>
        /// No inbox is shown and no invitation is chosen or removed. The room simply connects.
        /// </summary>
        public void AcceptFromInbox(RealTimeMultiplayerListener listener) { Connect("invitation taken from the inbox", listener); }

        public void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener)
        {
            invitations.RemoveAll(i => i.InvitationId == invitationId);
            Connect("invitation " + invitationId + " accepted", listener);
        }

        public void DeclineInvitation(string invitationId)
        {
            invitations.RemoveAll(i => i.InvitationId == invitationId);
            Console.WriteLine("[GPGS] invitation " + invitationId + " declined");
        }

        // Host: player NAME invites the local player to a match.
        internal void Invite(string name)
        {
            Invitation invitation = new Invitation("inv_" + name, new Participant(name, "p_" + name, new Player()));
            invitations.Add(invitation);
            Console.WriteLine("[GPGS] invitation " + invitation.InvitationId + " from " + name);
            if (invitationDelegate != null) invitationDelegate(invitation, false);
        }

        // Host: the opponent leaves the connected room.
        internal void OpponentLeaves()
        {
            if (room == null) { Console.WriteLine("[GPGS] no room: nobody to leave"); return; }
            Console.WriteLine("[GPGS] " + Opponent.DisplayName + " left the room");
            room.OnPeersDisconnected(new[] { Opponent.ParticipantId });
        }

        public void LeaveRoom()
        {
            RealTimeMultiplayerListener left = room;
            room = null;
            if (left == null) { Console.WriteLine("[GPGS] leave room: not in a room"); return; }
            Console.WriteLine("[GPGS] left the room");
            left.OnLeftRoom();
        }

        public List<Participant> GetConnectedParticipants()
        {
            return room == null ? new List<Participant>() : new List<Participant> { self, Opponent };
        }

        public Participant GetSelf() { return room == null ? null : self; }

        /// <summary>
        /// Nothing reaches an opponent; the message is only printed, in either mode.
        /// </summary>
        public void SendMessageToAll(bool reliable, byte[] data)
        {
            Console.WriteLine("[GPGS] " + (room == null ? "not in a room, dropped: " : "sent" + (reliable ? " reliable: " : ": "))
                + PlayGamesPlatform.Describe(data));
        }

        public void GetAllInvitations(Action<Invitation[]> callback) { callback(invitations.ToArray()); }
    }
}
