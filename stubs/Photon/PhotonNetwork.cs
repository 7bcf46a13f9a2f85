// Stand-in for Photon Unity Networking (classic) and its game servers (neither can be had here):
// PhotonNetwork with the "server" kept in process for one local client. Requests change the state at
// once; the callbacks PUN would send are queued and delivered by name to every MonoBehaviour of every
// active scene object on a later frame, after a level load asked for in the same frame took effect;
// ten times a second the views in a room run OnPhotonSerializeView.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
    struct Callback
    {
        public int frame;
        public string method;
        public object[] args;
    }

    // Client and server state; everything lives here so that touching any of it registers the reset.
    internal static bool reachable;
    internal static readonly List<Room> rooms = new List<Room>();
    internal static readonly List<SentRpc> sentRpcs = new List<SentRpc>();
    static readonly List<Callback> queue = new List<Callback>();
    static bool isConnected, inLobby;
    static Room currentRoom;
    static PhotonPlayer local;
    static int lastViewId;
    // PUN's default sendRateOnSerialize: ten serialize passes a second.
    const float SerializeInterval = 0.1f;
    static float nextSerialize;

    public static bool offlineMode;
    /// <summary>When true, connecting (or getting back to the master) joins the lobby: OnJoinedLobby
    /// instead of OnConnectedToMaster.</summary>
    public static bool autoJoinLobby;
    public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();

    static PhotonNetwork()
    {
        Host.OnReset(Reset);
        Host.FrameStarted += Deliver;
        Host.FrameStarted += Serialize;
        Reset();
    }

    static void Reset()
    {
        reachable = true;
        rooms.Clear();
        sentRpcs.Clear();
        queue.Clear();
        isConnected = inLobby = false;
        currentRoom = null;
        local = new PhotonPlayer(true, -1, "");
        lastViewId = 1000;
        nextSerialize = 0f;
        offlineMode = false;
        autoJoinLobby = true;
    }

    /// <summary>Queues a callback for the frame after frameCount + delay.</summary>
    internal static void Post(int delay, string method, params object[] args)
    {
        queue.Add(new Callback { frame = Time.frameCount + delay, method = method, args = args });
    }

    static void Deliver()
    {
        List<Callback> due = queue.FindAll(c => c.frame < Time.frameCount);
        queue.RemoveAll(c => c.frame < Time.frameCount);
        foreach (Callback c in due)
            Host.CallOnAll(c.method, c.args);
    }

    /// <summary>Ten times a second in a room: the scripts of each view this client owns write its
    /// state, kept as the view's latest state; each other client's view reads what its owner wrote.</summary>
    static void Serialize()
    {
        if (currentRoom == null || Time.time < nextSerialize) return;
        nextSerialize = Time.time + SerializeInterval;
        foreach (PhotonView view in Host.SceneComponents<PhotonView>())
        {
            if (view.isMine) view.written = view.Serialize(new PhotonStream(true, null));
            else if (view.received != null)
            {
                view.Serialize(new PhotonStream(false, view.received));
                view.received = null;
            }
        }
    }

    static object CodeAndMsg(short code, string message)
    {
        return new object[] { code, message };
    }

    public static bool insideLobby { get { return inLobby; } }
    public static Room room { get { return currentRoom; } }
    public static PhotonPlayer player { get { return local; } }
    public static string playerName { get { return local.name; } set { local.name = value; } }
    public static bool isMasterClient { get { return offlineMode || currentRoom == null || currentRoom.master == local; } }
    public static int countOfRooms { get { return rooms.Count; } }
    public static int countOfPlayers
    {
        get { return rooms.Sum(r => r.playerCount) + (isConnected && currentRoom == null ? 1 : 0); }
    }

    public static PhotonPlayer[] playerList
    {
        get { return currentRoom != null ? currentRoom.players.ToArray() : new[] { local }; }
    }

    /// <summary>Visible rooms as the lobby lists them (the list only reaches clients in the lobby).</summary>
    public static RoomInfo[] GetRoomList()
    {
        if (!inLobby) return new RoomInfo[0];
        return rooms.Where(r => r.visible).Select(r => r.Listed()).ToArray();
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (isConnected) return false;
        if (!reachable)
        {
            Post(0, "OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
            return true;
        }
        isConnected = true;
        ArriveOnMaster(0);
        return true;
    }

    static void ArriveOnMaster(int delay)
    {
        if (autoJoinLobby)
        {
            inLobby = true;
            Post(delay, "OnJoinedLobby");
        }
        else Post(delay, "OnConnectedToMaster");
    }

    internal static bool JoinLobby()
    {
        if (!isConnected || currentRoom != null)
        {
            Debug.LogError("JoinLobby: only possible when connected to the master server, outside a room.");
            return false;
        }
        inLobby = true;
        Post(0, "OnJoinedLobby");
        return true;
    }

    static bool CanEnterRoom(string operation)
    {
        if (isConnected && currentRoom == null) return true;
        Debug.LogError(operation + " failed: the client must be connected to the master server and in no room.");
        return false;
    }

    static Room FindRoom(string name)
    {
        return rooms.Find(r => r.name == name);
    }

    static void Enter(Room r)
    {
        r.Join(local);
        currentRoom = r;
        inLobby = false;
        Post(0, "OnJoinedRoom");
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!CanEnterRoom("CreateRoom")) return false;
        if (string.IsNullOrEmpty(roomName)) roomName = Guid.NewGuid().ToString();
        if (FindRoom(roomName) != null)
        {
            Post(0, "OnPhotonCreateRoomFailed", CodeAndMsg(32766, "A game with the specified id already exist."));
            return true;
        }
        RoomOptions o = roomOptions ?? new RoomOptions();
        Room r = new Room(roomName, o.customRoomProperties, o.customRoomPropertiesForLobby, o.maxPlayers, o.isVisible, o.isOpen);
        rooms.Add(r);
        Post(0, "OnCreatedRoom");
        Enter(r);
        return true;
    }

    /// <summary>Joins a room by name; hidden rooms can be joined this way too.</summary>
    public static bool JoinRoom(string roomName)
    {
        if (!CanEnterRoom("JoinRoom")) return false;
        Room r = FindRoom(roomName);
        if (r == null) Post(0, "OnPhotonJoinRoomFailed", CodeAndMsg(32758, "Game does not exist"));
        else if (!r.open) Post(0, "OnPhotonJoinRoomFailed", CodeAndMsg(32764, "Game closed"));
        else if (r.isFull) Post(0, "OnPhotonJoinRoomFailed", CodeAndMsg(32765, "Game full"));
        else Enter(r);
        return true;
    }

    /// <summary>Joins the oldest visible, open, not full room with that maxPlayers (0: any) whose
    /// lobby-listed properties hold every expected pair.</summary>
    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        if (!CanEnterRoom("JoinRandomRoom")) return false;
        Room r = rooms.Find(x => x.visible && x.open && !x.isFull
            && (expectedMaxPlayers == 0 || x.maxPlayers == expectedMaxPlayers)
            && Matches(x.LobbyProperties(), expectedCustomRoomProperties));
        if (r == null) Post(0, "OnPhotonRandomJoinFailed", CodeAndMsg(32760, "No match found"));
        else Enter(r);
        return true;
    }

    static bool Matches(Hashtable listed, Hashtable expected)
    {
        if (expected == null) return true;
        foreach (KeyValuePair<object, object> pair in expected)
            if (!listed.ContainsKey(pair.Key) || !Equals(listed[pair.Key], pair.Value)) return false;
        return true;
    }

    /// <summary>OnLeftRoom, then a frame later (back on the master) OnConnectedToMaster.</summary>
    public static bool LeaveRoom()
    {
        if (currentRoom == null) return false;
        currentRoom.players.Remove(local);
        // Only this client sends RPCs here, and the server drops a leaving player's buffered ones.
        currentRoom.buffer.Clear();
        if (currentRoom.players.Count == 0) rooms.Remove(currentRoom);
        currentRoom = null;
        local.ID = -1;
        Post(0, "OnLeftRoom");
        ArriveOnMaster(1);
        return true;
    }

    internal static PhotonPlayer FindPlayer(int id)
    {
        if (currentRoom == null) return local.ID == id ? local : null;
        return currentRoom.players.Find(p => p.ID == id);
    }

    public static void LoadLevel(string levelName)
    {
        Application.LoadLevel(levelName);
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        if (currentRoom == null && !offlineMode)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
            return null;
        }
        return InstantiateFor(local, prefabName, position, rotation);
    }

    /// <summary>Clones a Resources prefab; every PhotonView in it gets the owner and a fresh viewID
    /// before the clone's Awake.</summary>
    internal static GameObject InstantiateFor(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". It is not in Resources.");
            return null;
        }
        return Host.Clone(prefab, position, rotation, clone =>
        {
            foreach (PhotonView view in clone.GetComponentsInChildren<PhotonView>(true))
            {
                view.ownerId = owner.ID;
                view.viewID = ++lastViewId;
            }
        });
    }

    /// <summary>Destroys a networked object and drops its buffered RPCs from the room.</summary>
    public static void Destroy(GameObject targetGo)
    {
        if (targetGo == null)
        {
            Debug.LogError("Failed to 'network-remove' GameObject because it's null.");
            return;
        }
        if (currentRoom != null)
        {
            PhotonView[] views = targetGo.GetComponentsInChildren<PhotonView>(true);
            currentRoom.buffer.RemoveAll(sent => views.Any(v => ReferenceEquals(v, sent.view)));
        }
        UnityEngine.Object.Destroy(targetGo);
    }

    /// <summary>Runs an RPC here when it is meant for this client, and records (and for buffered
    /// targets keeps in the room's buffer) whatever goes to the server while in a room.</summary>
    internal static void Rpc(PhotonView view, string method, PhotonTargets target, PhotonPlayer to, object[] args)
    {
        bool others = target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered;
        bool master = target == PhotonTargets.MasterClient;
        bool runHere = to != null ? to.isLocal : !others && (!master || isMasterClient);
        bool send = currentRoom != null && (to != null ? !to.isLocal : !master || !isMasterClient);
        if (send)
        {
            SentRpc sent = new SentRpc { view = view, method = method, target = target, player = to, args = args };
            sentRpcs.Add(sent);
            if (to == null && (target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered
                || target == PhotonTargets.AllBufferedViaServer))
                currentRoom.buffer.Add(sent);
        }
        if (runHere) view.ExecuteRpc(method, args);
    }
}

/// <summary>The low-level peer; the game only asks it to join the lobby.</summary>
public class NetworkingPeer
{
    public bool OpJoinLobby(TypedLobby lobby)
    {
        return PhotonNetwork.JoinLobby();
    }
}
