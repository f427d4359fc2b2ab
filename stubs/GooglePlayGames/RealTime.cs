// Stand-in of the Play Games real-time multiplayer service (GooglePlayGames.BasicApi.Multiplayer,
// GooglePlayGames.OurUtils): a two-player room that two game processes on this machine share over
// loopback, at the port that the setting PLAYGAMES_PORT names (47600 by default). The first player
// waits there; the next one joins. Every listener call reaches the game on its frame loop.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GooglePlayGames.OurUtils;
using UnityEngine;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Participant
    {
        public Participant(string participantId, string displayName)
        {
            ParticipantId = participantId;
            DisplayName = displayName;
        }

        public string ParticipantId { get; }
        public string DisplayName { get; }
    }

    /// <summary>Its id is the port of the room it invites to.</summary>
    public class Invitation
    {
        public Invitation(string invitationId) { InvitationId = invitationId; }

        public string InvitationId { get; }
    }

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
        void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener);
        void SendMessageToAll(bool reliable, byte[] data);
        void LeaveRoom();
        bool IsRoomConnected();
        List<Participant> GetConnectedParticipants();
        Participant GetSelf();
    }

    public class LoopbackRealTimeClient : IRealTimeMultiplayerClient
    {
        private LoopbackRoom room;

        internal static int Port
        {
            get { return int.TryParse(Environment.GetEnvironmentVariable("PLAYGAMES_PORT"), out int port) ? port : 47600; }
        }

        /// <summary>
        /// Ignores minOpponents, maxOpponents and variant and joins the loopback room at Port,
        /// whereas the plugin has the Play Games service find opponents that match them.
        /// </summary>
        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener) { Join(Port, listener); }

        public void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener) { Join(int.Parse(invitationId), listener); }

        private void Join(int port, RealTimeMultiplayerListener listener)
        {
            GameThread.Ensure();
            if (room != null)
            {
                room.Leave(false);
            }
            room = new LoopbackRoom(PlayGamesPlatform.PlayerName, port, listener);
        }

        public void SendMessageToAll(bool reliable, byte[] data)
        {
            if (room != null)
            {
                // Every message goes over the same ordered TCP stream whatever reliable says, so
                // none is ever dropped or reordered, unlike the plugin's unreliable messages,
                // which may be.
                room.Send(reliable, data);
            }
        }

        /// <summary>OnLeftRoom here; the peer gets OnParticipantLeft and OnPeersDisconnected.</summary>
        public void LeaveRoom()
        {
            if (room != null)
            {
                room.Leave(true);
                room = null;
            }
        }

        public bool IsRoomConnected() { return room != null && room.connected; }

        public List<Participant> GetConnectedParticipants()
        {
            List<Participant> participants = new List<Participant>();
            if (IsRoomConnected())
            {
                participants.Add(room.self);
                participants.Add(room.peer);
                participants.Sort((a, b) => string.CompareOrdinal(a.ParticipantId, b.ParticipantId));
            }
            return participants;
        }

        public Participant GetSelf() { return room == null ? null : room.self; }
    }

    /// <summary>One side of a room: a socket to the other process, read on a thread of its own.
    /// Frames: a type byte (H hello, D data, L leave), a length, then the payload.</summary>
    internal class LoopbackRoom
    {
        private readonly RealTimeMultiplayerListener listener;
        private readonly object writeLock = new object();
        private TcpListener waiting;
        private TcpClient client;
        private BinaryWriter writer;
        private volatile bool closed;
        internal volatile bool connected;
        internal readonly Participant self;
        internal Participant peer;

        internal LoopbackRoom(string playerId, int port, RealTimeMultiplayerListener listener)
        {
            // The participant id and the display name are both the player name here, whereas the
            // plugin gives participants ids of their own, separate from their names.
            self = new Participant(playerId, playerId);
            this.listener = listener;
            new Thread(() => Run(port)) { IsBackground = true }.Start();
        }

        private void Post(Action<RealTimeMultiplayerListener> call)
        {
            GameThread.Post(() =>
            {
                if (!closed)
                {
                    call(listener);
                }
            });
        }

        private static TcpClient Connect(int port)
        {
            try
            {
                TcpClient c = new TcpClient();
                c.Connect(IPAddress.Loopback, port);
                return c;
            }
            catch (SocketException)
            {
                return null;
            }
        }

        private void Run(int port)
        {
            try
            {
                client = Connect(port);
                if (client == null)
                {
                    try
                    {
                        waiting = new TcpListener(IPAddress.Loopback, port);
                        waiting.Start();
                    }
                    catch (SocketException)
                    {
                        waiting = null;
                        client = Connect(port);
                    }
                    if (waiting != null && !closed)
                    {
                        PlayGamesPlatform.Log("waiting for an opponent on port " + port);
                        Post(l => l.OnRoomSetupProgress(20f));
                        client = waiting.AcceptTcpClient();
                        waiting.Stop();
                    }
                }
                if (client == null)
                {
                    throw new IOException("no room at port " + port);
                }
                NetworkStream stream = client.GetStream();
                BinaryReader reader = new BinaryReader(stream);
                writer = new BinaryWriter(stream);
                Write((byte)'H', Encoding.UTF8.GetBytes(self.ParticipantId));
                if (reader.ReadByte() != (byte)'H')
                {
                    throw new IOException("no hello");
                }
                string peerId = Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32()));
                peer = new Participant(peerId, peerId);
                connected = true;
                PlayGamesPlatform.Log("room connected with " + peerId);
                Post(l =>
                {
                    l.OnPeersConnected(new[] { peerId });
                    l.OnRoomConnected(true);
                });
                while (true)
                {
                    byte type = reader.ReadByte();
                    byte[] payload = reader.ReadBytes(reader.ReadInt32());
                    if (type == (byte)'L')
                    {
                        break;
                    }
                    byte[] data = new byte[payload.Length - 1];
                    Array.Copy(payload, 1, data, 0, data.Length);
                    Post(l => l.OnRealTimeMessageReceived(payload[0] == 1, peerId, data));
                }
            }
            catch (Exception)
            {
                if (!connected && !closed)
                {
                    Post(l => l.OnRoomConnected(false));
                }
            }
            if (connected && !closed)
            {
                connected = false;
                Post(l =>
                {
                    l.OnParticipantLeft(peer);
                    l.OnPeersDisconnected(new[] { peer.ParticipantId });
                });
            }
        }

        private void Write(byte type, byte[] payload)
        {
            lock (writeLock)
            {
                writer.Write(type);
                writer.Write(payload.Length);
                writer.Write(payload);
                writer.Flush();
            }
        }

        internal void Send(bool reliable, byte[] data)
        {
            if (!connected)
            {
                return;
            }
            byte[] payload = new byte[data.Length + 1];
            payload[0] = (byte)(reliable ? 1 : 0);
            Array.Copy(data, 0, payload, 1, data.Length);
            try
            {
                Write((byte)'D', payload);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>Tells the peer, closes the socket and, when asked, calls OnLeftRoom.</summary>
        internal void Leave(bool notify)
        {
            bool wasConnected = connected;
            closed = true;
            connected = false;
            try
            {
                if (wasConnected)
                {
                    Write((byte)'L', new byte[0]);
                }
            }
            catch (IOException)
            {
            }
            if (client != null)
            {
                client.Close();
            }
            if (waiting != null)
            {
                waiting.Stop();
            }
            if (notify)
            {
                GameThread.Post(() => listener.OnLeftRoom());
            }
        }
    }
}

namespace GooglePlayGames.OurUtils
{
    /// <summary>Runs the room's callbacks in the game's frames, on the main thread.</summary>
    public class GameThread : MonoBehaviour
    {
        private static GameThread instance;
        private static readonly ConcurrentQueue<Action> pending = new ConcurrentQueue<Action>();

        internal static void Ensure()
        {
            if (instance == null)
            {
                GameObject go = new GameObject("Play Games");
                instance = go.AddComponent<GameThread>();
                DontDestroyOnLoad(go);
            }
        }

        internal static void Post(Action call) { pending.Enqueue(call); }

        void Update()
        {
            while (pending.TryDequeue(out Action call))
            {
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                }
            }
        }
    }
}
