using System;
using System.IO;
using System.Net.Sockets;
using Elvizo;

/// <summary>A second player on its own socket to the run's game server: logged in, it sends and reads protocol frames.</summary>
public sealed class ProtocolPeer : IDisposable
{
    readonly TcpClient m_client;
    readonly NetworkStream m_stream;
    public readonly ulong Id;
    public readonly string Name;

    public ProtocolPeer(string account = null)
    {
        m_client = new TcpClient("127.0.0.1", GameHost.Server.Port) { ReceiveTimeout = 10000 };
        m_stream = m_client.GetStream();
        Send(MSGID.LOGIN, ClientLoginRequest.SerializeToBytes(new ClientLoginRequest { Account = account ?? "other" + Guid.NewGuid(), Token = "", Version = "", Language = "en", ThirdAccount = "" }));
        ClientLoginResponse login = ClientLoginResponse.Deserialize(Read(MSGID.LOGIN));
        Id = login.Id;
        Name = login.Name;
    }

    public void Send(MSGID id, byte[] body)
    {
        byte[] frame = new byte[8 + body.Length];
        pelvivel.NetworkMgr.WriteInt(frame, 0, 4 + body.Length, pelvivel.Endian.Big);
        pelvivel.NetworkMgr.WriteInt(frame, 4, (int)id, pelvivel.Endian.Big);
        Buffer.BlockCopy(body, 0, frame, 8, body.Length);
        m_stream.Write(frame, 0, frame.Length);
    }

    /// <summary>The body of the next frame with that id (others are passed over).</summary>
    public byte[] Read(MSGID wanted)
    {
        while (true)
        {
            byte[] head = Exactly(8);
            byte[] body = Exactly(pelvivel.NetworkMgr.ReadInt(head, 0, pelvivel.Endian.Big) - 4);
            if (pelvivel.NetworkMgr.ReadInt(head, 4, pelvivel.Endian.Big) == (int)wanted) return body;
        }
    }

    byte[] Exactly(int n)
    {
        byte[] b = new byte[n];
        for (int read = 0, got; read < n; read += got)
            if ((got = m_stream.Read(b, read, n - read)) <= 0) throw new EndOfStreamException();
        return b;
    }

    public void Dispose() { m_client.Close(); }
}
