// Stands in for PUN classic's PhotonNetwork: connecting, joining a room and raising events go nowhere; the host side (PhotonHost) plays the server.
using System;
using UnityEngine;

public delegate void EventCallback(byte eventCode, object content, int senderId);

public static class PhotonNetwork
{
    public static EventCallback OnEventCall;

    /// <summary>
    /// PUN classic sends these callbacks as messages to MonoBehaviours; here they are static
    /// events.
    /// </summary>
    public static event Action OnConnectedToMaster;
    public static event Action OnJoinedRoom;
    public static event Action OnDisconnectedFromPhoton;
    public static event Action<DisconnectCause> OnFailedToConnectToPhoton;
    public static event Action<DisconnectCause> OnConnectionFail;

    internal static bool Connecting { get; set; }

    public static bool connected { get; internal set; }

    public static bool inRoom { get; internal set; }

    public static bool isMasterClient => PhotonHost.IsMasterClient;

    public static PhotonPlayer player { get; } = new PhotonPlayer();

    public static int GetPing()
    {
        return PhotonHost.Ping;
    }

    /// <summary>
    /// Ignores gameVersion and server settings; the posted step connects unless FailConnect,
    /// DropConnection or Reset cleared Connecting first.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        Connecting = true;
        EngineHost.Post(() =>
        {
            if (!Connecting)
            {
                return;
            }
            Connecting = false;
            connected = true;
            OnConnectedToMaster?.Invoke();
        });
        return true;
    }

    public static bool JoinRandomRoom()
    {
        if (!connected || inRoom)
        {
            Debug.LogError("JoinRandomRoom failed. Client is not on Master Server or not yet ready to call operations.");
            return false;
        }
        // Always joins, where PUN raises a random-join failure when no room is open.
        EngineHost.Post(() =>
        {
            if (!connected)
            {
                return;
            }
            inRoom = true;
            OnJoinedRoom?.Invoke();
        });
        return true;
    }

    public static bool LeaveRoom()
    {
        if (!inRoom)
        {
            return false;
        }
        // Leaves at once with no OnLeftRoom callback, unlike PUN.
        inRoom = false;
        return true;
    }

    public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
    {
        if (!inRoom)
        {
            Debug.LogWarning("RaiseEvent() failed. Your event is not being sent! Check if your are in a Room.");
            return false;
        }
        PhotonHost.Sent.Add(new PhotonHost.SentEvent(eventCode, eventContent, sendReliable));
        if (options != null && options.Receivers == ReceiverGroup.All)
        {
            EngineHost.Post(() => OnEventCall?.Invoke(eventCode, eventContent, player.ID));
        }
        return true;
    }

    internal static void RaiseFailedToConnect(DisconnectCause cause)
    {
        OnFailedToConnectToPhoton?.Invoke(cause);
        OnDisconnectedFromPhoton?.Invoke();
    }

    internal static void RaiseConnectionFail(DisconnectCause cause)
    {
        OnConnectionFail?.Invoke(cause);
        OnDisconnectedFromPhoton?.Invoke();
    }

    internal static void ClearHandlers()
    {
        OnEventCall = null;
        OnConnectedToMaster = null;
        OnJoinedRoom = null;
        OnDisconnectedFromPhoton = null;
        OnFailedToConnectToPhoton = null;
        OnConnectionFail = null;
    }
}

public class PhotonPlayer
{
    public int ID => PhotonNetwork.inRoom ? PhotonHost.ActorId : -1;
}

public class RaiseEventOptions
{
    public ReceiverGroup Receivers { get; set; }
}

public enum ReceiverGroup : byte
{
    All = 1
}

public enum DisconnectCause
{
    ExceptionOnConnect = 1023,
    Exception = 1026
}
