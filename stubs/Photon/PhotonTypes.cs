// Stand-in for Photon Unity Networking (classic) and its game servers (neither can be had here):
// the data types the game's scripts use - ExitGames.Client.Photon.Hashtable, rooms, room options,
// lobbies, players and their score, RPC targets, disconnect causes and the serialization stream.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace ExitGames.Client.Photon
{
    /// <summary>Photon's property table: a missing key reads as null.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get { object value; return TryGetValue(key, out value) ? value : null; }
            set { base[key] = value; }
        }
    }
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllBufferedViaServer }

public enum DisconnectCause
{
    ExceptionOnConnect
}

/// <summary>Marks a method that PhotonView.RPC may call.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class RoomOptions
{
    public bool isVisible = true;
    public bool isOpen = true;
    public byte maxPlayers;
    public Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
}

/// <summary>A room as the lobby lists it: customProperties holds only the lobby-listed properties.</summary>
public class RoomInfo
{
    public string name { get; private set; }
    public virtual int playerCount { get { return count; } }
    public byte maxPlayers { get; private set; }
    public bool open { get; private set; }
    public bool visible { get; private set; }
    public Hashtable customProperties { get; private set; }
    readonly int count;

    internal RoomInfo(string name, int playerCount, byte maxPlayers, bool open, bool visible, Hashtable properties)
    {
        this.name = name;
        count = playerCount;
        this.maxPlayers = maxPlayers;
        this.open = open;
        this.visible = visible;
        customProperties = new Hashtable();
        if (properties != null)
            foreach (KeyValuePair<object, object> pair in properties)
                customProperties[pair.Key] = pair.Value;
    }
}

/// <summary>A room held by the in-process server; customProperties holds all its properties.</summary>
public class Room : RoomInfo
{
    public string[] propertiesListedInLobby { get; private set; }
    public override int playerCount { get { return players.Count; } }
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal readonly List<SentRpc> buffer = new List<SentRpc>();
    int nextActorId = 1;

    internal Room(string name, Hashtable properties, string[] lobbyProperties, byte maxPlayers, bool visible, bool open)
        : base(name, 0, maxPlayers, open, visible, properties)
    {
        propertiesListedInLobby = lobbyProperties ?? new string[0];
    }

    /// <summary>The master client: the player with the lowest actor ID (players join in ID order).</summary>
    internal PhotonPlayer master { get { return players.Count > 0 ? players[0] : null; } }

    internal bool isFull { get { return maxPlayers > 0 && players.Count >= maxPlayers; } }

    /// <summary>A player joins: actor IDs count from 1 per room, in join order.</summary>
    internal void Join(PhotonPlayer player)
    {
        player.ID = nextActorId++;
        players.Add(player);
    }

    internal Hashtable LobbyProperties()
    {
        Hashtable listed = new Hashtable();
        foreach (string key in propertiesListedInLobby)
            if (customProperties.ContainsKey(key))
                listed[key] = customProperties[key];
        return listed;
    }

    internal RoomInfo Listed()
    {
        return new RoomInfo(name, playerCount, maxPlayers, open, visible, LobbyProperties());
    }
}

public class PhotonPlayer
{
    public int ID { get; internal set; }
    public string name { get; set; }
    public readonly bool isLocal;
    public Hashtable customProperties { get; private set; }

    internal PhotonPlayer(bool isLocal, int id, string name)
    {
        this.isLocal = isLocal;
        ID = id;
        this.name = name;
        customProperties = new Hashtable();
    }

    /// <summary>Merges the given properties in; a null value removes the key.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        foreach (KeyValuePair<object, object> pair in propertiesToSet)
        {
            if (pair.Value == null) customProperties.Remove(pair.Key);
            else customProperties[pair.Key] = pair.Value;
        }
    }

    /// <summary>A player of the current room; outside a room only the local player (by its ID).</summary>
    public static PhotonPlayer Find(int ID)
    {
        return PhotonNetwork.FindPlayer(ID);
    }
}

/// <summary>Score kept in the player's custom properties under "score".</summary>
public static class ScoreExtensions
{
    public static void SetScore(this PhotonPlayer player, int newScore)
    {
        player.SetCustomProperties(new Hashtable { { "score", newScore } });
    }

    public static int GetScore(this PhotonPlayer player)
    {
        object score = player.customProperties["score"];
        return score is int ? (int)score : 0;
    }

    public static void AddScore(this PhotonPlayer player, int scoreToAddToCurrent)
    {
        player.SetScore(player.GetScore() + scoreToAddToCurrent);
    }
}

/// <summary>What OnPhotonSerializeView writes to (isWriting) or reads from, in order.</summary>
public class PhotonStream
{
    internal readonly List<object> data = new List<object>();
    int next;

    public bool isWriting { get; private set; }

    /// <summary>A writing stream, or a reading one holding another client's values.</summary>
    internal PhotonStream(bool write, object[] values)
    {
        isWriting = write;
        if (values != null) data.AddRange(values);
    }

    public void SendNext(object obj) { data.Add(obj); }

    public object ReceiveNext() { return data[next++]; }
}

public struct PhotonMessageInfo
{
}
