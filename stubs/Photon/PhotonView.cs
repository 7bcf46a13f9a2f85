// Stand-in for Photon Unity Networking (classic) and its game servers (neither can be had here):
// PhotonView (owner, isMine, RPCs and OnPhotonSerializeView run on the view's GameObject) and
// Photon.MonoBehaviour.
using System;
using System.Reflection;
using UnityEngine;

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    /// <summary>Actor ID of the owning player; 0 for a scene view (owned by the master client).</summary>
    public int ownerId;

    public PhotonPlayer owner { get { return PhotonPlayer.Find(ownerId); } }

    /// <summary>What this client's scripts wrote on the last serialize pass (own views only).</summary>
    internal object[] written;
    /// <summary>What the owner's client wrote, read on the next serialize pass (other clients' views).</summary>
    internal object[] received;

    public bool isMine
    {
        get { return ownerId == PhotonNetwork.player.ID || (ownerId == 0 && PhotonNetwork.isMasterClient); }
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonNetwork.Rpc(this, methodName, target, null, parameters);
    }

    /// <summary>Sent to one player (recorded with target Others and that player).</summary>
    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        PhotonNetwork.Rpc(this, methodName, PhotonTargets.Others, targetPlayer, parameters);
    }

    /// <summary>Calls the [PunRPC] method of that name and argument count on every MonoBehaviour of
    /// this GameObject.</summary>
    internal void ExecuteRpc(string method, object[] args)
    {
        bool found = false;
        foreach (UnityEngine.MonoBehaviour behaviour in GetComponents<UnityEngine.MonoBehaviour>())
        {
            MethodInfo m = FindRpc(behaviour.GetType(), method, args.Length);
            if (m == null) continue;
            found = true;
            m.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
        if (!found)
            Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + method + "\" marked with the [PunRPC] attribute and taking " + args.Length + " argument(s).");
    }

    /// <summary>Calls OnPhotonSerializeView on every MonoBehaviour of this GameObject that has one,
    /// all with the same stream; returns what the stream holds afterwards.</summary>
    internal object[] Serialize(PhotonStream stream)
    {
        foreach (UnityEngine.MonoBehaviour behaviour in GetComponents<UnityEngine.MonoBehaviour>())
        {
            MethodInfo m = Host.FindMethod(behaviour.GetType(), "OnPhotonSerializeView");
            if (m != null) Host.Invoke(behaviour, m, new object[] { stream, new PhotonMessageInfo() });
        }
        return stream.data.ToArray();
    }

    static MethodInfo FindRpc(Type type, string method, int argCount)
    {
        for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.Name == method && m.GetParameters().Length == argCount && m.IsDefined(typeof(PunRPC), false))
                    return m;
        return null;
    }
}

namespace Photon
{
    /// <summary>A MonoBehaviour with quick access to its object's PhotonView.</summary>
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}
