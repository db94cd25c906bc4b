// SQL Server stand-in, for tests and tries on a machine with no SQL Server: it is not the real server.
// Listens on 127.0.0.1:1433, speaks the part of TDS that Mono's System.Data.SqlClient sends
// (prelogin, login, SQL batches, sp_executesql with parameters) and runs every statement on an
// in-memory SQLite database built at start from the SQL files named on the command line.
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

byte[] collation = [0x09, 0x04, 0xD0, 0x00, 0x34];
var db = new SqliteConnection("Data Source=:memory:");
db.Open();
foreach (var file in args)
{
    using var load = db.CreateCommand();
    load.CommandText = File.ReadAllText(file);
    load.ExecuteNonQuery();
}
var listener = new TcpListener(IPAddress.Loopback, 1433);
listener.Start();
Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:1433");
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => Serve(client)) { IsBackground = true }.Start();
}

void Serve(TcpClient client)
{
    using var stream = client.GetStream();
    try
    {
        while (true)
        {
            var header = new byte[8];
            var body = new MemoryStream();
            do
            {
                stream.ReadExactly(header);
                var part = new byte[(header[2] << 8 | header[3]) - 8];
                stream.ReadExactly(part);
                body.Write(part);
            } while ((header[1] & 1) == 0);
            var reply = new MemoryStream();
            var w = new BinaryWriter(reply);
            var r = new BinaryReader(body);
            body.Position = 0;
            if (header[0] is 0x01 or 0x03)
                body.Position = r.ReadInt32();
            switch (header[0])
            {
                case 0x12:
                    w.Write([0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF,
                        16, 0, 0, 0, 0, 0, 2, 0, 0]);
                    break;
                case 0x10:
                    // Any login is accepted: the login packet body is never read, so credentials
                    // go unchecked, unlike SQL Server, which rejects bad ones.
                    Token(w, 0xE3, t => { t.Write((byte)7); t.Write((byte)5); t.Write(collation); t.Write((byte)0); });
                    Token(w, 0xAD, t => { t.Write([1, 0x74, 0, 0, 4]); Name(t, "SQL Server stand-in"); t.Write(16); });
                    Done(w, 0, 0, 0);
                    break;
                case 0x01:
                    Run(w, Encoding.Unicode.GetString(r.ReadBytes((int)(body.Length - body.Position))), []);
                    break;
                case 0x03:
                    // Only sp_executesql-style calls work: the procedure name or id is skipped,
                    // the first parameter is run as the statement and the second is ignored, while
                    // SQL Server runs whichever procedure is named.
                    r.ReadBytes(6);
                    var values = new List<(string, object)>();
                    while (body.Position < body.Length)
                    {
                        var name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
                        r.ReadByte();
                        values.Add((name, ReadValue(r)));
                    }
                    Run(w, (string)values[0].Item2, values.Skip(2));
                    break;
            }
            var data = reply.ToArray();
            for (int i = 0; i < data.Length; i += 4088)
            {
                int n = Math.Min(4088, data.Length - i);
                stream.Write([4, (byte)(i + n == data.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, 1, 0]);
                stream.Write(data, i, n);
            }
        }
    }
    catch (IOException) { }
}

object ReadValue(BinaryReader r)
{
    int type = r.ReadByte();
    if (type is 0x26 or 0x6D)
    {
        r.ReadByte();
        var n = r.ReadByte();
        var b = r.ReadBytes(n);
        return n == 0 ? null : type == 0x6D ? (n == 8 ? BitConverter.ToDouble(b) : BitConverter.ToSingle(b))
            : n switch { 1 => b[0], 2 => BitConverter.ToInt16(b), 4 => BitConverter.ToInt32(b), _ => BitConverter.ToInt64(b) };
    }
    if (type is not (0xE7 or 0xA5))
        throw new NotSupportedException($"parameter type 0x{type:X2}");
    bool plp = r.ReadUInt16() == 0xFFFF;
    if (type == 0xE7)
        r.ReadBytes(5);
    byte[] bytes;
    if (plp)
    {
        bytes = r.ReadUInt64() == ulong.MaxValue ? null : [];
        for (int chunk; bytes != null && (chunk = r.ReadInt32()) != 0;)
            bytes = [.. bytes, .. r.ReadBytes(chunk)];
    }
    else
    {
        var n = r.ReadUInt16();
        bytes = n == 0xFFFF ? null : r.ReadBytes(n);
    }
    return type == 0xE7 && bytes != null ? Encoding.Unicode.GetString(bytes) : bytes;
}

void Run(BinaryWriter w, string sql, IEnumerable<(string, object)> parameters)
{
    // Every connection shares this one database and statements run one at a time, unlike SQL
    // Server's concurrent sessions.
    lock (db)
    {
        try
        {
            using var cmd = db.CreateCommand();
            cmd.CommandText = sql;
            foreach (var (name, value) in parameters)
                cmd.Parameters.AddWithValue(name, value ?? DBNull.Value);
            using var reader = cmd.ExecuteReader();
            if (reader.FieldCount == 0)
            {
                Done(w, 0x10, 0, reader.RecordsAffected);
                return;
            }
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }
            // Column types are guessed from the returned values, and a column holding only nulls
            // is sent as text, whereas SQL Server reports each column's declared type.
            var types = Enumerable.Range(0, reader.FieldCount).Select(i =>
                rows.Any(x => x[i] is double) ? 0x6D : rows.Any(x => x[i] is long) ? 0x26 : rows.Any(x => x[i] is byte[]) ? 0xA5 : 0xE7).ToArray();
            w.Write((byte)0x81);
            w.Write((short)types.Length);
            for (int i = 0; i < types.Length; i++)
            {
                w.Write([0, 0, 0, 0, 1, 0, (byte)types[i]]);
                if (types[i] is 0x6D or 0x26)
                    w.Write((byte)8);
                else
                    w.Write((ushort)0xFFFF);
                if (types[i] == 0xE7)
                    w.Write(collation);
                Name(w, reader.GetName(i));
            }
            foreach (var row in rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < types.Length; i++)
                {
                    if (row[i] is DBNull)
                        w.Write(types[i] is 0x6D or 0x26 ? [0] : BitConverter.GetBytes(-1L));
                    else if (types[i] is 0x6D or 0x26)
                    {
                        w.Write((byte)8);
                        if (types[i] == 0x6D)
                            w.Write(Convert.ToDouble(row[i]));
                        else
                            w.Write(Convert.ToInt64(row[i]));
                    }
                    else
                    {
                        var bytes = row[i] as byte[] ?? Encoding.Unicode.GetBytes(Convert.ToString(row[i]));
                        w.Write((long)bytes.Length);
                        if (bytes.Length > 0)
                        {
                            w.Write(bytes.Length);
                            w.Write(bytes);
                        }
                        w.Write(0);
                    }
                }
            }
            Done(w, 0x10, 0xC1, rows.Count);
        }
        catch (Exception e)
        {
            Token(w, 0xAA, t =>
            {
                // Every failure is reported as error 50000 with the exception's message, unlike
                // SQL Server's specific error numbers.
                t.Write(50000);
                t.Write([1, 16]);
                t.Write((short)e.Message.Length);
                t.Write(Encoding.Unicode.GetBytes(e.Message));
                Name(t, "stand-in");
                Name(t, "");
                t.Write(1);
            });
            Done(w, 2, 0, 0);
        }
    }
}

void Token(BinaryWriter w, byte type, Action<BinaryWriter> write)
{
    var body = new MemoryStream();
    write(new BinaryWriter(body));
    w.Write(type);
    w.Write((short)body.Length);
    w.Write(body.ToArray());
}

void Name(BinaryWriter w, string name)
{
    w.Write((byte)name.Length);
    w.Write(Encoding.Unicode.GetBytes(name));
}

void Done(BinaryWriter w, short status, short command, long count)
{
    w.Write((byte)0xFD);
    w.Write(status);
    w.Write(command);
    w.Write(count);
}
