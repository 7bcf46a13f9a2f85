// Stand-in for Photon Unity Networking (classic) and its game servers (neither can be had here):
// PhotonServer, the in-process "server" the host and the tests drive - reachability, rooms held by
// other players, other players joining/leaving the current room, their networked objects and the
// state they serialize, and the RPCs and state this client sent.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>An RPC this client sent to the server.</summary>
public class SentRpc
{
    public PhotonView view;
    public string method;
    public PhotonTargets target;
    /// <summary>The targeted player; null unless the RPC was sent to one player.</summary>
    public PhotonPlayer player;
    public object[] args;
}

public static class PhotonServer
{
    /// <summary>False: connecting fails as with an unreachable server (OnFailedToConnectToPhoton).</summary>
    public static bool reachable
    {
        get { return PhotonNetwork.reachable; }
        set { PhotonNetwork.reachable = value; }
    }

    public static List<SentRpc> sentRpcs { get { return PhotonNetwork.sentRpcs; } }

    /// <summary>All rooms, hidden ones too, oldest first.</summary>
    public static IReadOnlyList<Room> rooms { get { return PhotonNetwork.rooms; } }

    /// <summary>The buffered RPCs of the current room (kept for players who join later).</summary>
    public static IReadOnlyList<SentRpc> bufferedRpcs
    {
        get { return PhotonNetwork.room != null ? PhotonNetwork.room.buffer : new List<SentRpc>(); }
    }

    /// <summary>Adds an open room held by other players (actor IDs 1, 2, ... in the given order).</summary>
    public static Room AddRoom(string name, Hashtable properties, string[] lobbyProperties, int maxPlayers, bool visible, params string[] playerNames)
    {
        Room r = new Room(name, properties, lobbyProperties, (byte)maxPlayers, visible, true);
        foreach (string playerName in playerNames)
            r.Join(new PhotonPlayer(false, 0, playerName));
        PhotonNetwork.rooms.Add(r);
        return r;
    }

    /// <summary>Another player joins the current room (OnPhotonPlayerConnected next frame).</summary>
    public static PhotonPlayer AddPlayer(string name)
    {
        Room r = PhotonNetwork.room;
        if (r == null) throw new InvalidOperationException("PhotonServer.AddPlayer: the local player is in no room.");
        PhotonPlayer p = new PhotonPlayer(false, 0, name);
        r.Join(p);
        PhotonNetwork.Post(0, "OnPhotonPlayerConnected", p);
        return p;
    }

    /// <summary>The values another client's copy of a view it owns writes; this client's copy reads
    /// them, in order, on the next serialize pass.</summary>
    public static void Serialize(PhotonView view, params object[] values)
    {
        view.received = values;
    }

    /// <summary>What this client's own view wrote on the last serialize pass (null before it).</summary>
    public static object[] Serialized(PhotonView view)
    {
        return view.written;
    }

    /// <summary>Another player's networked object: its PhotonViews are owned by that player.</summary>
    public static GameObject Instantiate(PhotonPlayer owner, string prefabName, Vector3 pos, Quaternion rot)
    {
        return PhotonNetwork.InstantiateFor(owner, prefabName, pos, rot);
    }
}
