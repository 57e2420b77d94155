// Stand-in for Microsoft SQL Server, for running the site here: a small TDS 7.4 listener on
// 127.0.0.1:1433 that takes SqlClient's integrated login (the Kerberos ticket is not checked) and
// runs each SQL batch and sp_executesql call on MariaDB, in the database named at login, through
// MySqlConnector. Every value goes back as NVARCHAR text. Only what the site's SqlClient sends.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using MySqlConnector;

// Serves each accepted connection on its own thread, reading TDS messages until the client closes
// the socket, and answers from MariaDB instead of a SQL Server engine.
var listener = new TcpListener(IPAddress.Loopback, 1433);
listener.Start();
Console.WriteLine("SQL Server stand-in on 127.0.0.1:1433");
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => Session.Run(client)).Start();
}

static class Session
{
    const string MariaDb = "Server=127.0.0.1;Port=3307;User ID=root;";
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    public static void Run(TcpClient client)
    {
        using var stream = client.GetStream();
        MySqlConnection? db = null;
        try
        {
            for (var (type, m) = Read(stream); m != null; (type, m) = Read(stream))
            {
                if (type == 0x12)
                    Send(stream, PreLogin());
                else if (type == 0x10)
                {
                    var database = Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, 68), BitConverter.ToUInt16(m, 70) * 2);
                    db = new MySqlConnection(MariaDb + "Database=" + database);
                    db.Open();
                    Send(stream, Login(database));
                }
                else if (type == 0x01)
                {
                    int headers = BitConverter.ToInt32(m, 0);
                    Send(stream, Execute(db!, Encoding.Unicode.GetString(m, headers, m.Length - headers), new()));
                }
                else if (type == 0x03)
                    Send(stream, Rpc(db!, m));
            }
        }
        catch (IOException) { }
        finally
        {
            db?.Dispose();
            client.Dispose();
        }
    }

    // One message: packets up to the one whose status has the end-of-message bit.
    static (byte, byte[]?) Read(Stream s)
    {
        var message = new MemoryStream();
        var header = new byte[8];
        byte type = 0;
        do
        {
            if (!Fill(s, header)) return (0, null);
            type = header[0];
            var body = new byte[(header[2] << 8 | header[3]) - 8];
            if (!Fill(s, body)) return (0, null);
            message.Write(body);
        } while ((header[1] & 0x01) == 0);
        return (type, message.ToArray());
    }

    static bool Fill(Stream s, byte[] buffer)
    {
        for (int n = 0, r; n < buffer.Length; n += r)
            if ((r = s.Read(buffer, n, buffer.Length - n)) == 0) return false;
        return true;
    }

    // A reply as tabular result packets (type 4) of at most the packet size.
    static void Send(Stream s, byte[] message)
    {
        const int size = 4096 - 8;
        byte id = 1;
        for (int at = 0; at == 0 || at < message.Length; at += size)
        {
            int n = Math.Min(size, message.Length - at);
            s.Write(new byte[] { 0x04, (byte)(at + n >= message.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, id++, 0 });
            s.Write(message, at, n);
        }
    }

    static byte[] PreLogin()
    {
        // Option tokens (type, offset, length; big-endian), 0xFF, then their data.
        byte[] data = { 16, 0, 0, 0, 0, 0, 0x02, 0, 0, 0, 0, 0, 0 };
        // The encryption option's data byte is 0x02, encryption not supported, so the session
        // stays unencrypted, whereas SQL Server can negotiate TLS during pre-login.
        var (w, ms) = Writer();
        int offset = 5 * 5 + 1;
        foreach (var (option, length) in new[] { (0, 6), (1, 1), (2, 1), (3, 4), (4, 1) })
        {
            w.Write(new byte[] { (byte)option, (byte)(offset >> 8), (byte)offset, 0, (byte)length });
            offset += length;
        }
        w.Write((byte)0xFF);
        w.Write(data);
        return ms.ToArray();
    }

    static byte[] Login(string database)
    {
        var (w, ms) = Writer();
        EnvChange(w, 1, BVarchar(database), BVarchar("master"));
        EnvChange(w, 7, new byte[] { 5 }.Concat(Collation).ToArray(), new byte[] { 0 });
        EnvChange(w, 4, BVarchar("4096"), BVarchar("4096"));
        // The login acknowledgement always names the server as "SQL Server" with fixed version
        // bytes, whatever database was opened.
        var ack = new byte[] { 1, 0x74, 0x00, 0x00, 0x04 }.Concat(BVarchar("SQL Server")).Concat(new byte[] { 16, 0, 0, 0 }).ToArray();
        w.Write((byte)0xAD);
        w.Write((ushort)ack.Length);
        w.Write(ack);
        Done(w, 0, 0);
        return ms.ToArray();
    }

    static void EnvChange(BinaryWriter w, byte type, byte[] value, byte[] old)
    {
        w.Write((byte)0xE3);
        w.Write((ushort)(1 + value.Length + old.Length));
        w.Write(type);
        w.Write(value);
        w.Write(old);
    }

    // sp_executesql: the statement, its declarations, then the named values.
    static byte[] Rpc(MySqlConnection db, byte[] m)
    {
        var r = new BinaryReader(new MemoryStream(m));
        r.ReadBytes(r.ReadInt32() - 4);
        r.ReadBytes(6);
        var values = new List<(string, object?)>();
        while (r.BaseStream.Position < m.Length)
        {
            var name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
            r.ReadByte();
            object? value;
            switch (r.ReadByte())
            {
                case 0xE7:
                    r.ReadBytes(2 + 5);
                    int length = r.ReadUInt16();
                    value = length == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(length));
                    break;
                case 0x6F:
                    r.ReadByte();
                    value = r.ReadByte() == 0 ? null
                        : new DateTime(1900, 1, 1).AddDays(r.ReadInt32()).AddMilliseconds(r.ReadUInt32() * 10 / 3.0);
                    break;
                default:
                    // Only NVARCHAR and nullable DATETIME parameters are read here; any other type
                    // ends the whole session, whereas SQL Server accepts parameters of all its
                    // types.
                    throw new IOException("parameter type not handled");
            }
            values.Add((name, value));
        }
        return Execute(db, (string)values[0].Item2!, values.Skip(2).ToList());
    }

    static byte[] Execute(MySqlConnection db, string sql, List<(string, object?)> values)
    {
        var (w, ms) = Writer();
        try
        {
            using var command = new MySqlCommand(sql, db);
            foreach (var (name, value) in values)
                command.Parameters.AddWithValue(name, value);
            using var reader = command.ExecuteReader();
            long rows = reader.RecordsAffected;
            if (reader.FieldCount > 0)
            {
                w.Write((byte)0x81);
                w.Write((ushort)reader.FieldCount);
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    w.Write(0u);
                    w.Write((ushort)1);
                    // Every column is declared NVARCHAR(4000) and each value is sent as text,
                    // whereas SQL Server describes each column with its own type.
                    w.Write((byte)0xE7);
                    w.Write((ushort)8000);
                    w.Write(Collation);
                    w.Write(BVarchar(reader.GetName(i)));
                }
                for (rows = 0; reader.Read(); rows++)
                {
                    w.Write((byte)0xD1);
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        if (reader.IsDBNull(i))
                        {
                            w.Write((ushort)0xFFFF);
                            continue;
                        }
                        var value = reader.GetValue(i);
                        var text = Encoding.Unicode.GetBytes(value is DateTime t ? t.ToString("yyyy/MM/dd HH:mm:ss")
                            : Convert.ToString(value, CultureInfo.InvariantCulture)!);
                        w.Write((ushort)text.Length);
                        w.Write(text);
                    }
                }
            }
            Done(w, 0x10, rows);
        }
        catch (MySqlException e)
        {
            var text = Encoding.Unicode.GetBytes(e.Message);
            var server = BVarchar("localhost");
            w.Write((byte)0xAA);
            w.Write((ushort)(4 + 1 + 1 + 2 + text.Length + server.Length + 1 + 4));
            // The error number written here is MariaDB's own number, not a SQL Server error
            // number.
            w.Write(e.Number);
            w.Write((byte)1);
            w.Write((byte)16);
            w.Write((ushort)(text.Length / 2));
            w.Write(text);
            w.Write(server);
            w.Write((byte)0);
            w.Write(1);
            Done(w, 0x02, 0);
        }
        return ms.ToArray();
    }

    static void Done(BinaryWriter w, ushort status, long rows)
    {
        w.Write((byte)0xFD);
        w.Write(status);
        w.Write((ushort)0);
        w.Write(rows);
    }

    static byte[] BVarchar(string s) => new[] { (byte)s.Length }.Concat(Encoding.Unicode.GetBytes(s)).ToArray();

    static (BinaryWriter, MemoryStream) Writer()
    {
        var ms = new MemoryStream();
        return (new BinaryWriter(ms), ms);
    }
}
