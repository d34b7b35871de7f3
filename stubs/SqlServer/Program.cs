// Stand-in for SQL Server, used by every DBFun call through System.Data.SqlClient.
// A TDS server on 127.0.0.1 that runs each batch on SQLite (Microsoft.Data.Sqlite) and answers in TDS:
// prelogin, login, SQL batches (rows, rows affected, errors) and begin/commit/rollback.
// Usage: SqlServer <port> <database file> <schema.sql>; the schema is run when the file is new.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

// Accepts TCP connections on the loopback port and serves each client on its own task with a
// TdsSession, which keeps one SQLite connection for that client's whole life. The schema is run
// once, only when the database file does not exist yet, after IDENTITY key columns are rewritten
// as SQLite autoincrement keys.
int port = int.Parse(args[0]);
string connectionString = new SqliteConnectionStringBuilder { DataSource = args[1] }.ToString();
if (!File.Exists(args[1]))
{
    using var db = new SqliteConnection(connectionString);
    db.Open();
    using var create = db.CreateCommand();
    create.CommandText = File.ReadAllText(args[2]).Replace("int IDENTITY(1,1) PRIMARY KEY", "INTEGER PRIMARY KEY AUTOINCREMENT");
    create.ExecuteNonQuery();
}
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SQL Server stand-in on port {port}, database {args[1]}");
while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(() => new TdsSession(client, connectionString).Run());
}

class TdsSession(TcpClient client, string connectionString)
{
    readonly NetworkStream stream = client.GetStream();
    readonly SqliteConnection db = new(connectionString);
    long transactionId;

    public void Run()
    {
        using (client)
        using (db)
        {
            try
            {
                db.Open();
                while (true)
                {
                    var (type, data) = ReadMessage();
                    int headers = type is 0x01 or 0x0E ? BitConverter.ToInt32(data, 0) : 0;
                    Send(type switch
                    {
                        0x12 => PreLogin(),
                        0x10 => LoginAck(),
                        0x01 => Batch(Encoding.Unicode.GetString(data, headers, data.Length - headers)),
                        0x0E => Transaction(BitConverter.ToUInt16(data, headers)),
                        _ => Tokens(w => Done(w, 0x20, 0, 0)),
                    });
                }
            }
            catch (IOException) { }
        }
    }

    (byte, byte[]) ReadMessage()
    {
        var message = new MemoryStream();
        var header = new byte[8];
        do
        {
            stream.ReadExactly(header);
            var body = new byte[(header[2] << 8 | header[3]) - 8];
            stream.ReadExactly(body);
            message.Write(body);
        } while ((header[1] & 0x01) == 0);
        return (header[0], message.ToArray());
    }

    void Send(byte[] data)
    {
        for (int offset = 0, id = 1; ; id++)
        {
            int n = Math.Min(4096 - 8, data.Length - offset);
            bool last = offset + n == data.Length;
            var packet = new byte[n + 8];
            packet[0] = 0x04;
            packet[1] = (byte)(last ? 0x01 : 0x00);
            packet[2] = (byte)((n + 8) >> 8);
            packet[3] = (byte)(n + 8);
            packet[6] = (byte)id;
            Array.Copy(data, offset, packet, 8, n);
            stream.Write(packet);
            offset += n;
            if (last) return;
        }
    }

    static byte[] Tokens(Action<BinaryWriter> write)
    {
        var buffer = new MemoryStream();
        write(new BinaryWriter(buffer));
        return buffer.ToArray();
    }

    static void Done(BinaryWriter w, ushort status, ushort command, long count)
    {
        w.Write((byte)0xFD);
        w.Write(status);
        w.Write(command);
        w.Write(count);
    }

    static void Text(BinaryWriter w, string text, bool wide = false)
    {
        if (wide) w.Write((ushort)text.Length); else w.Write((byte)text.Length);
        w.Write(Encoding.Unicode.GetBytes(text));
    }

    // Options VERSION, ENCRYPTION (0x02: not supported), INSTOPT, THREADID, MARS (off), then the terminator and the values.
    static byte[] PreLogin() =>
        [0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 4, 4, 0, 38, 0, 1, 0xFF,
         16, 0, 0, 0, 0, 0, 0x02, 0, 0, 0, 0, 0, 0];

    /// <summary>
    /// Any login is acknowledged without checking the user, password or database, unlike SQL
    /// Server, which rejects bad credentials.
    /// </summary>
    static byte[] LoginAck() => Tokens(w =>
    {
        const string program = "Microsoft SQL Server";
        w.Write((byte)0xAD);
        w.Write((ushort)(10 + 2 * program.Length));
        w.Write((byte)1);
        w.Write(new byte[] { 0x74, 0, 0, 4 });
        Text(w, program);
        w.Write(new byte[] { 16, 0, 0, 0 });
        Done(w, 0, 0, 0);
    });

    static byte[] Error(string message) => Tokens(w =>
    {
        w.Write((byte)0xAA);
        w.Write((ushort)(14 + 2 * message.Length));
        // Every failure is reported as error number 50000, state 1, severity 16, whatever its
        // cause, where SQL Server sends the number of the specific error.
        w.Write(50000);
        w.Write((byte)1);
        w.Write((byte)16);
        Text(w, message, wide: true);
        Text(w, "");
        Text(w, "");
        w.Write(1);
        Done(w, 0x02, 0, 0);
    });

    byte[] Batch(string sql)
    {
        try
        {
            return Tokens(w =>
            {
                using var command = db.CreateCommand();
                command.CommandText = sql;
                using var reader = command.ExecuteReader();
                do
                {
                    if (reader.FieldCount == 0) continue;
                    var rows = new List<object[]>();
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                    ResultSet(w, reader, rows);
                    Done(w, 0x11, 0xC1, rows.Count);
                } while (reader.NextResult());
                reader.Close();
                if (reader.RecordsAffected >= 0) Done(w, 0x10, 0, reader.RecordsAffected);
                else Done(w, 0, 0, 0);
            });
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message + " in: " + sql);
            return Error(e.Message);
        }
    }

    // Each column is INTN (0x26) when all its values are integers, FLTN (0x6D) when all are numbers, else NVARCHAR (0xE7).
    static void ResultSet(BinaryWriter w, SqliteDataReader reader, List<object[]> rows)
    {
        var types = new byte[reader.FieldCount];
        w.Write((byte)0x81);
        w.Write((ushort)types.Length);
        for (int c = 0; c < types.Length; c++)
        {
            // Column types come from the returned values, not the declared schema: integers always
            // go out as 8-byte integers, other numbers as floats, and everything else as
            // NVARCHAR(4000). A column with no non-null values is sent as an integer, where SQL
            // Server would keep the declared type and size.
            types[c] = rows.All(r => r[c] is DBNull or long) ? (byte)0x26
                : rows.All(r => r[c] is DBNull or long or double) ? (byte)0x6D : (byte)0xE7;
            w.Write(0u);
            w.Write((ushort)0x0001);
            w.Write(types[c]);
            if (types[c] == 0xE7)
            {
                w.Write((ushort)8000);
                w.Write(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 });
            }
            else w.Write((byte)8);
            Text(w, reader.GetName(c));
        }
        foreach (var row in rows)
        {
            w.Write((byte)0xD1);
            for (int c = 0; c < types.Length; c++)
            {
                if (row[c] is DBNull)
                {
                    if (types[c] == 0xE7) w.Write((ushort)0xFFFF); else w.Write((byte)0);
                    continue;
                }
                if (types[c] == 0xE7)
                {
                    var bytes = Encoding.Unicode.GetBytes(Convert.ToString(row[c], CultureInfo.InvariantCulture));
                    w.Write((ushort)bytes.Length);
                    w.Write(bytes);
                    continue;
                }
                w.Write((byte)8);
                if (types[c] == 0x26) w.Write((long)row[c]); else w.Write(Convert.ToDouble(row[c]));
            }
        }
    }

    // Transaction manager requests: 5 begin, 7 commit, 8 rollback; answered with ENVCHANGE 8, 9 or 10.
    byte[] Transaction(ushort request)
    {
        try
        {
            using var command = db.CreateCommand();
            command.CommandText = request == 5 ? "BEGIN" : request == 7 ? "COMMIT" : "ROLLBACK";
            try { command.ExecuteNonQuery(); }
            catch (SqliteException) when (request == 8) { }
        }
        catch (Exception e)
        {
            return Error(e.Message);
        }
        if (request == 5) transactionId++;
        var descriptor = BitConverter.GetBytes(transactionId);
        return Tokens(w =>
        {
            w.Write((byte)0xE3);
            w.Write((ushort)11);
            w.Write((byte)(request == 5 ? 8 : request == 7 ? 9 : 10));
            w.Write((byte)(request == 5 ? 8 : 0));
            if (request == 5) w.Write(descriptor);
            w.Write((byte)(request == 5 ? 0 : 8));
            if (request != 5) w.Write(descriptor);
            Done(w, 0, 0, 0);
        });
    }
}
