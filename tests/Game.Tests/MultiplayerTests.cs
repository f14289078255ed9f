using System.Linq;
using Photon.Pun;
using UnityEngine;
using Xunit;

public class MultiplayerTests
{
    /// <summary>
    /// Just connects from the main menu; the Lobby scene comes from ConnectToServer.
    /// </summary>
    static readonly string[] Lobby = { "click MainMenuController.LoadLevelSelect", "click ConnectToServer.OnClickConnect" };
    /// <summary>
    /// The room browser is reached by loading the RoomLobby scene directly after connecting.
    /// </summary>
    static readonly string[] RoomLobby = { "click MainMenuController.LoadLevelSelect", "click ConnectToServer.OnClickConnect", "scene RoomLobby" };

    /// <summary>
    /// Uses activeInHierarchy, so an object also counts as hidden when any of its parents is
    /// inactive.
    /// </summary>
    static bool Shown(string name) => Game.Find(name).activeInHierarchy;

    /// <summary>Disconnected before, so the multiplayer button connects again without an error.</summary>
    static void Reconnects()
    {
        // Any "Error" line printed during the reconnect fails the check, as does not reaching the
        // Lobby scene.
        string shown = Game.Then("click ConnectToServer.OnClickConnect", "show");
        Assert.DoesNotContain("Error", shown);
        Assert.Contains("scene: Lobby", shown);
    }

    /// <summary>
    /// Looks the player up by its scene name, e.g. "MonkeyPlayer(Clone)" for the spawned monkey.
    /// </summary>
    static MultiplayerRoundController Rounds(string player) => Game.Find(player).GetComponent<MultiplayerRoundController>();

    [Fact]
    public void ConnectOpensTheLobby()
    {
        Assert.Contains("scene: Lobby", Game.Start(Lobby, "show"));
        // With this flag on, PhotonNetwork carries the master's level load to the other player.
        Assert.True(PhotonNetwork.AutomaticallySyncScene);
        Assert.Equal("Multiplayer", SingleOrMultiSelect.SingleOrMulti);
    }

    [Fact]
    public void QuickMatchJoinsAFreeRoomOrMakesOneAndStopSearchLeaves()
    {
        // Ann1 is visible and has room, so FindMatch joins it instead of creating a room, and the
        // stop-search button shows.
        Game.Start(Lobby, "remote room Ann1", "click MatchmakingLobbyManager.FindMatch", "wait 0.1");
        Assert.Equal("Ann1", PhotonNetwork.CurrentRoom.Name);
        Assert.True(Shown("StopSearchButton"));
        Game.Then("click MatchmakingLobbyManager.StopSearch", "wait 0.1");
        Assert.Null(PhotonNetwork.CurrentRoom);
        Assert.True(Shown("FindMatchButton"));
        Assert.False(Shown("SearchingForMatchText"));

        // A fresh run with no remote room: FindMatch creates a visible room with the "RoomName_"
        // prefix, and this side is its master.
        Game.Start(Lobby, "click MatchmakingLobbyManager.FindMatch", "wait 0.1");
        Assert.StartsWith("RoomName_", PhotonNetwork.CurrentRoom.Name);
        Assert.True(PhotonNetwork.CurrentRoom.IsVisible);
        Assert.True(PhotonNetwork.IsMasterClient);
    }

    [Fact]
    public void PrivateMatchCreatesRetriesCancelsAndGoesBack()
    {
        // The typed name is free, so the click creates the hidden room r1 with this side alone in
        // it.
        Game.Start(Lobby, "type RoomNameInput r1", "click MatchmakingLobbyManager.CreateOrJoinPrivateRoom");
        Assert.Equal("r1", PhotonNetwork.CurrentRoom.Name);
        Assert.False(PhotonNetwork.CurrentRoom.IsVisible);
        Assert.True(Shown("SearchingForPrivateMatchPlayerText"));
        var lobby = Object.FindObjectOfType<MatchmakingLobbyManager>();
        // lastAttemptedJoin holds the clock time of the last join attempt; an unchanged value
        // after 3.2 s means no retry ran.
        float first = lobby.lastAttemptedJoin;
        // in its own room the search is over: no join is retried there
        Assert.DoesNotContain("Error", Game.Then("wait 3.2"));
        Assert.Equal(first, lobby.lastAttemptedJoin);

        // Cancelling leaves the room, ends the search and swaps the cancel button back for the
        // create button.
        Game.Then("click MatchmakingLobbyManager.CancelPrivateMatch", "wait 0.1");
        Assert.Null(PhotonNetwork.CurrentRoom);
        Assert.False(lobby.isSearchingForPrivateMatch);
        Assert.True(Shown("CreatePrivateMatchButton"));
        Assert.False(Shown("CancelPrivateMatchButton"));
        // GoBack returns to the mode menu, and Reconnects then checks that the multiplayer button
        // works again from there.
        Assert.Contains("scene: SingleOrMulti", Game.Then("click MatchmakingLobbyManager.GoBack", "wait 0.1", "show"));
        Reconnects();

        // the name is taken by a full room: the join is retried every 3 s until it goes through
        Game.Start(Lobby);
        PhotonRemote.CreateRoom("r2", false, 1);
        Game.Then("type RoomNameInput r2", "click MatchmakingLobbyManager.CreateOrJoinPrivateRoom");
        Assert.Null(PhotonNetwork.CurrentRoom);
        lobby = Object.FindObjectOfType<MatchmakingLobbyManager>();
        first = lobby.lastAttemptedJoin;
        // At 2.8 s the other player leaves and r2 is reopened as a hidden room; no retry has run
        // yet, so the timestamp is unchanged.
        Game.Then("wait 2.8", "remote leave", "remote room r2 hidden");
        Assert.Equal(first, lobby.lastAttemptedJoin);
        Game.Then("wait 0.2");
        // The retry falls 3 s after the first attempt, inside the 0.2 s step, so the difference is
        // between 3 and 3.2; it joins r2 and ends the search.
        Assert.InRange(lobby.lastAttemptedJoin - first, 3f, 3.2f);
        Assert.Equal("r2", PhotonNetwork.CurrentRoom.Name);
        Assert.False(lobby.isSearchingForPrivateMatch);
    }

    [Fact]
    public void PrivateMatchJoinsTheTakenName()
    {
        // Ann's r1 exists first, so the same click joins it: two players, with Ann as master.
        Game.Start(Lobby, "remote room r1 hidden", "type RoomNameInput r1", "click MatchmakingLobbyManager.CreateOrJoinPrivateRoom", "wait 0.1");
        Assert.Equal("r1", PhotonNetwork.CurrentRoom.Name);
        Assert.Equal(2, PhotonNetwork.CurrentRoom.PlayerCount);
        Assert.False(PhotonNetwork.IsMasterClient);
    }

    [Fact]
    public void WithTwoPlayersTheMasterClosesTheRoomAndLoadsALevel()
    {
        // MonkeyMatch ends with Bob joining; with two players the master loads a level and closes
        // the room.
        Assert.Contains("scene: Level", Game.Start(Game.MonkeyMatch, "show"));
        Assert.False(PhotonNetwork.CurrentRoom.IsOpen);
    }

    [Fact]
    public void RoomBrowserListsRoomsJoinsAndLeaves()
    {
        // Hidden rooms stay out of the browser, so only Ann1 is listed.
        string shown = Game.Start(RoomLobby, "remote room Ann1", "remote room Secret hidden", "wait 0.1", "show");
        Assert.Contains("RoomItemName: Ann1", shown);
        Assert.DoesNotContain("Secret", shown);
        // Joins Ann1 through its list item; Ann and this side then each pick an avatar.
        Game.Then("click RoomItem.OnClickItem", "remote avatar 1", "click PlayerItem.OnClickAvatar", "wait 0.1");
        Assert.Equal("Ann1", PhotonNetwork.CurrentRoom.Name);
        Assert.True(Shown("RoomPanel"));
        // Sorting the labels makes the check independent of the order of the player items.
        Assert.Equal(new[] { "Monkey", "Bloon" }, Object.FindObjectsOfType<PlayerItem>().Select(p => p.playerAvatar.text).OrderByDescending(t => t));
        // one of each, but only the master gets the play button and the level drop-down
        Assert.False(Shown("PlayButton"));
        Assert.False(Shown("LevelDropDown"));
        // Leaving clears CurrentRoom and swaps the room panel back for the lobby panel.
        Game.Then("click LobbyManager.OnCLickLeaveRoom", "wait 0.1");
        Assert.Null(PhotonNetwork.CurrentRoom);
        Assert.True(Shown("LobbyPanel"));
        Assert.False(Shown("RoomPanel"));
    }

    [Fact]
    public void RoomBrowserCreatesARoomAndTheMasterPlaysOnceOneMonkeyAndOneBloonAreChosen()
    {
        // Create with no room name typed makes no room.
        Game.Start(RoomLobby, "click LobbyManager.OnClickCreate", "wait 0.1");
        Assert.Null(PhotonNetwork.CurrentRoom);
        // The typed name gives the two-player room "mine" with this side as master; after these
        // avatar picks both players are bloons, so play stays hidden.
        Game.Then("type RoomInput mine", "click LobbyManager.OnClickCreate", "click PlayerItem.OnClickAvatar", "remote join Bob", "remote avatar 0", "wait 0.1");
        Assert.Equal("mine", PhotonNetwork.CurrentRoom.Name);
        Assert.Equal(2, PhotonNetwork.CurrentRoom.MaxPlayers);
        Assert.True(Shown("LevelDropDown"));
        Assert.False(Shown("PlayButton"));  // two bloons
        // Clicking its avatar again switches this side, leaving one monkey and one bloon, so the
        // play button shows.
        Game.Then("click PlayerItem.OnClickAvatar", "wait 0.1");
        Assert.True(Shown("PlayButton"));
        // The drop-down takes the level's menu name; Hedge loads Level2.
        Assert.Contains("scene: Level2", Game.Then("type DropDownLabel Hedge", "click LobbyManager.OnClickPlayButton", "show"));
    }

    [Fact]
    public void EachSideSpawnsItsOwnAvatarAndStripsTheOthers()
    {
        // As master and monkey, this side owns the spawned monkey; Bob's bloon, named Player, has
        // its movement and round scripts off, and the bloon camera and lives HUD are gone.
        Game.Start(Game.MonkeyMatch);
        Assert.Equal("monkey", MultiplayerController.currentPlayerType);
        Assert.True(Game.Find("MonkeyPlayer(Clone)").GetComponent<PhotonView>().IsMine);
        var bloon = GameObject.Find("Player");
        Assert.False(bloon.GetComponent<PhotonView>().IsMine);
        Assert.False(bloon.GetComponent<PlayerMove>().enabled);
        Assert.False(bloon.GetComponent<MultiplayerRoundController>().enabled);
        Assert.Null(GameObject.Find("BloonCam"));
        Assert.Null(GameObject.Find("Heart"));
        Assert.Null(GameObject.Find("LivesCount"));

        // The reverse side: this side owns the bloon, the remote monkey cannot place towers, and
        // the monkey camera is gone while the heart shows.
        Game.Start(Game.BloonMatch);
        Assert.Equal("bloon", MultiplayerController.currentPlayerType);
        Assert.True(GameObject.Find("Player").GetComponent<PhotonView>().IsMine);
        var monkey = Game.Find("MonkeyPlayer(Clone)");
        Assert.False(monkey.GetComponent<PhotonView>().IsMine);
        Assert.False(monkey.GetComponent<TowerPlacer>().enabled);
        Assert.Null(GameObject.Find("MonkeyCam"));
        Assert.True(Shown("Heart"));
    }

    [Fact]
    public void TheGameStartsAfterThe30SecondCountdownNotBefore()
    {
        // a single-player game won first, so its end must not carry over into the match
        SinglePlayerTests.QuietLevel();
        // Round 20 before the walk makes reaching the end point the winning round on easy.
        RoundController.RoundCounter = 20;
        Assert.Contains("EndText: You Won!", Game.Then("hold W 3", "show", "click UIController.ReturnToMenu"));
        // Skip(1) drops the first menu click, since ReturnToMenu already leads to the mode menu;
        // "show" runs once at the start and again after 10 s.
        string shown = Game.Then(Game.MonkeyMatch.Skip(1).Concat(new[] { "show", "wait 10", "show" }).ToArray());
        Assert.False(Shown("EndCanvas"));
        // The countdown reads 30 at the start of the match and 20 ten seconds later.
        Assert.Contains("MultiplayerRoundTimer: 30", shown);
        Assert.Contains("MultiplayerRoundTimer: 20", shown);
        Assert.Contains("MultiplayerRoundDescription: Game starts in:", shown);
        // 10 + 19.5 = 29.5 s: still counting down.
        Game.Then("wait 19.5");
        Assert.False(Rounds("MonkeyPlayer(Clone)").isGameStarted);
        // 30.5 s in total passes the 30 s mark: the game has started and the countdown texts are
        // gone.
        shown = Game.Then("wait 1", "show");
        Assert.True(Rounds("MonkeyPlayer(Clone)").isGameStarted);
        Assert.DoesNotContain("Game starts in:", shown);
        Assert.DoesNotContain("MultiplayerRoundTimer", shown);
    }

    [Fact]
    public void TheBloonReachingEndPointStartsNewRoundsAndRound21OffersFreePlay()
    {
        // the other player's bloon touching EndPoint arrives as its TriggerNewRound RPC
        string shown = Game.Start(Game.MonkeyMatch, "remote rpc Player TriggerNewRound", "show");
        Assert.Contains("RoundCountText: 2", shown);
        Assert.Contains("DollarsText: $700", shown);  // 500 and the monkey's 100 a round
        Assert.False(Shown("FreePlayCanvas"));
        // 19 more RPCs take round 2 to 21, where the free-play offer appears.
        Game.Then(Enumerable.Repeat("remote rpc Player TriggerNewRound", 19).ToArray());
        Assert.Equal(21, MultiplayerRoundController.MultiplayerRoundCounter);
        Assert.True(Shown("FreePlayCanvas"));
        // Accepting free play sets inFreePlay and hides the offer.
        Game.Then("click MultiplayerController.FreePlaySelected");
        Assert.True(MultiplayerController.inFreePlay);
        Assert.False(Game.Find("FreePlayCanvas").activeInHierarchy);
    }

    [Fact]
    public void TheMatchEndsWhenTheOtherLeavesOrTheBloonsLivesRunOut()
    {
        // Each end reason runs in a fresh match: Bob leaving, Bob's bloon broadcasting its death,
        // this bloon's lives reaching 0, and the connection dropping.
        Assert.Contains("EndText: Player Left", Game.Start(Game.MonkeyMatch, "remote leave", "show"));
        Assert.Contains("EndText: You Won!", Game.Start(Game.MonkeyMatch, "remote rpc Player BroadcastDeath 0", "show"));
        Assert.Equal("YouWon", MultiplayerController.reasonForEnd);
        Game.Start(Game.BloonMatch);
        // Lives are set directly; the loss shows after the next 0.1 s.
        PlayerHealth.PlayerLives = 0;
        Assert.Contains("EndText: You Lost", Game.Then("wait 0.1", "show"));
        Game.Start(Game.MonkeyMatch);
        PhotonNetwork.Disconnect();  // the connection drops
        Assert.Contains("EndText: Disconnected", Game.Then("wait 0.1", "show"));
    }

    [Fact]
    public void TheBloonsHealthAndGlueArriveByRpc()
    {
        // The remote bloon's health and glue RPCs reach this side: its material, the PlayerHealth
        // regrow rate of 0.5, and the glue overlay.
        Game.Start(Game.MonkeyMatch, "remote rpc Player BroadcastHealthChange 15 0 0.5 0", "remote rpc Player BroadcastGlueChange true", "wait 0.1");
        Assert.Equal("CeramicBroken2Mat", Game.Find("balloon").GetComponent<MeshRenderer>().material.name);
        Assert.Equal(0.5f, PlayerHealth.RegrowRatePerSec);
        Assert.True(Shown("glueHeartBloonOverlay"));
    }

    [Fact]
    public void OnLevel4TheBloonLosesALifeWhenItsRoundTimeRunsOut()
    {
        // BloonMatch with Level4 in place of Level2, so Ann's level load takes this side to
        // Level4.
        Game.Start(Game.BloonMatch.Select(c => c.Replace("Level2", "Level4")).ToArray());
        Game.Then("remote rpc Player StartTheGame", "hold W 1");  // Ann, the master, starts the game
        int lives = PlayerHealth.PlayerLives;
        // 1 + 238 = 239 s with no life lost; another 1.1 s, 240.1 s in all, costs one, and the
        // bloon is back near the start (z < 0.5).
        Game.Then("wait 238");
        Assert.Equal(lives, PlayerHealth.PlayerLives);
        Game.Then("wait 1.1");
        Assert.Equal(lives - 1, PlayerHealth.PlayerLives);
        Assert.True(GameObject.Find("Player").transform.position.z < 0.5f);

        // back to the menu and into a match on Level2: no time limit there
        Game.Then("click PauseMenu.ReturnToMenu", "wait 0.2");
        // Skip(1) again because the pause menu's return lands on the mode menu; the room is r2 in
        // place of r1.
        Game.Then(Game.BloonMatch.Skip(1).Select(c => c.Replace("r1", "r2")).ToArray());
        Game.Then("remote rpc Player StartTheGame", "hold W 1");
        lives = PlayerHealth.PlayerLives;
        // On Level2, 240 s pass without a lost life.
        Game.Then("wait 240");
        Assert.Equal(lives, PlayerHealth.PlayerLives);
    }

    [Fact]
    public void SevenIdleMinutesKickBackToTheModeMenu()
    {
        // MonkeyMatch's 0.1 s plus 419 s keeps the level loaded; 2 s more passes 420 s, seven
        // minutes, and the mode menu shows.
        Assert.Contains("scene: Level", Game.Start(Game.MonkeyMatch, "wait 419", "show"));
        Assert.Contains("scene: SingleOrMulti", Game.Then("wait 2", "show"));
        Reconnects();
    }

    [Fact]
    public void EffigiesStandOnTheTerrainAwayFromTheBloonTheMonkeysAreaAndOtherTowers()
    {
        // F shows the Ace effigy ahead of the monkey; reach is its offset, so putting the monkey
        // at a target minus reach puts the effigy on the target.
        Game.Start(Game.MonkeyMatch, "key F", "wait 0.1");
        var monkey = Game.Find("MonkeyPlayer(Clone)").transform;
        var reach = Game.Find("AceEffigy(Clone)").transform.position - monkey.position;
        // Moves the monkey, lets a frame pass and returns the effigy's "look" output, which names
        // its material.
        string Aim(float x, float z, string effigy)
        {
            monkey.position = new Vector3(x, 0, z) - reach;
            return Game.Then("wait 0.1", "look " + effigy);
        }
        const string blue = "material blueTowerEffigyMat", red = "material redTowerEffigyMat";
        Assert.Contains(red, Aim(4.5f, 0, "AceEffigy(Clone)"));  // within 5 of the bloon at StartPoint
        Assert.Contains(red, Aim(0, 10, "AceEffigy(Clone)"));  // in the monkey's no-build area
        Assert.Contains(red, Aim(40, 10, "AceEffigy(Clone)"));  // off the terrain's boundary
        Assert.Contains(blue, Aim(10, 10, "AceEffigy(Clone)"));
        // The first F buys an Ace at (10, 10); the second shows the effigy again. Red at 12.2 and
        // blue at 12.6 put the tower spacing between 2.2 and 2.6.
        Game.Then("key F", "wait 0.1", "key F", "wait 0.1");
        Assert.Contains(red, Aim(12.2f, 10, "AceEffigy(Clone)"));  // 2.2 from the ace
        Assert.Contains(blue, Aim(12.6f, 10, "AceEffigy(Clone)"));
        // glue and spikes may stand 2 from a tower, and off the terrain's boundary
        Game.Then("key Q", "key Q");
        // Q twice picks the glue effigy: 2.2 from the Ace is allowed and 1.8 is not.
        Assert.Contains(blue, Aim(12.2f, 10, "MonkeyGlueEffigy(Clone)"));
        Assert.Contains(red, Aim(11.8f, 10, "MonkeyGlueEffigy(Clone)"));
        Assert.Contains(blue, Aim(40, 10, "MonkeyGlueEffigy(Clone)"));
    }

    [Fact]
    public void MonkeyPicksPlacesUpgradesAndSellsTowers()
    {
        // F with no tower picked shows the Ace effigy, its price and the buy prompt.
        string shown = Game.Start(Game.MonkeyMatch, "key F", "wait 0.1", "show", "look AceEffigy(Clone)");
        Assert.Contains("Current Tower Text: Ace ($300)", shown);
        Assert.Contains("Controls Text: (F)Buy Tower (Q/E)Pick Tower (X)Cancel", shown);
        Assert.Contains("material blueTowerEffigyMat", shown);
        // E steps from the Ace to the bomb shooter; Q twice from there reaches the engineer.
        Assert.Contains("BombShooterEffigy(Clone): active", Game.Then("key E", "look BombShooterEffigy(Clone)"));
        Assert.Contains("EngineerEffigy(Clone): active", Game.Then("key Q", "key Q", "look EngineerEffigy(Clone)"));
        // backed up, the monkey aims into its no-build area
        Assert.Contains("material redTowerEffigyMat", Game.Then("key E", "hold S 0.3", "look AceEffigy(Clone)"));
        // F on a red spot buys nothing.
        Game.Then("key F", "wait 0.1");
        Assert.Empty(Game.Find("Towers").transform.Cast<Transform>());
        Assert.Contains("material blueTowerEffigyMat", Game.Then("hold W 0.3", "look AceEffigy(Clone)"));

        // Walked forward again, F buys the Ace for $300, removes the effigy and switches the
        // prompts to upgrade and sell.
        shown = Game.Then("key F", "wait 0.1", "look Towers", "show");
        Assert.Contains("children: Ace(Clone)", shown);
        Assert.Contains("Current Tower Text: Ace ($500 To Upgrade)", shown);
        Assert.Contains("Controls Text: (F)Buy Another Tower (R)Upgrade (C)Sell", shown);
        Assert.Null(GameObject.Find("AceEffigy(Clone)"));
        // two rounds' income pay for the upgrade
        Game.Then("remote rpc Player TriggerNewRound", "remote rpc Player TriggerNewRound");
        Assert.Contains("children: AceLv2(Clone)", Game.Then("key R", "look Towers"));
        Assert.Equal(200f, UpgradeShop.dollars);  // 500 - 300 + 200 + 300 - 500
        Game.Then("key C");
        Assert.Equal(450f, UpgradeShop.dollars);  // sold for half
        Assert.Empty(Game.Find("Towers").transform.Cast<Transform>());

        // F shows the effigy and X cancels it.
        Game.Then("key F", "key X");
        Assert.Null(GameObject.Find("AceEffigy(Clone)"));
    }
}
