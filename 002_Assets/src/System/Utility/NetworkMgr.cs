using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace pelvivel
{
    /// <summary>
    /// The socket to the game server. A frame is the length of the rest (4 bytes, big-endian), the MSGID (4 bytes,
    /// big-endian) and the protobuf body. A background thread reads the frames; Update() hands them to the
    /// registered handlers on the main thread.
    /// </summary>
    public class NetworkMgr : Singleton<NetworkMgr>
    {
        public const int DefaultPort = 39001;
        const int MaxFrame = 1 << 24;

        TcpClient m_client;
        NetworkStream m_stream;
        volatile netState m_state = netState.None;
        readonly object m_sendLock = new object();
        readonly Queue<Action> m_events = new Queue<Action>();
        readonly Dictionary<int, GameMsgFunc<byte[]>> m_handlers = new Dictionary<int, GameMsgFunc<byte[]>>();

        public GameMsgFunc<bool> onConnected;
        public GameMsgFunc<DisType> onDisconnected;

        public netState NetState
        {
            get { return m_state; }
        }

        /// <summary>The server address from the setting GAME_SERVER ("host:port"), else this machine.</summary>
        public static void GetServerAddress(out string host, out int port)
        {
            host = "127.0.0.1";
            port = DefaultPort;
            string setting = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(setting)) return;
            int colon = setting.LastIndexOf(':');
            if (colon < 0)
            {
                host = setting;
                return;
            }
            if (colon > 0) host = setting.Substring(0, colon);
            int.TryParse(setting.Substring(colon + 1), out port);
        }

        public void RegisterMsg(int msgId, GameMsgFunc<byte[]> handler)
        {
            m_handlers[msgId] = handler;
        }

        public void Connect(string host, int port)
        {
            if (m_state == netState.ToConnect || m_state == netState.Connected) return;
            m_state = netState.ToConnect;
            TcpClient client = new TcpClient();
            m_client = client;
            new Thread(() =>
            {
                bool ok;
                try
                {
                    ok = client.ConnectAsync(host, port).Wait(5000) && client.Connected;
                }
                catch (Exception)
                {
                    ok = false;
                }
                if (ok && m_client == client)
                {
                    m_stream = client.GetStream();
                    m_state = netState.Connected;
                    new Thread(() => ReadLoop(client, m_stream)) { IsBackground = true, Name = "NetworkMgr.Read" }.Start();
                }
                else
                {
                    client.Close();
                    if (m_client == client) m_state = netState.DisConnected;
                }
                Post(() => { if (onConnected != null) onConnected(ok); });
            }) { IsBackground = true, Name = "NetworkMgr.Connect" }.Start();
        }

        public void Send(int msgId, byte[] body)
        {
            if (m_state != netState.Connected) return;
            byte[] frame = new byte[8 + body.Length];
            WriteInt(frame, 0, 4 + body.Length, Endian.Big);
            WriteInt(frame, 4, msgId, Endian.Big);
            Buffer.BlockCopy(body, 0, frame, 8, body.Length);
            try
            {
                lock (m_sendLock) m_stream.Write(frame, 0, frame.Length);
            }
            catch (Exception)
            {
                Close(DisType.Exception);
            }
        }

        /// <summary>Closes the socket on request.</summary>
        public void Disconnect()
        {
            Close(DisType.Disconnect);
        }

        /// <summary>Runs what arrived since the last frame: connection results, messages, disconnections.</summary>
        public void Update()
        {
            while (true)
            {
                Action next;
                lock (m_events)
                {
                    if (m_events.Count == 0) return;
                    next = m_events.Dequeue();
                }
                next();
            }
        }

        void Close(DisType type)
        {
            TcpClient client;
            lock (m_sendLock)
            {
                client = m_client;
                if (client == null || m_state != netState.Connected) return;
                m_state = netState.ToDisconnect;
                m_client = null;
            }
            client.Close();
            m_state = netState.DisConnected;
            Post(() => { if (onDisconnected != null) onDisconnected(type); });
        }

        void ReadLoop(TcpClient client, NetworkStream stream)
        {
            byte[] head = new byte[8];
            try
            {
                while (true)
                {
                    ReadExactly(stream, head, 8);
                    int length = ReadInt(head, 0, Endian.Big);
                    int msgId = ReadInt(head, 4, Endian.Big);
                    if (length < 4 || length > MaxFrame) throw new IOException("bad frame length " + length);
                    byte[] body = new byte[length - 4];
                    ReadExactly(stream, body, body.Length);
                    Post(() => Dispatch(msgId, body));
                }
            }
            catch (Exception)
            {
                if (m_client == client) Close(DisType.Exception);
            }
        }

        void Dispatch(int msgId, byte[] body)
        {
            GameMsgFunc<byte[]> handler;
            if (m_handlers.TryGetValue(msgId, out handler))
            {
                handler(body);
            }
            else
            {
                Logger.LogWarning("NetworkMgr: no handler for message " + msgId);
            }
        }

        void Post(Action action)
        {
            lock (m_events) m_events.Enqueue(action);
        }

        static void ReadExactly(Stream stream, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) throw new EndOfStreamException();
                read += n;
            }
        }

        public static void WriteInt(byte[] buffer, int offset, int value, Endian endian)
        {
            for (int i = 0; i < 4; i++)
            {
                int shift = endian == Endian.Big ? 24 - 8 * i : 8 * i;
                buffer[offset + i] = (byte)(value >> shift);
            }
        }

        public static int ReadInt(byte[] buffer, int offset, Endian endian)
        {
            int value = 0;
            for (int i = 0; i < 4; i++)
            {
                int shift = endian == Endian.Big ? 24 - 8 * i : 8 * i;
                value |= buffer[offset + i] << shift;
            }
            return value;
        }
    }
}
