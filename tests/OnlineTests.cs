/*
 * These tests drive the online lobby ("Main") and the match scene ("MainGame_2") with taps and
 * drags. Lines starting with "opponent" play the other side's messages, invitations or departure.
 * Logged returns the text output of its steps, where sent messages appear as "sent reliable: …".
 * InMatch is the shared path from the lobby through a quick game into a connected match. Whose
 * turn it is shows as "Fire" or "Wait", and health shows as a scrollbar's size.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlineTests : GameTest
{
    // The lobby opened by name, signed in, a quick game found: the match scene with the room connected.
    private void InMatch()
    {
        Launch("Main");
        // Each tap is followed by a one-second wait before the next step.
        Run("wait 1", "tap Button_Multiplaer", "wait 1", "tap Button_Find_Opponent", "wait 1");
    }

    /// <summary>
    /// A full health bar reads 1, and one hit leaves 0.5.
    /// </summary>
    private static float Bar(string name) { return Find(name).GetComponent<Scrollbar>().size; }

    [Fact]
    public void LobbyAndMatchShowTheSmallBanner()
    {
        Launch("Main");
        // The banner message must appear both when the lobby opens and again once the match
        // starts.
        Assert.Contains("[Ads] small banner shown", Logged("wait 1", "tap Button_Multiplaer", "wait 1"));
        Assert.Contains("[Ads] small banner shown", Logged("tap Button_Find_Opponent", "wait 1"));
    }

    [Fact]
    public void QuickGameReachesTheMatchWithMyTurnFirst()
    {
        InMatch();
        Assert.Equal("MainGame_2", Scene);
        Assert.Equal("Fire", Text("text_wait"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LocalShotSendsItsMessageAndHitsTheOpponent()
    {
        InMatch();
        // A leftward drag is the local shot. It sends two reliable messages, passes the turn and
        // halves the enemy's bar.
        string sent = Logged("drag 400 590 100 590", "wait 0.5");
        Assert.Contains("sent reliable: O 180.7", sent);
        Assert.Contains("sent reliable: I 1", sent);
        Assert.Equal("Wait", Text("text_wait"));
        Assert.Equal(0.5f, Bar("Live_Scrol_Enemy"));
    }

    [Fact]
    public void SecondHitKillsTheOpponentScoresAndTellsHim()
    {
        InMatch();
        // The second identical shot kills: the left score becomes 1 and a "D" message is sent.
        string sent = Logged("drag 400 590 100 590", "wait 0.5", "drag 400 590 100 590", "wait 0.5");
        Assert.Equal("1", Text("Text_Score_Left"));
        Assert.Contains("sent reliable: D", sent);
    }

    [Fact]
    public void OpponentShotMessageMovesTheEnemyArmAndLaunchesItsArrow()
    {
        InMatch();
        Run("opponent R 170 5", "wait 0.3");
        // The "R 170" message turns the enemy's arm to about 170°, accepting 169–172.
        Assert.InRange(Find("Archer_Right_Full").GetComponentInChildren<Ruka_Controller_Enemy>().transform.localEulerAngles.z, 169f, 172f);
        // The opponent's "O" message launches an arrow that halves the player's bar and gives the
        // turn back.
        Run("opponent O 179 5 5600 0", "wait 1");
        Assert.Equal(0.5f, Bar("Live_Scrol_Player"));
        Assert.Equal("Fire", Text("text_wait"));
    }

    [Fact]
    public void AfterADeathNewArchersComeAndTheScoresGoOn()
    {
        InMatch();
        var dead = Find("Archer_Left_Full");
        // An incoming "D" scores for the right side and shows the particles. Within 2.1 s more,
        // fresh archers replace the dead one at full health, the room is kept and it is the
        // player's turn again. A second "D" raises the score to 2.
        Run("drag 400 590 100 590", "opponent D", "wait 1");
        Assert.Equal("1", Text("Text_Score_Right"));
        Assert.NotNull(Find("Particle_for_smile"));
        Assert.DoesNotContain("left the room", Logged("wait 2.1"));
        Assert.NotSame(dead, Find("Archer_Left_Full"));
        Assert.Equal(1f, Bar("Live_Scrol_Player"));
        Assert.Equal(1f, Bar("Live_Scrol_Enemy"));
        Assert.Equal("Fire", Text("text_wait"));
        Run("opponent D", "wait 1");
        Assert.Equal("2", Text("Text_Score_Right"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LeavingTheRoomReturnsToTheLobby()
    {
        InMatch();
        Assert.Contains("left the room", Logged("tap Button_Exit", "wait 0.5"));
        Assert.Equal("Main", Scene);
        Assert.NotNull(Find("Button_Multiplaer"));
    }

    [Fact]
    public void OnlyANewerProtocolVersionShowsTheUpdatePanel()
    {
        InMatch();
        // A bare "U" shows no panel; only "U4" brings up the update message.
        Run("opponent U");
        Assert.Null(Find("Massage_Panel"));
        Run("opponent U4");
        Assert.Equal("Update the app to play online", Text("Text_Massage"));
    }

    [Fact]
    public void InvitationIsSentAndAcceptedIntoTheMatch()
    {
        Launch("Main");
        Run("wait 1", "tap Button_Multiplaer", "wait 1", "tap Button_Create_invitation", "wait 1");
        Assert.Equal("MainGame_2", Scene);
    }

    [Fact]
    public void InvitationsAreShownDeclinedOrAcceptedAndTheOpponentMayLeave()
    {
        Launch("Main");
        // Bob's invitation is not shown at 2.5 s but is at 3 s. Closing it declines it by id. Once
        // in a match through Ann's accepted invitation, Cid's is declined at once, and the
        // opponent leaving shows a message.
        Run("wait 1", "tap Button_Multiplaer", "wait 1", "opponent invite Bob", "wait 2.5");
        Assert.Null(Find("Text_inviter"));
        Run("wait 0.5");
        Assert.Equal("Bob", Text("Text_inviter"));
        Assert.Contains("invitation inv_Bob declined", Logged("tap Button_Close_invitation"));
        Run("opponent invite Ann", "wait 3", "tap Button_Accept", "wait 1");
        Assert.Equal("MainGame_2", Scene);
        Assert.Contains("invitation inv_Cid declined", Logged("opponent invite Cid"));
        Run("opponent leave");
        Assert.Equal("Opponent left the game", Text("Text_Massage"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ExitFromTheLobbyOpensTheMainMenu()
    {
        Launch("Main");
        Run("wait 1", "tap Button_Exit", "wait 1");
        Assert.Equal("[3]MainScene", Scene);
    }

    [Fact]
    public void InvitationFromAnUnknownInviterIsShownAsSomeone()
    {
        Launch("Main");
        Run("wait 1", "tap Button_Multiplaer", "wait 1");
        // The invitation is built through its non-public constructor with id "inv_x" and a null
        // second argument. Passed straight to the handler, it is shown under the name "Someone"
        // after 3.5 s.
        var invitation = (GooglePlayGames.BasicApi.Multiplayer.Invitation)System.Activator.CreateInstance(
            typeof(GooglePlayGames.BasicApi.Multiplayer.Invitation),
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new object[] { "inv_x", null }, null);
        MultiplayerController.Instance.OnInvitationReceived(invitation, false);
        Run("wait 3.5");
        Assert.Equal("Someone", Text("Text_inviter"));
    }
}
