// Stands in for the Photon cloud and battle server: the host side that delivers events, fails or drops the connection and records what was sent.
using System.Collections.Generic;

public static class PhotonHost
{
    public static List<SentEvent> Sent { get; } = new List<SentEvent>();

    public static int Ping { get; set; }

    public static bool IsMasterClient { get; set; }

    public static int ActorId { get; set; } = 1;

    /// <summary>
    /// Invokes the handler at once on the calling thread, while PUN dispatches received events from
    /// its own update loop.
    /// </summary>
    public static void DeliverEvent(byte code, object content, int senderId = 0)
    {
        PhotonNetwork.OnEventCall?.Invoke(code, content, senderId);
    }

    public static void FailConnect(DisconnectCause cause)
    {
        PhotonNetwork.Connecting = false;
        PhotonNetwork.connected = false;
        PhotonNetwork.inRoom = false;
        PhotonNetwork.RaiseFailedToConnect(cause);
    }

    public static void DropConnection(DisconnectCause cause)
    {
        PhotonNetwork.Connecting = false;
        PhotonNetwork.connected = false;
        PhotonNetwork.inRoom = false;
        PhotonNetwork.RaiseConnectionFail(cause);
    }

    public static void Reset()
    {
        Sent.Clear();
        Ping = 0;
        IsMasterClient = false;
        ActorId = 1;
        PhotonNetwork.Connecting = false;
        PhotonNetwork.connected = false;
        PhotonNetwork.inRoom = false;
        PhotonNetwork.ClearHandlers();
    }

    public sealed class SentEvent
    {
        public SentEvent(byte code, object content, bool reliable)
        {
            Code = code;
            Content = content;
            Reliable = reliable;
        }

        public byte Code { get; }

        public object Content { get; }

        public bool Reliable { get; }
    }
}
