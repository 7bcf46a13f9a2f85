/*
 * Runs the start flow from Login through Lobby and Loading to Game or Arena against rooms
 * registered in PhotonServer. Each test seeds rooms with AddRoom, plays Login and uses Reach to
 * wait for a level load. It then checks PhotonNetwork room state and UI objects found in the
 * loaded scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class StartTests : HostTest
{
    /// <summary>
    /// The single custom property key=value is also passed alone as the property-name array, and
    /// the occupants are that many "p" names, so players 8 with max 8 gives a full room.
    /// </summary>
    static Room AddRoom(string name, string key, int value, int max = 8, bool visible = true, int players = 1)
    {
        return PhotonServer.AddRoom(name, new Hashtable { { key, value } }, new[] { key }, max, visible, Enumerable.Repeat("p", players).ToArray());
    }

    /// <summary>
    /// Fires the slot's own pointer-down handler with empty event data, which is how a click on
    /// slot i is simulated.
    /// </summary>
    static void Click(ServerList list, int i) { list.slots[i].GetComponent<ServerSlot>().OnPointerDown(new UnityEngine.EventSystems.PointerEventData()); }

    /// <summary>
    /// Returns false if the level is not loaded within 5 seconds, and the failure cases assert on
    /// that false.
    /// </summary>
    static bool Reach(string level) { return Host.RunUntil(() => Application.loadedLevelName == level, 5f); }

    /// <summary>
    /// Any test that needs the Lobby asserts that Login gets there first, so a connection failure
    /// is reported here.
    /// </summary>
    static Lobby ToLobby()
    {
        Scenes.Play("Login");
        Assert.True(Reach("Lobby"));
        return Object.FindObjectOfType<Lobby>();
    }

    /// Login connects, Loading joins the lobby and loads "Lobby"; no server shows failMenu.
    [Theory, InlineData(true), InlineData(false)]
    public void StartConnectsAndReachesTheLobby(bool reachable)
    {
        // With no server, Reach times out, the lobby is never entered and Login's failMenu must be
        // showing.
        PhotonServer.reachable = reachable;
        Scenes.Play("Login");
        Assert.Equal(reachable, Reach("Lobby"));
        Assert.Equal(reachable, PhotonNetwork.insideLobby);
        if (!reachable) Assert.True(Object.FindObjectOfType<Login>().failMenu.activeSelf);
    }

    /// The Arena button leaves the Game room, Login clears the flag and an arena room is joined or created.
    [Theory, InlineData(true), InlineData(false)]
    public void ArenaButtonEntersAnArenaRoom(bool arenaExists)
    {
        Scenes.PlayerPrefab();
        ToLobby().JoinOrCreateRoom();
        Assert.True(Reach("Game"));
        // The arena room is added only once Game is loaded, so the join finds it: its one seeded
        // player plus ours makes playerCount 2.
        if (arenaExists) AddRoom("ar", "Ar", 2);
        Object.FindObjectOfType<Game>().OnArenaButton();
        Assert.True(Reach("Arena"));
        Assert.Equal(0, ZPlayerPrefs.GetInt("Arena"));
        Room room = PhotonNetwork.room;
        Assert.Equal(2, room.customProperties["Ar"]);
        Assert.Equal(8, room.maxPlayers);
        Assert.Equal(arenaExists ? 2 : 1, room.playerCount);
        Assert.Equal(arenaExists, room.name == "ar");
    }

    /// ServerList lists visible Wd=1 rooms, preselects the first, refreshes, and slot clicks select.
    [Fact]
    public void ServerListShowsAndSelectsRooms()
    {
        Lobby lobby = ToLobby();
        ServerList list = lobby.GetComponent<ServerList>();
        // An empty list is checked after 1.1 seconds, and 11 seconds are run after seeding so that
        // a refresh has happened.
        Host.Run(1.1f);
        Assert.Empty(list.slots);
        Assert.False(lobby.joinButton.interactable);
        AddRoom("full", "Wd", 1, 8, true, 8);
        AddRoom("open", "Wd", 1, 8, true, 3);
        AddRoom("ar", "Ar", 2);
        AddRoom("wd2", "Wd", 2);
        AddRoom("hidden", "Wd", 1, 8, false);
        Host.Run(11f);
        // Only visible Wd=1 rooms are listed, in insertion order, and full ones are kept; ar, wd2
        // and hidden are dropped.
        Assert.Equal(new[] { "full 8 / 8", "open 3 / 8" },
            list.slots.Select(s => s.GetComponent<ServerSlot>()).Select(s => s.serverNameText.text + " " + s.playersCountText.text));
        Assert.Equal("full", lobby.serverName);
        Click(list, 1);
        Assert.Equal("open", lobby.serverName);
        Assert.True(lobby.joinButton.interactable);
        Click(list, 0);
        // Selecting the full room turns the join button off.
        Assert.False(lobby.joinButton.interactable);
        Click(list, 1);
        Host.Run(11f);
        // After a refresh the first slot is selected again, even though the last click picked
        // "open".
        Assert.Equal("full", lobby.serverName);
        Assert.False(lobby.joinButton.interactable);
    }

    /// Each Lobby button joins (or creates) its room and Loading loads "Game" or "Arena".
    [Theory]
    [InlineData("JoinRoom", "w", "Game")]
    [InlineData("SerachRoom", "secret", "Game")]
    [InlineData("JoinOrCreateRoom", "w", "Game")]
    [InlineData("CreateRoom", "mine", "Game")]
    [InlineData("JoinOrCreateArena", "ar", "Arena")]
    public void LobbyButtonsJoinRooms(string button, string room, string level)
    {
        Scenes.PlayerPrefab();
        AddRoom("w", "Wd", 1);
        AddRoom("secret", "Wd", 1, 8, false);
        AddRoom("ar", "Ar", 2);
        Lobby lobby = ToLobby();
        Host.Run(1.1f);
        // All inputs are filled in for every case, and each button reads only the ones it uses.
        lobby.serachNameText.text = "secret";
        lobby.createRoomName.text = "mine";
        lobby.createPass.isOn = true;
        // Buttons are called by method name through reflection, so the data strings must match the
        // names exactly, spelling included.
        typeof(Lobby).GetMethod(button).Invoke(lobby, null);
        Assert.True(Reach(level));
        Assert.Equal(room, PhotonNetwork.room.name);
        if (button == "CreateRoom")
        {
            Assert.False(PhotonNetwork.room.visible);
            Assert.Equal(1, PhotonNetwork.room.customProperties["Wd"]);
        }
    }

    /// Quick play joins no room of another Wd or size (nor a full one): Loading creates a Wd=1 room for 8.
    [Fact]
    public void QuickPlayMatchesWdAndSize()
    {
        Scenes.PlayerPrefab();
        AddRoom("wd2", "Wd", 2);
        AddRoom("small", "Wd", 1, 4);
        AddRoom("full", "Wd", 1, 8, true, 8);
        ToLobby().JoinOrCreateRoom();
        Assert.True(Reach("Game"));
        Room room = PhotonNetwork.room;
        // The three seeded rooms stay and a fourth is created, so none of them was joined.
        Assert.Equal(4, PhotonServer.rooms.Count);
        Assert.Equal(1, room.customProperties["Wd"]);
        Assert.Equal(8, room.maxPlayers);
        Assert.True(room.visible);
        Assert.Equal(1, room.playerCount);
    }

    /// Joining a full room or searching an unknown name stays on Loading with notFound shown.
    [Theory, InlineData(true), InlineData(false)]
    public void FailedJoinShowsNotFound(bool full)
    {
        AddRoom("full", "Wd", 1, 8, true, 8);
        Lobby lobby = ToLobby();
        // JoinRoom uses serverName and SerachRoom uses the search text, so one setup serves both
        // cases.
        lobby.serverName = "full";
        lobby.serachNameText.text = "nope";
        if (full) lobby.JoinRoom(); else lobby.SerachRoom();
        Assert.False(Reach("Game"));
        Assert.Equal("Loading", Application.loadedLevelName);
        Assert.Null(PhotonNetwork.room);
        Assert.True(Object.FindObjectOfType<Loading>().notFound.activeSelf);
    }
}
