// Stand-in for the game's server (not a rebuild of it): on loopback, it keeps a small state per account in memory and
// answers each request the client sends with the response the client reads. Frames: the length of the rest (4 bytes,
// big-endian), the MSGID (4 bytes, big-endian), the protobuf body of the Elvizo message.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Elvizo;
using Game;
using pelvivel;

public sealed partial class GameServer : IDisposable
{
    const uint StartCoins = 1000, StartDiamonds = 50, CombatSeconds = 180;

    readonly TcpListener m_listener;
    readonly System.Threading.Timer m_timer;
    readonly object m_lock = new object();
    readonly List<Session> m_sessions = new List<Session>();
    readonly Dictionary<string, Account> m_accounts = new Dictionary<string, Account>();
    readonly Random m_random = new Random();
    ulong m_nextId = 100001;
    bool m_disposed;

    public int Port { get; private set; }

    public static int Main(string[] args)
    {
        string host;
        int port;
        NetworkMgr.GetServerAddress(out host, out port);
        using (GameServer server = Start(port))
        {
            Console.Error.WriteLine("game server on 127.0.0.1:" + server.Port + ", mail service on " + MailService.DefaultBase());
            Thread.Sleep(Timeout.Infinite);
        }
        return 0;
    }

    /// <summary>Starts the server on loopback (port 0: any free port, see Port); Dispose stops it.</summary>
    public static GameServer Start(int port, string mailBase = null)
    {
        LoadTables();
        var server = new GameServer(port);
        server.Mail = new MailService(Path.Combine(AppContext.BaseDirectory, "mails.json"));
        server.Mail.Start(mailBase ?? MailService.DefaultBase());
        return server;
    }

    /// <summary>The mail HTTP service this server hosts (at GAME_HTTP); MAIL_REWARD claims through it.</summary>
    public MailService Mail { get; private set; }

    static bool s_tablesLoaded;

    static void LoadTables()
    {
        lock (typeof(GameServer))
        {
            if (s_tablesLoaded) return;
            Client.Data.DataManager.Instance.Init();
            s_tablesLoaded = true;
        }
    }

    GameServer(int port)
    {
        m_listener = new TcpListener(IPAddress.Loopback, port);
        m_listener.Start();
        Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
        new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer.Accept" }.Start();
        m_timer = new System.Threading.Timer(_ => { lock (m_lock) FinishExpiredCombats(); }, null, 1000, 1000);
    }

    public void Dispose()
    {
        lock (m_lock)
        {
            if (m_disposed) return;
            m_disposed = true;
            foreach (Session s in m_sessions.ToList()) s.Client.Close();
        }
        m_timer.Dispose();
        m_listener.Stop();
        Mail.Stop();
    }

    void AcceptLoop()
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = m_listener.AcceptTcpClient();
            }
            catch (Exception)
            {
                return;
            }
            Session session = new Session { Client = client, Stream = client.GetStream() };
            lock (m_lock) m_sessions.Add(session);
            new Thread(() => ReadLoop(session)) { IsBackground = true, Name = "GameServer.Session" }.Start();
        }
    }

    void ReadLoop(Session session)
    {
        byte[] head = new byte[8];
        try
        {
            while (true)
            {
                ReadExactly(session.Stream, head);
                int length = NetworkMgr.ReadInt(head, 0, Endian.Big);
                int msgId = NetworkMgr.ReadInt(head, 4, Endian.Big);
                if (length < 4 || length > 1 << 24) break;
                byte[] body = new byte[length - 4];
                ReadExactly(session.Stream, body);
                lock (m_lock) Handle(session, (MSGID)msgId, new MemoryStream(body));
            }
        }
        catch (Exception e)
        {
            if (!(e is IOException || e is ObjectDisposedException)) Console.Error.WriteLine("game server: " + e);
        }
        lock (m_lock)
        {
            m_sessions.Remove(session);
            if (session.Account != null && session.Account.Session == session) session.Account.Session = null;
            LeaveQueues(session.Account);
        }
        session.Client.Close();
    }

    static void ReadExactly(Stream stream, byte[] buffer)
    {
        int read = 0;
        while (read < buffer.Length)
        {
            int n = stream.Read(buffer, read, buffer.Length - read);
            if (n <= 0) throw new EndOfStreamException();
            read += n;
        }
    }

    static void Send<T>(Session session, MSGID msgId, T message, Action<Stream, T> serialize)
    {
        if (session == null) return;
        MemoryStream ms = new MemoryStream();
        serialize(ms, message);
        byte[] body = ms.ToArray();
        byte[] frame = new byte[8 + body.Length];
        NetworkMgr.WriteInt(frame, 0, 4 + body.Length, Endian.Big);
        NetworkMgr.WriteInt(frame, 4, (int)msgId, Endian.Big);
        Buffer.BlockCopy(body, 0, frame, 8, body.Length);
        try
        {
            session.Stream.Write(frame, 0, frame.Length);
        }
        catch (Exception)
        {
            session.Client.Close();
        }
    }

    static void Send<T>(Account account, MSGID msgId, T message, Action<Stream, T> serialize)
    {
        Send(account.Session, msgId, message, serialize);
    }

    static void Error(Session session, MSGID msgId, EC ec)
    {
        ErrorCodeRes res = new ErrorCodeRes();
        res.MsgID = (int)msgId;
        res.Ec = (int)ec;
        Send(session, MSGID.ERROR_CODE, res, ErrorCodeRes.Serialize);
    }

    static uint Now()
    {
        return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    class Session
    {
        public TcpClient Client;
        public NetworkStream Stream;
        public Account Account;
    }

    class Account
    {
        public ulong Id;
        public string Key, Name, Token, Language = "en", ThirdAccount = string.Empty;
        public uint Avatar = 20000, Flag, Coin = StartCoins, Diamond = StartDiamonds, Rank, Score, PveStage, DeleteDays = 7; // a new account has the first avatar, as the client starts with
        public bool FirstPvpArena = true;
        public string Save = string.Empty, SaveOther = string.Empty;
        public readonly Dictionary<uint, List<uint>> Characters = new Dictionary<uint, List<uint>> { [11000] = new List<uint>() }; // the first character (Blob's role), as the client starts with
        public readonly HashSet<uint> Equips = new HashSet<uint>();
        public readonly HashSet<uint> Avatars = new HashSet<uint>();
        public readonly List<uint> Achievements = new List<uint>();
        public readonly List<uint> Points = new List<uint>();
        public readonly BoxInfo[] Boxes = new BoxInfo[6];
        public List<MissionInfo> Missions;
        public uint MissionsDay;
        public Session Session;
        public Combat Combat;
        public Room Room;
    }
}
